using Microsoft.Web.WebView2.Core;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;


namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Html_Notes_Viewer.xaml
    /// </summary>
    public partial class Html_Notes_Viewer : Window
    {
        bool WebReady = false;
        string HTML_DATA = "";
        /// <summary>
        /// Window_Loaded writes this file and InitializationCompleted navigates to it. The
        /// CacheData folder must already exist, because WriteAllText does not create folders.
        /// </summary>
        string Local_html_URL = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "\\CacheData\\temp.html"; // loaded into the webpage for local file loding

        public Html_Notes_Viewer(string Title,string HTML_Data)
        {
            InitializeComponent();
            HTML_DATA = HTML_Data;
            this.Title.Text = Title;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            
        }

        private void Close_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (WelneNia.MessageBox.Show("Do you really want to exit?", "Confirmation", System.Windows.MessageBoxButton.YesNo) == WelneNia.DialogResult.Yes)
                try
                {
                    base.Close();
                }
                catch (Exception)
                {
                }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Wraps the fragment in a full page with UTF-8 charset and base font, and turns off
            // the context menu from inside the page as well.
            string Data = @"<!doctype html><html style=""font-size: 10px; font-family: Roboto, Arial, sans-serif;"" lang=""en"" system-icons typography typography-spacing><meta charset = ""UTF-8"" > <body oncontextmenu=""return false;""> <br />" + HTML_DATA + "</body></html>";
            HTML_DATA = Data;                
            System.IO.File.WriteAllText(Local_html_URL, Data);
        }

        bool FstRun = true;

        /// <summary>
        /// Activated fires each time the window regains focus. Display affinity is reapplied every
        /// time, but FstRun keeps browser setup to the first activation.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            Helper.Set_Current_Window_Handle(this);

            if (FstRun)
            {
                FstRun = false;
                InitAsync();
                Wait();
            }
        }

        /// <summary>
        /// Pumps messages so the async setup and its completion event can run on this thread. It
        /// returns only after WebReady is set, by InitializationCompleted or when setup fails.
        /// </summary>
        private void Wait()
        {
            while (!WebReady)
                System.Windows.Forms.Application.DoEvents();
        }

        async void InitAsync()
        {
            try
            {
                string ExePath = System.IO.Path.GetTempPath();
                // The user data folder is the temp path, so browser data lives outside the
                // application folder.
                CoreWebView2EnvironmentOptions options = new CoreWebView2EnvironmentOptions("--disk-cache-size=200");
                CoreWebView2Environment _Environment = await Microsoft.Web.WebView2.Core.CoreWebView2Environment.CreateAsync(null, ExePath, options);


                // The source is cleared before the custom environment is attached, so the control
                // does not start with a default one.
                HTML_Viewer.Source = null;
                await HTML_Viewer.EnsureCoreWebView2Async(_Environment);

                try
                {
                    HTML_Viewer.CoreWebView2.NewWindowRequested += CoreWebView2_NewWindowRequested;
                }
                catch { }
            }
            catch (Exception)
            {
                WebReady = true;
            }
        }

        private void CoreWebView2_NewWindowRequested(object sender, CoreWebView2NewWindowRequestedEventArgs e)
        {
            //Open pdf and url's in same web view
            try
            {
                // Popups are redirected into this same view instead of opening new windows.
                e.Handled = true;
                HTML_Viewer.CoreWebView2.Navigate(e.Uri.ToString());
            }
            catch { }
        }

        private void HTML_Viewer_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            HTML_Viewer.CoreWebView2.ExecuteScriptAsync("window.addEventListener('contextmenu', window => {window.preventDefault();});");
        }

        private void HTML_Viewer_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            WebReady = true;
            if (e.IsSuccess)
                HTML_Viewer.CoreWebView2.Navigate(Local_html_URL);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Navigating away first unloads the page before the control is disposed.
            HTML_Viewer.CoreWebView2?.Navigate("about:blank");
            HTML_Viewer.Dispose();
        }

        private void HTML_Viewer_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Swallows every key before it reaches the browser, including shortcuts.
            e.Handled = true;
        }

        private void HTML_Viewer_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.RightButton == MouseButtonState.Pressed)
            {
                e.Handled = true;
                return;
            }
        }
    }
}
