/*
 * Shows a web page in a WebView2 control inside a window styled with the app's client colours. The
 * first activation starts InitAsync and spins in Wait until the control is ready, and
 * initialization completion then navigates to Web_Link. NavigationStarting and NavigationCompleted
 * swap a loading overlay against the browser, popup requests are redirected into the same view,
 * and closing asks for confirmation before the control is blanked and disposed. Callers learn that
 * a results page was opened through Refresh_Needed, and through test_Refresh after a confirmed
 * close in submit mode.
 */
namespace WelneNia {
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Microsoft.Web.WebView2.Core;
    using Newtonsoft.Json.Linq;
    using WelneNia.Models;
    using Application = System.Windows.Forms.Application;

    /// <summary>
    /// Interaction logic for Create_Test_Window.xaml
    /// </summary>
    public partial class Create_Test_Window : Window {
        /// <summary>
        /// Address loaded into the browser once CoreWebView2 initialization succeeds; only the
        /// constructors set it.
        /// </summary>
        private string Web_Link = "";
        private bool isSubmitTest;
        public event EventHandler test_Refresh;
        /// <summary>
        /// Becomes true once a popup request targets a URL containing "/result?"; nothing resets it
        /// after construction, so callers can still read it after the window closes.
        /// </summary>
        public bool Refresh_Needed;

        /// <summary>
        /// Copies only the two colours and the logo path from App.clientdetails into a fresh
        /// Client_details for the XAML bindings, and leaves isSubmitTest false so closing shows the
        /// plain confirmation.
        /// </summary>
        public Create_Test_Window(string Web_Link) {
            InitializeComponent();
            this.DataContext = new Client_details
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath
            };
            this.Web_Link = Web_Link;
            Refresh_Needed = false;
        }

        /// <summary>
        /// Same setup as the other constructor; submitTest true makes closing warn that unsubmitted
        /// answers will be cleared and raise test_Refresh after a confirmed close.
        /// </summary>
        public Create_Test_Window(string Web_Link, bool submitTest) {
            InitializeComponent();
            this.DataContext = new Client_details
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath
            };
            this.Web_Link = Web_Link;
            Refresh_Needed = false;
            this.isSubmitTest = submitTest;
        }

        private void Close_MouseDown(object sender, MouseButtonEventArgs e) {
            if (isSubmitTest) {
                if (MessageBox.Show("Please first submit the test, Otherwise your attempted question will be clear. Do you want to exit?", "Confirmation", System.Windows.MessageBoxButton.YesNo) == WelneNia.DialogResult.Yes) {
                    try {
                        this.Close();
                        // Raised only after Close returns without throwing, so subscribers see the
                        // window already closed; the event args passed are null.
                        test_Refresh?.Invoke(this, null);
                    }
                    catch (Exception) {
                    }
                }
            }
            else if (MessageBox.Show("Do you really want to exit?", "Confirmation", System.Windows.MessageBoxButton.YesNo) == WelneNia.DialogResult.Yes) { try { this.Close(); } catch (Exception) { } }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
        }

        /// <summary>
        /// Activated fires each time the window gains focus, so FstRun limits WebView2 setup to the
        /// first activation, while Set_Current_Window_Handle still runs every time.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e) {
            Helper.Set_Current_Window_Handle(this);
            if (FstRun) {
                FstRun = false;
                // InitAsync returns at its first await, and Wait then holds this handler until
                // WebReady is set by InitAsync's finally block or by the initialization-completed
                // handler.
                InitAsync(); Wait();
            }
        }

        bool WebReady = false;

        /// <summary>
        /// Busy loop that keeps pumping queued messages with WinForms Application.DoEvents, which
        /// lets the awaited continuations of InitAsync run on this UI thread; without the pumping
        /// WebReady could not change while the loop runs.
        /// </summary>
        void Wait() {
            while (!WebReady) {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Builds a WebView2 environment whose user data folder is the system temp path and whose
        /// browser gets a --disk-cache-size argument, then binds the control to it; any failure is
        /// swallowed and the finally block still sets WebReady so Wait ends either way.
        /// </summary>
        async void InitAsync() {
            try {
                var userDataFolder = Path.GetTempPath();
                var options = new CoreWebView2EnvironmentOptions("--disk-cache-size=200");
                var env = await CoreWebView2Environment.CreateAsync(null, userDataFolder, options);
                HTML_Viewer.Source = null;
                await this.HTML_Viewer.EnsureCoreWebView2Async(env);

                try {
                    // Handlers can be attached only here, after EnsureCoreWebView2Async, because
                    // CoreWebView2 is null before initialization.
                    HTML_Viewer.CoreWebView2.NewWindowRequested += CoreWebView2_NewWindowRequested;
                    HTML_Viewer.CoreWebView2.WindowCloseRequested += CoreWebView2_WindowCloseRequested;
                }
                catch {

                }
            }
            catch {

            }
            finally {
                WebReady = true;
            }
        }

        private void CoreWebView2_WindowCloseRequested(object sender, object e) {
            this.Close();
        }

        /// <summary>
        /// Stops the separate popup by marking it handled and loads its URL in this same view
        /// instead. Example: a link opening ".../result?id=5" navigates here and sets
        /// Refresh_Needed.
        /// </summary>
        private void CoreWebView2_NewWindowRequested(object sender, CoreWebView2NewWindowRequestedEventArgs e) {
            try {
                e.Handled = true;
                HTML_Viewer.CoreWebView2.Navigate(e.Uri.ToString());
                if (e.Uri.ToString().Contains("/result?")) Refresh_Needed = true;
            }
            catch {

            }
        }

        /// <summary>
        /// True until the first activation starts WebView2 setup.
        /// </summary>
        bool FstRun = true;
        private void HTML_Viewer_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e) {
            // Counts time_to_expire from 50 down to 0 at one tick per 100 ms and then stops the
            // timer, so it runs for roughly five seconds.
            int time_to_expire = 50;
            DispatcherTimer timer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(100)
            };
            timer.Tick += (s, args) => this.Dispatcher.Invoke(new Action(() => {
                try {
                    if (time_to_expire > 0) time_to_expire--;
                    else timer.Stop();
                }
                catch { }
            }));
            timer.Start();

            // Hides the loading overlay and shows the browser, reversing NavigationStarting, for
            // every completed navigation whether or not it succeeded.
            Loading.Visibility = Visibility.Collapsed;
            HTML_Viewer.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Also releases Wait through WebReady; navigation to Web_Link happens only when
        /// initialization succeeded, otherwise the loading overlay stays visible.
        /// </summary>
        private void HTML_Viewer_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e) {
            WebReady = true;
            if (e.IsSuccess)
                HTML_Viewer.CoreWebView2.Navigate(Web_Link);
        }

        private void Window_Closed(object sender, EventArgs e) {
            // The null-conditional covers a window closed before initialization finished; the
            // control is disposed right after to release its browser resources.
            HTML_Viewer.CoreWebView2?.Navigate("about:blank");
            HTML_Viewer.Dispose();
        }

        private void HTML_Viewer_PreviewKeyDown(object sender, KeyEventArgs e) {
            // Marks every key event previewed on the control as handled, so WPF routing of those
            // keystrokes stops here.
            e.Handled = true;
        }

        private void HTML_Viewer_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e) {
            this.Loading.Visibility = Visibility.Visible;
            this.HTML_Viewer.Visibility = Visibility.Collapsed;
        }
    }
}
