using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Threading;
using WelneNia.Models;

namespace WelneNia
{
    internal class Security_Manager
    {
        GlobalKeyboardHook gkh;
        System.Windows.Input.MouseAction gkhs;
        DispatcherTimer Multiple_Display_Detecting_Timer;
        BackgroundWorker Multiple_Display_Detecting_BG_Worker;
        DispatcherTimer Extra_process_Kill_Timer;
        BackgroundWorker Extra_Process_Kill_BG_Worker;
        public delegate bool EnumThreadWindowsCallback(IntPtr hWnd, IntPtr lParam);
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool EnumWindows(EnumThreadWindowsCallback callback,IntPtr extraData);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetWindowThreadProcessId(HandleRef handle, out int processId);
        public event EventHandler Security_Notice;
        public String Error = "";
        public String error = "";
        public Security_Manager()
        {
            Multiple_Display_Detecting_Timer = new DispatcherTimer();
            Multiple_Display_Detecting_Timer.Tick += Multiple_Display_Detecting_Timer_Tick;
            Multiple_Display_Detecting_Timer.Interval = TimeSpan.FromSeconds(5);
            Multiple_Display_Detecting_BG_Worker = new BackgroundWorker();
            Multiple_Display_Detecting_BG_Worker.DoWork += Multiple_Display_Detecting_BG_Worker_DoWork;

            Extra_process_Kill_Timer = new DispatcherTimer();
            Extra_process_Kill_Timer.Interval = TimeSpan.FromSeconds(10);
            Extra_process_Kill_Timer.Tick += Extra_process_Kill_Timer_Tick;
            Extra_Process_Kill_BG_Worker = new BackgroundWorker();
            Extra_Process_Kill_BG_Worker.DoWork += Extra_Process_Kill_BG_Worker_DoWork;
            ShortcutsDisable();

        }
        void ShortcutsDisable()
        {
            gkh = new GlobalKeyboardHook(); // Create a new GlobalKeyboardHook
            gkh.HookedKeys.Add(System.Windows.Forms.Keys.PrintScreen);
            gkh.HookedKeys.Add(System.Windows.Forms.Keys.LWin);
            gkh.HookedKeys.Add(System.Windows.Forms.Keys.RWin);
            gkh.HookedKeys.Add(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Escape);
            gkh.HookedKeys.Add(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift);
            gkh.HookedKeys.Add(System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Shift);
            gkh.HookedKeys.Add(System.Windows.Forms.Keys.Alt);
            gkh.HookedKeys.Add(System.Windows.Forms.Keys.Delete);
            gkh.HookedKeys.Add(System.Windows.Forms.Keys.Escape);
            gkh.HookedKeys.Add(System.Windows.Forms.Keys.Shift);
            for (int i = (int)System.Windows.Forms.Keys.F1; i <= (int)System.Windows.Forms.Keys.F24; ++i)
                gkh.HookedKeys.Add((System.Windows.Forms.Keys)i);
            gkh.HookedKeys.Add(Keys.Insert);
            gkh.HookedKeys.Add(Keys.Home);
            gkh.HookedKeys.Add(Keys.Pause);
            gkh.HookedKeys.Add(Keys.End);
            gkh.KeyDown += Gkh_KeyDown;



        }
        public event EventHandler SecurityNotice;
        void Gkh_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            e.Handled = true;
            if (e.KeyCode == Keys.PrintScreen)
            {
                error = "Key Down Capturing Error : Key Code = " + e.KeyCode.ToString();
                Notify_Security_Risk(error);
            }
        }


        private void OnSecurityNotice(EventArgs e)
        {
            EventHandler handler = SecurityNotice;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void Extra_Process_Kill_BG_Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            Background_Process_Killing_Once();
           
        }
        public void Background_Process_Killing_Once()
        {
            Process CP = Process.GetCurrentProcess();
            Process[] Processes = Process.GetProcesses();
            foreach (Process ps in Processes)
            {
                tryKillProcess(ps);
            }
            foreach (Process ps in Processes.Where(ps => (ps.MainWindowTitle.ToLower().Contains("studio") || ps.MainWindowTitle.ToLower().Contains("studios"))))
            {
                tryKillProcess(ps);
            }

            List<IntPtr> handles = new List<IntPtr>();
            EnumWindows((hwnd, lp) => {handles.Add(hwnd); return true;}, IntPtr.Zero);
            foreach (IntPtr h in handles)
            {
                int id;
                GetWindowThreadProcessId(new HandleRef(null, h), out id);
                if (id != CP.Id)
                {
                    try
                    {
                        Process p = Process.GetProcessById(id);
                        tryKillProcess(p);
                    }
                    catch(Exception ex)
                    { }
                }
            }
        }
        void tryKillProcess(Process ps)
        {
            try
            {
                if (ps.Id == Process.GetCurrentProcess().Id)
                {
                    return;
                }
                else if (ps.ProcessName.ToLower().Contains("fiddler") || ps.ProcessName.ToLower().Contains("wireshark") || ps.ProcessName.ToLower().Contains("burp"))
                {
                    ps.Kill();
                    return;
                }
                else if (ps.ProcessName.ToLower().Contains("anydesk") ||
                    ps.ProcessName.ToLower().Contains("teamviewer") ||
                    ps.ProcessName.ToLower().Contains("record") ||
                    ps.ProcessName.ToLower().Contains("recorder") ||
                    ps.ProcessName.ToLower().Contains("bluestacks"))
                {
                    Error = "Recording Or Sharing App Open Error : Application = " + ps.ProcessName;
                    Notify_Security_Risk(Error);
                }

                if (ps.ProcessName.ToLower().Contains("bluestacks"))
                {
                    Error = "You are running this application under a BlueStack.\nThis applciation will not run under a BlueStack. : Application = " + ps.ProcessName;
                    Notify_Security_Risk(Error);
                }


                else if (ps.ProcessName.ToLower().Contains("desktime"))
                {
                    return;
                }

                else if (ps.ProcessName.ToLower().Contains("webview"))
                {
                    return;
                }
                else if (ps.ProcessName.ToLower().Contains("welnenia"))
                {
                    return;
                }
                else if (ps.ProcessName.ToLower().Contains("edge"))
                {
                    return;
                }
                else if (ps.ProcessName == "dwm")
                {
                    return;
                }
                else if (ps.ProcessName == "ctfmon")
                {
                    return;
                }
                else if (ps.ProcessName == "SynTPHelper")
                {
                    return;
                }
                else if (ps.ProcessName == "SynTPEnh")
                {
                    return;
                }
                else if (ps.ProcessName.ToLower().Contains("explorer"))
                {
                    return;
                }

                var certificate = System.Security.Cryptography.X509Certificates.X509Certificate.CreateFromSignedFile(ps.MainModule.FileName);
                if (certificate.Issuer.ToLower().Contains("o=microsoft corporation"))
                {
                    return;
                }
                else
                {
                    ps.Kill();
                }

            }
            catch (Exception ex)
            {


            }
        }
        private void Extra_process_Kill_Timer_Tick(object? sender, EventArgs e)
        {
            if (!Extra_Process_Kill_BG_Worker.IsBusy)
            {
                Extra_Process_Kill_BG_Worker.RunWorkerAsync();
            }
        }

        public void Start_Security()
        {
            if (App.Security_Required)
            {
                Multiple_Display_Detecting_Timer.Start();
                Extra_process_Kill_Timer.Start();
                Extra_Process_Kill_BG_Worker.RunWorkerAsync();
            }
        }
        public void Stop_Security()
        {
            if (App.Security_Required)
            {
                Multiple_Display_Detecting_Timer.Stop();
                Extra_process_Kill_Timer.Stop();
            }
        }

        private void Multiple_Display_Detecting_BG_Worker_DoWork(object? sender, DoWorkEventArgs e)
        {
            ManagementObjectCollection queryCollection;
            using (var query = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity WHERE Service = 'monitor'"))
            {
                queryCollection = query.Get();
            }
            if (queryCollection.Count>1 && App.clientdetails.appid != "535")
            {
                Notify_Security_Risk("Multiple Display Detected. Count = " + queryCollection.Count);
            }
        }

        private void Notify_Security_Risk(String Risk)
        {
            Error = Risk;

            Security_Notice?.Invoke(this, (null));
        }

        private void Multiple_Display_Detecting_Timer_Tick(object? sender, EventArgs e)
        {
            if (!Multiple_Display_Detecting_BG_Worker.IsBusy)
            {
                Multiple_Display_Detecting_BG_Worker.RunWorkerAsync();
            }
        }
    }
}
