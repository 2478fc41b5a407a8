using System;
using System.Windows;
using System.Windows.Media;
using Microsoft.Web.WebView2.Core;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using System.IO.Compression;
using Microsoft.Win32;
using System.Management;
using System.Diagnostics;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

namespace WelneNia
{
    class Helper
    {

        /// <summary>
        /// Display affinity is applied per window handle, so each window must call
        /// Set_Current_Window_Handle itself once it has a handle.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32")]
        public static extern uint SetWindowDisplayAffinity(IntPtr hWnd, uint dwAffinity);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern int GetDpiForWindow(IntPtr hWnd);

        /// <summary>
        /// Only when App.Security_Required is set, marks the window so screen captures show it
        /// blank while the monitor still shows it. A window without a handle yet gets IntPtr.Zero.
        /// </summary>
        public static void Set_Current_Window_Handle(Window window)
        {
            if (App.Security_Required)
            {
                IntPtr hwnd = new System.Windows.Interop.WindowInteropHelper(window).Handle;
                SetWindowDisplayAffinity(hwnd, 0x00000001);
            }
        }

        public static System.Windows.Size Measure_Text_Size(string text, FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight,FontStretch fontStretch,double fontSize, int Left_Right_Margin = 0)
        {
            FormattedText formattedText = Get_Formated_Text(text, fontFamily, fontStyle, fontWeight, fontStretch, fontSize);
            string[] Split = text.Split('\n');

            double ScreenWidth = Get_Screen_Size().Width;

            // The filter is strictly greater than the screen width, so a line exactly one screen
            // wide adds nothing. The integer division truncates, so 2300 wide adds 1 line, not 2.
            int Extra_Y_Size = (int)Split.Where(Item => Get_Formated_Text(Item, fontFamily, fontStyle, fontWeight, fontStretch, fontSize).Width - Left_Right_Margin > ScreenWidth).Select(Item => (int)((Get_Formated_Text(Item, fontFamily, fontStyle, fontWeight, fontStretch, fontSize).Width - Left_Right_Margin) / ScreenWidth)).Sum();

            // One line height is taken from a fixed sample string, so it does not depend on which
            // characters the wrapped lines hold.
            return new System.Windows.Size(formattedText.Width - (Extra_Y_Size == 0 ? 0 : 200), formattedText.Height + Extra_Y_Size * Get_Formated_Text("ABCDEabcde", fontFamily, fontStyle, fontWeight, fontStretch, fontSize).Height);
        }
        private static FormattedText Get_Formated_Text(string text, FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, FontStretch fontStretch, double fontSize)
        {
            return new FormattedText(text, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new Typeface(fontFamily, fontStyle, fontWeight, fontStretch), fontSize, System.Windows.Media.Brushes.Black);
        }
        
        /// <summary>
        /// Tries an HTTP request first and falls back to an ICMP ping with a 1 s timeout.
        /// App.Offline_Application is written only on the ping path.
        /// </summary>
        public static bool Check_Internet_Connection()
        {
            try
            {
                // Only opening the response matters. The using blocks close the stream and client
                // before true is returned.
                using (WebClient client = new WebClient())
                using (client.OpenRead("https://google.com/generate_204"))
                    return true;
            }
            catch
            {
                Ping myPing = new Ping();
                try
                {
                    PingReply reply = myPing.Send("8.8.8.8", 1000);
                    if (reply != null && reply.Status == IPStatus.Success)
                    {
                        App.Offline_Application = false;
                        return true;
                    }
                }
                catch (Exception)
                {
                    // A ping that throws returns false without setting App.Offline_Application. A
                    // ping that fails without throwing falls through and sets it to true.
                    return false;
                }
            }
            App.Offline_Application = true;
            return false;
        }

        /// <summary>
        /// Divides physical pixels by device-independent units. For example, 1920 / 1536 gives 125.
        /// The result is truncated to an int.
        /// </summary>
        public static int GetWindowsScaling()
        {
            return (int)(100 * System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / System.Windows.SystemParameters.PrimaryScreenWidth);
        }
        public static System.Windows.Size Get_Screen_Size()
        {
            return new System.Windows.Size(SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight);
        }

        /// <summary>
        /// For example, a window at 144 DPI gives 144 / 96 = 1.5. If the native call fails, 1 is
        /// returned, which means no scaling.
        /// </summary>
        public static float GetDisplayScaleFactor(Window window)
        {
            try
            {
                var source = new System.Windows.Interop.WindowInteropHelper(window).Handle;
                int dpi = GetDpiForWindow(source);
                const int Base_DPI = 96;

                return dpi / (float)Base_DPI;
            }
            catch
            {
                return 1;
            }
        }
        /// <summary>
        /// Uses only the hour, minute and second parts, so whole days are dropped and nothing is
        /// zero-padded. For example, 3725 gives "1 : 2 : 5". A zero minute part is left out, so
        /// 3605 gives "1 : 5".
        /// </summary>
        public static string GetTimeFromSeconds(long seconds)
        {
            string time_string = "";
            TimeSpan t = TimeSpan.FromSeconds(seconds);

            if (t.Hours > 0)
            {
                time_string += t.Hours.ToString() + " : ";
            }

            if (t.Minutes > 0)
            {
                time_string += t.Minutes.ToString() + " : ";
            }

            time_string += t.Seconds.ToString();

            return time_string;
        }
        /// <summary>
        /// Joins the board serial, processor ID and first active adapter's address with '|', in
        /// that order. Reordering changes the ID of every machine. A source that throws is skipped,
        /// so the ID can have fewer parts.
        /// </summary>
        public static string GetPCID()
        {
            List<string> IDs = new List<string>();

            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * From Win32_BaseBoard"))
                foreach (ManagementObject share in searcher.Get())
                {
                    IDs.Add(share["SerialNumber"].ToString());
                }

            }
            catch { }
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * From Win32_processor"))
                foreach (ManagementObject share in searcher.Get())
                {
                    IDs.Add(share["ProcessorID"].ToString());
                }

            }
            catch { }
            try
            {
                string GetMAC_ID = "";
                NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface adapter in nics)
                {
                    if (adapter.OperationalStatus == OperationalStatus.Up)
                    {
                        System.Net.NetworkInformation.PhysicalAddress address = adapter.GetPhysicalAddress();
                        GetMAC_ID += address.ToString();
                        // Only the first adapter that is up is used, so the result depends on the
                        // adapter enumeration order.
                        break;
                    }
                }
                // Added even when no adapter is up, which leaves an empty last part.
                IDs.Add(GetMAC_ID);
            }
            catch { }


            return String.Join('|', IDs);
        }
        public static string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }

        /// <summary>
        /// Throws FormatException when the input is not valid Base64. The decoded bytes are read as
        /// UTF-8, mirroring Base64Encode.
        /// </summary>
        public static string Base64Decode(string base64EncodedData)
        {
            var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }
        
        /// <summary>
        /// Only builds the path by string concatenation. Neither the file nor the folder is
        /// created.
        /// </summary>
        public static string Create_Document_Temp_File(string File_Name)
        {
            return App.Desktop_Path + "\\" + File_Name;
        }

        public static string Create_LocalData_Temp_File(string File_Name)
        {
            return App.Local_Application_Path + "\\" + File_Name;
        }

        /// <summary>
        /// The compiler fills both parameters at the call site, so callers pass nothing.
        /// Backslashes are doubled so the path survives being embedded in an escaped string.
        /// </summary>
        public static string Stack_Trace([CallerLineNumber] int lineNumber = 0, [CallerFilePath] string callingFilePath = "")
        {
            return "Error Occured in file : \'" + callingFilePath.Replace("\\","\\\\") + "\' at line number : " + lineNumber.ToString();
        }

        /// <summary>
        /// Always returns a BitmapImage, never null. If the resource is missing or the URI is bad,
        /// the image is left without a source.
        /// </summary>
        public static BitmapImage GetImageFromResource(string Location)
        {
            BitmapImage image = new BitmapImage();
            try
            {
                image.BeginInit();
                image.UriSource = new Uri("pack://application:,,,/" + Location, UriKind.Absolute);
                image.EndInit();
            }
            catch { }
            return image;
        }

        /// <summary>
        /// Location must already be an absolute URI, because no pack prefix is added here.
        /// </summary>
        public static BitmapImage GetGifImageFromResource(string Location)
        {
            BitmapImage image = new BitmapImage();
            try
            {
                image.BeginInit();
                image.UriSource = new Uri(Location, UriKind.Absolute);
                image.EndInit();
            }
            catch { }
            return image;
        }

        /// <summary>
        /// Drops everything from '&lt;' to the next '&gt;'. For example, "a&lt;b&gt;c" gives "ac".
        /// A stray '&gt;' is dropped too, and an unclosed '&lt;' drops the rest of the string. The
        /// output is never longer than the input, so a buffer the size of the source is enough.
        /// </summary>
        public static string StripTagsCharArray(string source)
        {
            char[] array = new char[source.Length];
            int arrayIndex = 0;
            bool inside = false;

            for (int i = 0; i < source.Length; i++)
            {
                char let = source[i];
                if (let == '<')
                {
                    inside = true;
                    continue;
                }
                if (let == '>')
                {
                    inside = false;
                    continue;
                }
                if (!inside)
                {
                    array[arrayIndex] = let;
                    arrayIndex++;
                }
            }
            return new string(array, 0, arrayIndex);
        }


        /// <summary>
        /// Checks active adapters first and scans process names only if no adapter matched. All
        /// matching is by lowercase substring.
        /// </summary>
        public static bool If_Proxy_Available()
        {
            bool found = false;
            if (System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
            {
                NetworkInterface[] networkInterfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();

                foreach (NetworkInterface item in networkInterfaces)
                {
                    if (item.OperationalStatus == OperationalStatus.Up)
                        if (item.Description.ToLower().Contains("vpn") || item.Name.ToLower().Contains("vpn"))
                        {
                            found = true;
                            break;
                        }
                }
            }
            if (!found)
            {
                Process[] processlist = Process.GetProcesses();
                foreach (Process process in processlist)
                {
                    // Spaces are removed before the name checks so names written with or without
                    // spaces both match. The first "vpn" check keeps the spaces.
                    if (process.ProcessName.ToLower().Contains("vpn") || process.ProcessName.ToLower().Replace(" ", "").Contains("cyberghost") || process.ProcessName.ToLower().Replace(" ", "").Contains("tunnelbear")
                        || process.ProcessName.ToLower().Replace(" ", "").Contains("torguard") || process.ProcessName.ToLower().Replace(" ", "").Contains("norton") || process.ProcessName.ToLower().Replace(" ", "").Contains("overplay")
                        || process.ProcessName.ToLower().Replace(" ", "").Contains("ipvanish") || process.ProcessName.ToLower().Replace(" ", "").Contains("speedify") || process.ProcessName.ToLower().Replace(" ", "").Contains("surfshark")
                        || process.ProcessName.ToLower().Replace(" ", "").Contains("privateinternetaccess")
                        || process.ProcessName.ToLower().Replace(" ", "").Contains("securefreedom") || process.ProcessName.ToLower().Replace(" ", "").Contains("browsec") || process.ProcessName.ToLower().Replace(" ", "").Contains("unlocator")
                        || process.ProcessName.ToLower().Replace(" ", "").Contains("hotspotshield"))
                    {
                        found = true;
                        break;
                    }
                }
            }
            return found;
        }
        /// <summary>
        /// Returns "" on any failure, including a response that does not parse as an IP address.
        /// </summary>
        public static string GetPublicIP()
        {
            string publicIP = "";
            WebClient client = new WebClient();

            try
            {
                publicIP = System.Net.IPAddress.Parse(client.DownloadString("https://bot.whatismyipaddress.com/").Replace("\\r\\n", "").Replace("\\n", "").Trim()).ToString();
            }
            catch { }

            return publicIP;
        }

        /// <summary>
        /// Checks run in order and the first match returns true. Any exception, such as a missing
        /// WMI property, ends all remaining checks and returns false. It runs on the loader's
        /// worker thread, so each finding is shown through the UI thread's dispatcher.
        /// </summary>
        public static bool DetectVirtualMachine()
        {
            try
            {
                //Check For Registry

                RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Oracle\VirtualBox");
                if (key != null)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(() => MessageBox.Show(key.Name));
                    key.Close();
                    return true;
                }

                key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\VMware, Inc.\VMware Workstation");
                if (key != null)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(() => MessageBox.Show(key.Name));
                    key.Close();
                    return true;
                }

                // This key counts only when its GuestType value equals "Hyper-V" exactly.
                key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Virtualization\GuestType");
                if (key != null)
                {
                    object Value = key.GetValue("GuestType");
                    if (Value != null && Value.ToString() == "Hyper-V")
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(() => MessageBox.Show(key.Name));
                        key.Close();
                        return true;
                    }
                }

                key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Parallels\Parallels Tools");
                if (key != null)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(() => MessageBox.Show(key.Name));
                    key.Close();
                    return true;
                }

                key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\QEMU");
                if (key != null)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(() => MessageBox.Show(key.Name));
                    key.Close();
                    return true;
                }

                // WMI
                //Check for processor
                using (var searcher = new ManagementObjectSearcher("Select * from Win32_Processor"))
                    foreach (ManagementBaseObject queryObj in searcher.Get())
                    {
                        string name = queryObj["Name"].ToString().ToLower();
                        if ((name.Contains("intel") && name.Contains("hypervisor"))
                            || (name.Contains("amd") && name.Contains("svm"))
                            || name.Contains("apple"))
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(() => MessageBox.Show(name));
                            return true;
                        }
                    }

                //Check for manufacturer
                using (var searcher = new ManagementObjectSearcher("Select * from Win32_ComputerSystem"))
                using (var items = searcher.Get())
                    foreach (ManagementBaseObject queryObj in items)
                    {
                        string manufacturer = queryObj["Manufacturer"].ToString().ToLower();
                        if ((manufacturer == "microsoft corporation" && queryObj["Model"].ToString().ToUpperInvariant().Contains("VIRTUAL"))
                            || manufacturer.Contains("vmware")
                            || queryObj["Model"].ToString() == "VirtualBox"
                            || manufacturer.Contains("parallels"))
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(() => MessageBox.Show(manufacturer));
                            return true;
                        }
                    }

            }
            catch { }
            return false;
        }

        /// <summary>
        /// The WQL name comparison must match the process image name exactly.
        /// </summary>
        public static bool Get_BlueStack()
        {
            using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Process WHERE Name = \'BlueStacks X.exe\'"))
                if (searcher.Get().Count > 0)
                    return true;
            return false;
        }

    }
}
