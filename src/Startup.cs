using System;
using System.Management;
using System.Threading;
using System.Windows;

namespace WelneNia
{
    internal class Startup
    {
        [STAThread]
        public static void Main()
        {
            using (var mutex = new System.Threading.Mutex(false, App.GUID))
            {
                if (!mutex.WaitOne(0, false))
                {
                    MessageBox.Show("Application is already running. Check you notification area.", "Information" + " | " + App.Name, MessageBoxButton.OK);
                    return;
                }
                GC.Collect();
                var application = new App();
                application.MainWindow = new Startup_Loading();
                Application.Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
                application.MainWindow.Show();
                

                application.Run();
            }
        }

        private static async void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            MessageBox.Show("Error: \n\n" + e.ExceptionObject.ToString(),"", MessageBoxButton.OK);
            Application.Current.Shutdown();
        }

        private static async void Current_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            MessageBox.Show("Error: \n\n" + e.Exception.ToString(), "", MessageBoxButton.OK);
            Application.Current.Shutdown();
        }
    }
}
