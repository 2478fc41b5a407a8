/*
 * Shows a web link in WebView2 through a local HTML template, limits the browser's keys, menus and
 * PDF toolbar, hides page elements with scripts, and can save the PDF to disk. On first
 * activation, InitAsync creates the WebView2 environment while Wait pumps messages until WebReady
 * is set. CoreWebView2InitializationCompleted sets that flag and loads the template; a failed
 * initialization sets it too. Each navigation start shows the loading panel and starts a
 * one-second script timer. Each completed navigation runs hiding scripts, starts a brief 100 ms
 * timer and reveals the view.
 */
using Microsoft.Win32;
using Microsoft.Web.WebView2.Core;
using System;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using WelneNia.Partial_View;
using System.ComponentModel;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using System.Net.NetworkInformation;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for NewPdf_Viwer.xaml
    /// </summary>
    public partial class NewPdf_Viwer : Window
    {
        /// <summary>
        /// The link passed in. It is put into the HTML template and, with '#toolbar=0' removed,
        /// used as the download source.
        /// </summary>
        private string Web_Link = "";
        /// <summary>
        /// Text for the watermark overlay, taken from App.User_Name in the constructor.
        /// </summary>
        private string watermark = "";
        string Name;
        /// <summary>
        /// The overlay window, created only for the meeting title and kept so that its close event
        /// can close this viewer.
        /// </summary>
        Hide_zoom_security mark;
        public NewPdf_Viwer(string Title, string Web_Link)
        {
            InitializeComponent();
            Models.Client_details details = new Models.Client_details
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath,
                complementary_color = App.clientdetails.complementary_color,
                foreground_color_1 = App.clientdetails.foreground_color_1
            };
            DataContext = details;

            this.Web_Link = Web_Link;

            this.Title.Text = Title;
            Name = App.User_Name;
            watermark = Name;
        }

        /// <summary>
        /// Makes Window_Activated run initialization only on the first activation.
        /// </summary>
        bool FstRun = true;

        string Downloading_Path = "";
        /// <summary>
        /// Runs Dispatchertimer_Tick every second from the first navigation start until
        /// Window_Closed stops it.
        /// </summary>
        DispatcherTimer dispatchertimer = new DispatcherTimer();
        string Offline_Video_File_Path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\WelneNia_CloudData\\Offline_Content\\";

        private void Close_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a Yes answer closes the window; No leaves it open.
            WelneNia.DialogResult M = WelneNia.MessageBox.Show("Do you really want to exit?", "Confirmation", System.Windows.MessageBoxButton.YesNo);
            if (M == WelneNia.DialogResult.Yes)
            {
                try
                {
                    base.Close();
                }
                catch (Exception)
                {

                }
            }
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Compares the named Title text element set in the constructor, not the window
            // caption. Only this exact lowercase string opens the watermark overlay.
            if (Title.Text == "zoom meeting")
            {
                Load_Online_Watermark();
            }

        }
        void Load_Online_Watermark()
        {
            // The overlay is owned by this window, kept above it and shows the user name. When it
            // raises Watermarkclose, Mark_Watermarkclose closes this viewer.
            mark = new Hide_zoom_security(this);
            mark.Owner = this;
            mark.Topmost = true;
            mark.watermarkname.Text = watermark;
            mark.Watermarkclose += Mark_Watermarkclose;
            mark.Show();

        }

        private void Mark_Watermarkclose(object sender, EventArgs e)
        {
            try
            {
                base.Close();
            }
            catch (Exception)
            {

            }
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            Helper.Set_Current_Window_Handle(this);
            if (FstRun)
            {
                FstRun = false;
                // InitAsync returns at its first await. Wait then keeps processing window messages
                // until WebReady turns true, so the initialization and its events can run before
                // this handler returns.
                InitAsync();
                Wait();
            }
        }

        bool WebReady = false;

        private void Wait()
        {
            // Spins with DoEvents instead of blocking, because the code that sets the flag needs
            // the UI message loop to keep running.
            while (!WebReady)
            {
                System.Windows.Forms.Application.DoEvents();
            }
        }

        private async void InitAsync()
        {
            try
            {
                string Temp_Path = Path.GetTempPath();
                // This string goes to the browser process as an additional command-line argument.
                var options = new CoreWebView2EnvironmentOptions(
                    "--disk-cache-size=200" // Set disk cache size
                );
                // Initialize WebView2 with cache settings
                CoreWebView2Environment webView2Environment = await CoreWebView2Environment.CreateAsync(
                    browserExecutableFolder: null,
                    userDataFolder: Temp_Path, // Set user data folder
                    options: options // Provide cache settings
                );
                HTML_Viewer.Source = null;
                // Raises CoreWebView2InitializationCompleted, which sets WebReady and loads the
                // template.
                await HTML_Viewer.EnsureCoreWebView2Async(webView2Environment);
                try
                {
                    HTML_Viewer.CoreWebView2.NewWindowRequested += CoreWebView2_NewWindowRequested;
                    HTML_Viewer.CoreWebView2.DownloadStarting += CoreWebView2_DownloadStarting;
                    // Turns off the browser's shortcut keys and its right-click menu. The next
                    // line hides the save, print, save-as, full-screen and more-settings items of
                    // the built-in PDF toolbar.
                    HTML_Viewer.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                    HTML_Viewer.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                    HTML_Viewer.CoreWebView2.Settings.HiddenPdfToolbarItems = CoreWebView2PdfToolbarItems.Save | CoreWebView2PdfToolbarItems.Print | CoreWebView2PdfToolbarItems.SaveAs | CoreWebView2PdfToolbarItems.FullScreen | CoreWebView2PdfToolbarItems.MoreSettings;

                }
                catch
                {

                }
            }
            catch (Exception)
            {
                // A failure before the environment is attached never raises the initialization
                // event, so the flag is set here to let Wait return.
                WebReady = true;
            }
        }

        /// <summary>
        /// Holds only the most recently started download; DownloadOperation_StateChanged reads this
        /// field, not its sender.
        /// </summary>
        CoreWebView2DownloadOperation downloadOperation;


        private void CoreWebView2_DownloadStarting(object sender, CoreWebView2DownloadStartingEventArgs e)
        {
            try
            {
                Loading.Visibility = Visibility.Collapsed;
                HTML_Viewer.Visibility = Visibility.Visible;
                // The file goes to the path WebView2 chose. When the download completes,
                // DownloadOperation_StateChanged navigates the view to that file so it opens in
                // place.
                downloadOperation = e.DownloadOperation;
                Downloading_Path = e.ResultFilePath;
                downloadOperation.StateChanged += DownloadOperation_StateChanged;
            }
            catch
            {

            }
        }

        private void DownloadOperation_StateChanged(object sender, object e)
        {
            if (downloadOperation != null && downloadOperation.State == CoreWebView2DownloadState.Completed)
            {
                HTML_Viewer.CoreWebView2.Navigate(Downloading_Path);
            }
        }

        private void CoreWebView2_NewWindowRequested(object sender, CoreWebView2NewWindowRequestedEventArgs e)
        {
            try
            {
                // Marking the request handled stops WebView2 from opening its own popup, and the
                // requested address loads in this view instead.
                e.Handled = true; // required
                HTML_Viewer.CoreWebView2.Navigate(e.Uri.ToString());
            }
            catch
            {

            }
        }

        private void HTML_Viewer_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // None of these scripts is awaited, so errors in them go unobserved here. The first
            // blocks the page's context menu; the rest hide elements by id or class and click two
            // elements.
            HTML_Viewer.CoreWebView2.ExecuteScriptAsync("window.addEventListener('contextmenu', window => {window.preventDefault();});");
            HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementById(\"header_window\").style.display = \"none\"");
            HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementById(\"footer_window\").style.display = \"none\"");
            HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementById(\"previous_window\").style.display = \"none\"");
            HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementById('toolbar').hidden =true");
            HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementsByClassName('pUmU_FLW')[0].firstElementChild.hidden = true");
            HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementsByClassName('mbTuDeF1')[0].click();");
            HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.querySelector('.pUmU_FLW').lastElementChild.childNodes[0].childNodes[1].click();");
            HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementById('meeting-info-indication').hidden= true");

            // With 50 and a 100 ms interval, ticks 1 to 50 count down to 0 and tick 51 stops the
            // timer. The two scripts run on all 51 ticks, about 5.1 seconds, so elements that
            // appear later are hidden again.
            int time_to_expire = 50;
            DispatcherTimer timer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(100)
            };
            timer.Tick += (c, l) =>
            {
                Dispatcher.Invoke(() =>
                {
                    try
                    {
                        if (time_to_expire > 0)
                        {
                            time_to_expire -= 1;
                        }
                        else
                        {
                            timer.Stop();
                        }
                        HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementById(\"tars-widget-fab\").style.display = \"none\"");
                        HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementById('meeting-info-indication').hidden= true");
                    }
                    catch
                    {
                    }
                });
            };
            timer.Start();

            // Reveals the view only after the scripts are queued, replacing the loading panel that
            // NavigationStarting showed.
            Loading.Visibility = Visibility.Collapsed;
            HTML_Viewer.Visibility = Visibility.Visible;
        }

        private void HTML_Viewer_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            // Set first, so Wait returns even when initialization failed and nothing is navigated.
            WebReady = true;

            // Load your HTML file from disk
            string htmlFilePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PdfHtmlViwer.html");
            string pdfUrl = Web_Link;
            // Every occurrence of the placeholder in the template is replaced by the link. The
            // file is read from the application's base directory.
            string htmlString = File.ReadAllText(htmlFilePath).Replace("YOUR_PDF_URL_HERE", pdfUrl);

            // Set the HTML string as the navigation source
            if (e.IsSuccess)
                HTML_Viewer.CoreWebView2.NavigateToString(htmlString);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            try
            {
                // Stops the one-second timer, unloads the page and disposes the control. Any
                // failure, such as a CoreWebView2 that was never created, is swallowed.
                dispatchertimer.Stop();
                HTML_Viewer.CoreWebView2.Navigate("about:blank");
                HTML_Viewer.Dispose();
            }
            catch
            {

            }
        }

        private void HTML_Viewer_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marks every key press that reaches this preview handler as handled.
            e.Handled = true;
        }

        private void HTML_Viewer_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            Loading.Visibility = Visibility.Visible;
            HTML_Viewer.Visibility = Visibility.Hidden;

            // The handler, interval and start are applied again on every navigation start.
            dispatchertimer.Tick += Dispatchertimer_Tick;
            dispatchertimer.Interval = TimeSpan.FromMilliseconds(1000);
            dispatchertimer.Start();
        }

        private async void Dispatchertimer_Tick(object sender, EventArgs e)
        {
            // Sent without await and outside the try, it focuses the page's name input on every
            // tick.
            HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementById('input-for-name').focus();");
            try
            {

                // Awaited inside the try, so a failure in this script is caught. The element is
                // hidden only if it exists.
                await HTML_Viewer.CoreWebView2.ExecuteScriptAsync(@"
        var element = document.getElementById('meeting-info-indication');
        if (element) {
            element.style.display = 'none';
        }
    ");
                HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementsByClassName('footer-button-base__button ax-outline footer-button__button')[0].hidden=true;");
                HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementsByClassName('more-button')[0].hidden=true;");
            }
            catch (Exception)
            {

            }
        }

        private void Save_PDF_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            Save_PDF_Button.BorderThickness = new Thickness(1);
        }

        private void Save_PDF_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            Save_PDF_Button.BorderThickness = new Thickness(0);
        }

        private void Offline_File_Downloader_downloadsuccess(object sender, EventArgs e)
        {
        }

        public static string getText(string text)
        {
            // Replaces each character that is not a word character, space or hyphen with an
            // underscore. Example: 'Unit 3: Notes/Part.1' becomes 'Unit 3_ Notes_Part_1'.
            return System.Text.RegularExpressions.Regex.Replace(text, @"[^\w \-]", "_");
        }

        string downloading_link = "";
        string pdf_saving_location = "";
        /// <summary>
        /// Reports how PdfDownloader_DoWork ended: any error means failure, otherwise success.
        /// </summary>
        private void PdfDownloader_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            // Inside namespace WelneNia, this resolves to the themed WelneNia.MessageBox.
            if (e.Error != null)
            {
                MessageBox.Show("File could not be saved.", "Error");
                return;
            }
            MessageBox.Show("File Saved Successfully.", "Information");
        }

        private void PdfDownloader_DoWork(object sender, DoWorkEventArgs e)
        {
            //Download the pdf data
            using (WebClient wc = new WebClient())
            {
                // Uses the link and target path that Save_PDF_Button_Click stored just before
                // showing the progress dialog.
                wc.DownloadFile(downloading_link, pdf_saving_location);
            }
        }

        private void Save_PDF_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The default name is the title text passed through getText, so characters outside
                // its pattern become underscores.
                var dlg = new Microsoft.Win32.SaveFileDialog
                {
                    FileName = getText(Title.Text), // Default file name
                    Filter = "PDF File|*.pdf;"
                };

                var result = dlg.ShowDialog();
                if (result == true)
                {
                    // download pdf here
                    downloading_link = Web_Link.Replace("#toolbar=0", ""); // pdf_downloading_link
                    // Both fields must be set before the worker starts, because
                    // PdfDownloader_DoWork reads them and takes no arguments.
                    pdf_saving_location = dlg.FileName;

                    LoadingBackgroundWorker progressbar = new LoadingBackgroundWorker()
                    {
                        Owner = this
                    };
                    progressbar.DoWork += PdfDownloader_DoWork;
                    progressbar.RunWorkerComplete += PdfDownloader_RunWorkerComplete;
                    // ShowDialog blocks this handler while the progress window is open.
                    progressbar.ShowDialog();
                }
            }
            catch
            {

            }
        }
    }
}
