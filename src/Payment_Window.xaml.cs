/*
 * Hosts a WebView2 browser that shows a payment page from the link passed to the constructor, and
 * closes itself once a loaded address contains "success". On the first activation it starts
 * WebView2 initialisation and then pumps messages in a loop until the shared WebReady flag is set.
 * That flag is set by the initialisation-completed handler, the initialisation error path or the
 * closed handler. Each navigation shows a loading panel until it completes; then scripts hide
 * parts of the page and keep hiding one element for about five seconds. Need_Reset_Data tells the
 * code that opened the window whether the success address was reached.
 */
using Microsoft.Web.WebView2.Core;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using WelneNia.Models;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Payment_Window.xaml
    /// </summary>
    public partial class Payment_Window : Window
    {
        #region Declaration
        /// <summary>
        /// Address loaded into the viewer; it is navigated to only after WebView2 initialisation
        /// reports success.
        /// </summary>
        private string Web_Link = "";
        /// <summary>
        /// Set to true just before the window closes itself on a success address; stays false when
        /// the user closes it with the close icon.
        /// </summary>
        public bool Need_Reset_Data = false;
        /// <summary>
        /// Guards Window_Activated so initialisation and the wait run only on the first activation,
        /// not each time the window regains focus.
        /// </summary>
        private bool FstRun = true;
        /// <summary>
        /// Set by the initialisation-completed handler, by an initialisation error or by
        /// Window_Closed; Wait spins until one of them sets it.
        /// </summary>
        bool WebReady = false;
        #endregion

        #region Constructor
        public Payment_Window(string Web_Link)
        {
            InitializeComponent();
             // Copies only the two colours and the logo path from the application-wide client
             // details into a new object that the XAML binds to.
             Client_details client_Details = new WelneNia.Models.Client_details()
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath
            };
            this.DataContext = client_Details;
            // Stored only; nothing is loaded until initialisation completes and
            // HTML_Viewer_CoreWebView2InitializationCompleted navigates.
            this.Web_Link = Web_Link;
          
        }

        #endregion

        #region Events

        #region Close_MouseDown
        private void Close_MouseDown(object sender, MouseButtonEventArgs e)
        {
          
            // The window closes only when the confirmation returns Yes; any other answer leaves
            // the payment page open.
            if (MessageBox.Show("Do you really want to exit?", "Confirmation", MessageBoxButton.YesNo) == WelneNia.DialogResult.Yes)
            {
                this.Close();
            }
            
        }
        #endregion

        #region Window_Loaded
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
           
        }
        #endregion
        #region Window_Activated
        private void Window_Activated(object sender, EventArgs e)
        {
            Helper.Set_Current_Window_Handle(this);
            if (FstRun)
            {
                // Cleared before starting, so any later activation skips this block, including one
                // processed while Wait pumps messages.
                FstRun = false;
                // InitAsync is async void, so it returns at its first await and this handler
                // continues straight into Wait.
                InitAsync();
                this.Wait();
            }
        }
        #endregion

        #region Wait
        /// <summary>
        /// Keeps the Activated handler from returning until WebReady is true. Each pass pumps
        /// Windows Forms messages, so the awaited WebView2 calls and their completion events can
        /// still run on this thread. If none of the three paths sets the flag, the loop does not
        /// end.
        /// </summary>
        private void Wait()
        {
            while (!WebReady)
            {
                System.Windows.Forms.Application.DoEvents();
            }
        }
        #endregion

        #region InitAsync
        private async void InitAsync()
        {
            try
            {
                // The system temporary folder is used as the WebView2 user data folder, and the
                // browser argument sets the disk cache size.
                string path = System.IO.Path.GetTempPath();
                var option = new CoreWebView2EnvironmentOptions("--disk-cache-size=200");

                var environment = await CoreWebView2Environment.CreateAsync(null, path, option);

                HTML_Viewer.Source = null;
                await HTML_Viewer.EnsureCoreWebView2Async(environment);
                await HTML_Viewer.EnsureCoreWebView2Async(environment);
                try
                {
                    // Each window the page opens first clears this window's Topmost flag, so this
                    // window no longer stays above the new one.
                    HTML_Viewer.CoreWebView2.NewWindowRequested += CoreWebView2_NewWindowRequested;          
                }
                catch{ }
            }
            catch (Exception ex)
            {
                // Set on failure so Wait is released even when no initialisation-completed event
                // arrives.
                WebReady = true;
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region CoreWebView2_NewWindowRequested
        private void CoreWebView2_NewWindowRequested(object sender, CoreWebView2NewWindowRequestedEventArgs e)
        {
            try
            {
                this.Topmost = false;
            }
            catch { }
        
        }
        #endregion

        #region HTML_Viewer_NavigationCompleted
        private void HTML_Viewer_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // The scripts are not awaited, so this handler goes on without their results; they
            // block the page's context menu and hide three elements by id.
            HTML_Viewer.CoreWebView2.ExecuteScriptAsync("window.addEventListener('contextmenu', window => {window.preventDefault();});");
            HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementById(\"header_window\").style.display = \"none\"");
            HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementById(\"footer_window\").style.display = \"none\"");
            HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementById(\"previous_window\").style.display = \"none\"");
            // Counts down once per 100 ms tick: 50 ticks bring it to 0 and the 51st stops the
            // timer. The hide script therefore runs 51 times over about 5.1 seconds, which also
            // covers the element if it appears after this handler has run.
            int time_to_expire = 50;
            System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
            timer.Interval =TimeSpan.FromMilliseconds(100);
            timer.Tick += new EventHandler((c, l) =>
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        if (time_to_expire > 0)
                        {
                            time_to_expire--;
                        }
                        else
                        {
                            timer.Stop();
                        }
                        // Runs on every tick, including the one that stops the timer; any
                        // exception thrown here is swallowed by the empty catch.
                        HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementById(\"tars-widget-fab\").style.display = \"none\"");                        
                    }
                    catch { }
                }));
            });
            timer.Start();
            // Reverses the loading state set in HTML_Viewer_NavigationStarting.
            Loading.Visibility = Visibility.Collapsed;
            HTML_Viewer.Visibility = Visibility.Visible;
            // Any address whose lower-cased form contains "success" counts as a completed payment,
            // e.g. a path ending in /SUCCESS?id=1 matches. The window then sets Need_Reset_Data
            // and closes.
            if (HTML_Viewer.CoreWebView2.Source.ToLower().Contains("success"))
            {
                Need_Reset_Data = true;
                Topmost = true;
                this.Close();
            }
        }
        #endregion

        #region HTML_Viewer_CoreWebView2InitializationCompleted

        /// <summary>
        /// WebReady is set whether or not initialisation succeeded, so Wait always ends here; the
        /// payment address is navigated only on success.
        /// </summary>
        private void HTML_Viewer_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            WebReady = true;
            if (e.IsSuccess)
                HTML_Viewer.CoreWebView2.Navigate(Web_Link);
        }
        #endregion

        #region Window_Closed
        private void Window_Closed(object sender, EventArgs e)
        {
            // Releases Wait if the window closes before initialisation finishes.
            WebReady = true;
            // CoreWebView2 is null when initialisation never completed, hence the null-conditional
            // call; the page is blanked before the control is disposed.
            HTML_Viewer.CoreWebView2?.Navigate("about:blank");
            HTML_Viewer.Dispose();

        }
        #endregion

        #region HTML_Viewer_PreviewKeyDown
        private void HTML_Viewer_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marks every key press as handled at the preview stage, so later WPF key handling for
            // the viewer does not see it.
            e.Handled = true;
        }
        #endregion

        #region HTML_Viewer_NavigationStarting
        private void HTML_Viewer_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            // Each navigation hides the viewer behind the loading panel until
            // HTML_Viewer_NavigationCompleted shows it again.
            Loading.Visibility = Visibility.Visible;
            HTML_Viewer.Visibility = Visibility.Collapsed;
        }
        #endregion
        #endregion
    }
}
