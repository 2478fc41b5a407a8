using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WelneNia
{
    /// <summary>
    /// A low-level keyboard hook (WH_KEYBOARD_LL) over the whole desktop, set when the object is
    /// made and removed when it is collected. It runs on the thread that made it, which must pump
    /// messages (a UI thread). A key press whose key, alone or with the Ctrl, Shift and Alt held,
    /// is in HookedKeys raises KeyDown; a handler that sets Handled keeps the key from every
    /// program.
    /// </summary>
    public class GlobalKeyboardHook
    {
        /// <summary>
        /// The keys watched
        /// </summary>
        public List<Keys> HookedKeys = new List<Keys>();

        /// <summary>
        /// Raised on the key down of a watched key
        /// </summary>
        public event KeyEventHandler KeyDown;

        private delegate IntPtr Keyboard_Hook_Proc(int code, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Kept in a field so that the collector does not free the callback user32 holds
        /// </summary>
        private Keyboard_Hook_Proc Hook_Proc;
        private IntPtr Hook_Handle = IntPtr.Zero;

        private const int WH_KEYBOARD_LL = 13;
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_SYSKEYDOWN = 0x0104;

        public GlobalKeyboardHook()
        {
            Hook_Proc = Hook_Callback;
            Hook_Handle = SetWindowsHookEx(WH_KEYBOARD_LL, Hook_Proc, GetModuleHandle(null), 0);
        }

        ~GlobalKeyboardHook()
        {
            if (Hook_Handle != IntPtr.Zero)
            {
                UnhookWindowsHookEx(Hook_Handle);
            }
        }

        /// <summary>
        /// lParam points to a KBDLLHOOKSTRUCT, whose first field is the virtual-key code.
        /// Returning 1 swallows the key; otherwise it goes on to the next hook.
        /// </summary>
        private IntPtr Hook_Callback(int code, IntPtr wParam, IntPtr lParam)
        {
            if (code >= 0 && ((int)wParam == WM_KEYDOWN || (int)wParam == WM_SYSKEYDOWN))
            {
                Keys Key = (Keys)Marshal.ReadInt32(lParam);
                Keys Key_Data = Key | Modifier_Keys();
                if (HookedKeys.Contains(Key) || HookedKeys.Contains(Key_Data))
                {
                    KeyEventArgs e = new KeyEventArgs(Key_Data);
                    KeyDown?.Invoke(this, e);
                    if (e.Handled)
                    {
                        return (IntPtr)1;
                    }
                }
            }
            return CallNextHookEx(Hook_Handle, code, wParam, lParam);
        }

        /// <summary>
        /// Ctrl, Shift and Alt as held on the keyboard now, whichever program has the focus
        /// </summary>
        private static Keys Modifier_Keys()
        {
            Keys Modifiers = Keys.None;
            if (GetAsyncKeyState((int)Keys.ControlKey) < 0) Modifiers |= Keys.Control;
            if (GetAsyncKeyState((int)Keys.ShiftKey) < 0) Modifiers |= Keys.Shift;
            if (GetAsyncKeyState((int)Keys.Menu) < 0) Modifiers |= Keys.Alt;
            return Modifiers;
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr SetWindowsHookEx(int idHook, Keyboard_Hook_Proc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern short GetAsyncKeyState(int vKey);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr GetModuleHandle(string lpModuleName);
    }
}
