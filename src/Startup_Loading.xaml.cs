using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using WelneNia.Models;
using System.Management;
using WpfAnimatedGif;
using System.Web;
using System.Windows.Threading;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Startup_Loading.xaml
    /// </summary>
    public partial class Startup_Loading : Window
    {
        DispatcherTimer timer = new DispatcherTimer();

        BackgroundWorker Loader = new BackgroundWorker();
        public Startup_Loading()
        {
            InitializeComponent();
            Icon = new BitmapImage(new Uri(App.clientdetails.logopath));
            Models.Client_details dt = new Models.Client_details()
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath,
                version = App.clientdetails.version,
                startup_background_color = App.clientdetails.startup_background_color,
                foreground_color_1 = App.clientdetails.foreground_color_1,
                foreground_color_2 = App.clientdetails.foreground_color_2

            };
            Version_Displayer.DataContext = dt;
            Version_Displayer.Text = "Copyright © 2025  " + App.clientdetails.Companyname + " V " + App.clientdetails.version;
            Loader.WorkerReportsProgress = true;
            Loader.DoWork += Loader_DoWork;
            Loader.ProgressChanged += Loader_ProgressChanged;
            Loader.RunWorkerCompleted += Loader_RunWorkerCompleted;

            App.Server_Time = App.Server_Time;
        }

        private void Timer_Tick(object? sender, EventArgs e)
        {
            timer.Stop();
            Loader.RunWorkerAsync();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Helper.Set_Current_Window_Handle(this);
            if(App.clientdetails.appid == "120" || 
               App.clientdetails.appid == "128" ||
               App.clientdetails.appid == "355" ||
               App.clientdetails.appid == "192" || App.clientdetails.appid == "225" || App.clientdetails.appid == "148" || App.clientdetails.appid == "110" || App.clientdetails.appid == "390" || App.clientdetails.appid == "379" || App.clientdetails.appid == "416" || App.clientdetails.appid == "417" || App.clientdetails.appid == "343" || App.clientdetails.appid == "944" || App.clientdetails.appid == "397" || App.clientdetails.appid == "596" || App.clientdetails.appid == "467")
            {
                timer.Interval = TimeSpan.FromSeconds(5);
            }
            else
            {
                timer.Interval = TimeSpan.FromSeconds(1);
            }
            
            timer.Tick += Timer_Tick;
            timer.Start();
        }
        /// <summary>
        /// CLOS WINDOW
        /// </summary>
        private void Close_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Application.Current.Shutdown();
        }


        /// <summary>
        /// MINIMIZE WINDOW
        /// </summary>
        private void Minimize_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (WindowState != WindowState.Minimized)
            {
                this.WindowState = WindowState.Minimized;
            }
            else
            {
                this.WindowState = WindowState.Normal;
            }
        }

        private void Loader_ProgressChanged(object? sender, ProgressChangedEventArgs e)
        {
            Progress.Value = e.ProgressPercentage;
        }

        private void Loader_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
        {

        }

        private void Loader_DoWork(object? sender, DoWorkEventArgs e)
        {
            App.Initialize_Data(Loader);
            this.Dispatcher.Invoke(() =>
            {
                if (App.Version < App.Server_App_Version)
                {
                    if (MessageBox.Show("Newer version of the application is available.\nWould you like to update application now?", "Information", MessageBoxButton.YesNo) == WelneNia.DialogResult.Yes)
                    {
                        String path = Environment.CurrentDirectory + "\\Updater.exe";
                        String Temp_Updater = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Temp_Setup\\Updater.exe";
                        if (File.Exists(Temp_Updater))
                        {
                            File.Delete(Temp_Updater);
                        }
                        if (!new FileInfo(Temp_Updater).Directory.Exists)
                        {
                            new FileInfo(Temp_Updater).Directory.Create();
                        }
                        File.Copy(path, Temp_Updater);
                        if (UrlContainsExe(App.Server_App_Setup_Link))
                        {
                            Process p = new Process();
                            p.StartInfo = new ProcessStartInfo(Temp_Updater, "\"" + App.Server_App_Setup_Link + "\"");
                            p.Start();
                        }
                        else
                        {
                            MessageBox.Show("The URL does not contain '.exe'.", "", MessageBoxButton.OK);
                        }

                        Application.Current.Shutdown();
                        return;
                    }
                    else
                    {
                        if (!App.Server_Soft_Update)
                        {
                            MessageBox.Show("This update is mendatory to continue with the application.\nPlease restart the application and update.", "Information", MessageBoxButton.OK);
                            Application.Current.Shutdown();
                            return;
                        }
                    }
                }
                try
                {
                    if (!string.IsNullOrWhiteSpace(Properties.Settings.Default.CST_ID))
                    {
                        API_Response API_Response = API_Manager.Get_User_Profile();
                        if (API_Response.status)
                        {
                            if (App.GetBlueStack)
                            {
                                MessageBox.Show("You are running this application under a BlueStack.\nThis applciation will not run under a BlueStack.", "", MessageBoxButton.OK);
                                Application.Current.Shutdown();
                            }
                            User_Data user = API_Response.data as User_Data;
                            if (user != null)
                            {
                                App.User_ID = user.id;
                            }
                            Dashboard_Window Dashboard_Window = new Dashboard_Window(new Login_Window(), API_Response.data as User_Data);
                            Dashboard_Window.Show();
                            this.Hide();
                            Loader.ReportProgress(100);
                            return;
                        }
                    }
                }
                catch
                {

                }
                if (!Helper.Check_Internet_Connection())
                {
                    if (Properties.Settings.Default.USER_ID != null)
                    {
                        App.User_ID = Properties.Settings.Default.USER_ID;
                    }
                    App.Offline_Application = true;
                    Dashboard_Window Dashboard_Window = new Dashboard_Window();
                    Dashboard_Window.Show();
                    this.Hide();
                    Loader.ReportProgress(100);
                    return;
                }
                if (App.clientdetails.appid == "540")
                {
                    String Custom_Dir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\" + "Sample_Academy";
                    if (System.IO.Directory.Exists(Custom_Dir))
                    {
                        System.IO.Directory.Delete(Custom_Dir, true);
                    }
                }
                Login_Window Login_Window = new Login_Window();
                Login_Window.Show();
                this.Hide();
                Loader.ReportProgress(100);
            });
        }

        private static bool UrlContainsExe(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                return uri.AbsolutePath.Contains(".exe", StringComparison.OrdinalIgnoreCase);
            }
            catch (UriFormatException)
            {
                return false;
            }
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            Helper.Set_Current_Window_Handle(this);
            
            if (App.clientdetails.appid == "148" || 
                App.clientdetails.appid == "184" ||  
                App.clientdetails.appid == "390" || 
                App.clientdetails.appid == "379" || 
                App.clientdetails.appid == "416" ||  
                App.clientdetails.appid == "417" ||  
                App.clientdetails.appid == "355" || 
                App.clientdetails.appid == "343" || 
                App.clientdetails.appid == "944" || 
                App.clientdetails.appid == "397" || 
                App.clientdetails.appid == "596" || 
                App.clientdetails.appid == "467")
            {
                String path = Environment.CurrentDirectory + "\\Splash Video.mp4";
                splash_video.Source = new Uri(path);
                loading_image.Visibility = Visibility.Hidden;
            }
            else
            {
                ImageBehavior.SetAnimatedSource(loading_image, Helper.GetGifImageFromResource(App.Startup_image));
            }

            var converter = new System.Windows.Media.BrushConverter();
            var brush = (Brush)converter.ConvertFromString(App.clientdetails.startup_background_color);
            this.background_start.Background = brush;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Windows.Application.Current.Shutdown();
        }
    }
}
