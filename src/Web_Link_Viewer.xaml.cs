/*
 * Shows a web link in a WebView2 window and can save the PDF behind it. A constructor sets the
 * link so it has a scheme, binds brand colours from App.clientdetails and decides whether the save
 * button shows. The first Activated event starts InitAsync and pumps messages in Wait until the
 * initialization-completed handler sets WebReady and navigates to the link. Each navigation hides
 * the browser behind a loading indicator and starts a one-second script timer. Each completed
 * navigation runs scripts that hide page elements, then shows the browser. The save button either
 * queues the PDF with the app-wide offline downloader or downloads it to a path the user picks.
 */
using BoxedAppSDK;
using Emoji.Wpf;
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using WelneNia.Models;
using WelneNia.Partial_View;
using System.Text.RegularExpressions;
using Amazon.S3;
using Amazon.S3.Model;
using Amazon;
using System.ComponentModel;



namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Web_Link_Viewer.xaml
    /// </summary>
    public partial class Web_Link_Viewer : Window
    {
        /// <summary>
        /// Set only by the course-content constructor; the other two constructors leave it null.
        /// </summary>
        public WelneNia.Models.Shop_Course_Content data;
        /// <summary>
        /// Set only by the FileResult constructor.
        /// </summary>
        public WelneNia.Models.FileResult datafolderpdf;
        public WelneNia.Models.Course_Details_Data Course_Details;
        /// <summary>
        /// Link after the scheme is added; navigated to once initialization succeeds, and the
        /// source of both PDF download paths.
        /// </summary>
        string Web_Link = "";
        /// <summary>
        /// Folder under My Documents for in-app PDF downloads, created on demand in
        /// Save_PDF_Button_Click; the trailing backslash lets file names be appended directly.
        /// </summary>
        string Offline_Video_File_Path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\WelneNia_CloudData\\Offline_Content\\";
        string watermark = "";
        string Name;
        string id;
        /// <summary>
        /// Overlay window, created only when the title text is "zoom meeting".
        /// </summary>
        Hide_zoom_security mark;
        /// <summary>
        /// Lets Window_Activated start initialization on the first activation only.
        /// </summary>
        bool FstRun = true;
        /// <summary>
        /// Set by the initialization-completed handler or by InitAsync's outer catch; Wait loops
        /// until it is true.
        /// </summary>
        bool WebReady;
        /// <summary>
        /// ResultFilePath of the latest download, opened in the viewer once that download
        /// completes.
        /// </summary>
        string Downloading_Path = "";
        /// <summary>
        /// Started on each NavigationStarting and stopped only in Window_Closed.
        /// </summary>
        DispatcherTimer dispatchertimer = new DispatcherTimer();
        
        /// <summary>
        /// Web_Link without "#toolbar=0", set just before either download path so the downloader or
        /// worker reads the current link.
        /// </summary>
        string downloading_link = "";
        string pdf_saving_location = "";
        /// <summary>
        /// Latest download only; a new download replaces it.
        /// </summary>
        CoreWebView2DownloadOperation downloadOperation;
        /// <summary>
        /// Plain viewer: Save_PDF_Button.Tag is not set here, so with no tag a save click goes
        /// straight to the save-file dialog.
        /// </summary>
        public Web_Link_Viewer(string Title, string Web_Link, bool Show_Save_Btn)
        {
            InitializeComponent();
            // Fresh object holding the brand colours and logo, used as the DataContext for XAML
            // bindings.
            Client_details clientdetail = new Client_details
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath,
                complementary_color = App.clientdetails.complementary_color,
                foreground_color_1=App.clientdetails.foreground_color_1
            };

            this.DataContext = clientdetail;

            this.Web_Link = !string.IsNullOrWhiteSpace(Web_Link) && !Web_Link.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !Web_Link.StartsWith("https://", StringComparison.OrdinalIgnoreCase) ?
                                                       "https://" + Web_Link : Web_Link;
            // Title here is a named element whose text Window_Loaded compares with "zoom meeting".
            this.Title.Text = Title;
            Name = App.User_Name;
            watermark = Name;
            id = App.User_ID;
            // For appid "822" or when App.disable_pdf_download is "1" the button is always hidden;
            // otherwise the caller's Show_Save_Btn decides.
            if (App.clientdetails.appid == "822" || App.disable_pdf_download == "1")
            {
               
                this.Save_PDF_Button.Visibility = Visibility.Collapsed;

            }else

                this.Save_PDF_Button.Visibility = Show_Save_Btn ? Visibility.Visible : Visibility.Collapsed;
        }
        /// <summary>
        /// Course-content viewer: same setup as the plain constructor, plus a pdf_downloadModals in
        /// the button's Tag; data and course_Details must be non-null or these property reads
        /// throw.
        /// </summary>
        public Web_Link_Viewer(string Title, string Web_Link, bool Show_Save_Btn, Shop_Course_Content data,Course_Details_Data course_Details)
        {
            InitializeComponent();
            Client_details clientdetail = new Client_details
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath,
                complementary_color = App.clientdetails.complementary_color,
                foreground_color_1=App.clientdetails.foreground_color_1
            };

            this.DataContext = clientdetail;

            this.Web_Link = !string.IsNullOrWhiteSpace(Web_Link) && !Web_Link.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !Web_Link.StartsWith("https://", StringComparison.OrdinalIgnoreCase) ?
                                                       "https://" + Web_Link : Web_Link;
            this.Title.Text = Title;
            Name = App.User_Name;
            watermark = Name;
            id = App.User_ID;
            this.data = data;
            Course_Details = course_Details;
            // The tag is what Save_PDF_Button_Click and the download-success handler read to
            // identify this PDF.
            pdf_downloadModals p = new pdf_downloadModals();
            p.pdf_Id = data.id;
            p.Course_Id = Course_Details.course_detail.id;
            p.file_Url = data.file_url;
            p.File_Name = data.title;
            Save_PDF_Button.Tag = p;
            if (App.clientdetails.appid == "822" || App.disable_pdf_download == "1")
            {

                this.Save_PDF_Button.Visibility = Visibility.Collapsed;

            }
            else
                this.Save_PDF_Button.Visibility = Show_Save_Btn ? Visibility.Visible : Visibility.Collapsed;
        }
        /// <summary>
        /// Folder-file viewer: like the course-content constructor, but the PDF identity comes from
        /// a FileResult kept in datafolderpdf.
        /// </summary>
        public Web_Link_Viewer(string Title, string Web_Link, bool Show_Save_Btn, WelneNia.Models.FileResult data, WelneNia.Models.Course_Details_Data course_Details) {
            InitializeComponent();
            Client_details clientdetail = new Client_details
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath,
                complementary_color = App.clientdetails.complementary_color,
                foreground_color_1 = App.clientdetails.foreground_color_1
            };

            this.DataContext = clientdetail;

            this.Web_Link = !string.IsNullOrWhiteSpace(Web_Link) && !Web_Link.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !Web_Link.StartsWith("https://", StringComparison.OrdinalIgnoreCase) ?
                                                       "https://" + Web_Link : Web_Link;
            this.Title.Text = Title;
            Name = App.User_Name;
            watermark = Name;
            id = App.User_ID;
            this.datafolderpdf = data;
            Course_Details = course_Details;
            pdf_downloadModals p = new pdf_downloadModals();
            p.pdf_Id = data.id;
            p.Course_Id = Course_Details.course_detail.id;
            p.file_Url = data.file_url;
            p.File_Name = data.title;
            Save_PDF_Button.Tag = p;
            if (App.clientdetails.appid == "822" || App.disable_pdf_download == "1")
            {

                this.Save_PDF_Button.Visibility = Visibility.Collapsed;

            }
            else
                this.Save_PDF_Button.Visibility = Show_Save_Btn ? Visibility.Visible : Visibility.Collapsed;
        }

        private void Close_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Closes only after a Yes; any exception from Close is ignored.
            if (MessageBox.Show("Do you really want to exit?", "Confirmation", MessageBoxButton.YesNo) == WelneNia.DialogResult.Yes)
            {
                try
                {
                    base.Close();
                }
                catch (Exception) { }
            }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Only an exact, case-sensitive title of "zoom meeting" gets the overlay.
            if (Title.Text == "zoom meeting")
            {
                Load_Online_Watermark();
            }
        }

        private void Load_Online_Watermark()
        {
            // The overlay is owned by and kept above this window and shows the user name; its
            // Watermarkclose event closes this window too.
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
            catch (Exception) { }
        }
        private void Window_Activated(object sender, EventArgs e)
        {
            // Records this window's handle on every activation, before the first-run check.
            Helper.Set_Current_Window_Handle(this);
            if (FstRun)
            {
                FstRun = false;
                // InitAsync returns at its first await, and Wait then keeps this handler blocked
                // until WebReady is set.
                InitAsync();
                Wait();
            }
        }
        /// <summary>
        /// Pumps the message loop until CoreWebView2InitializationCompleted (or a failed setup) sets WebReady, so the
        /// async initialization can still run while the Activated handler stays blocked.
        /// </summary>
        void Wait()
        {
            while (!WebReady)
            {
                System.Windows.Forms.Application.DoEvents();
            }
        }

        private async void InitAsync()
        {
            try
            {
                var tmp = System.IO.Path.GetTempPath();
                // Environment uses the temp folder for user data and passes a disk cache size
                // switch to the browser.
                var option = new CoreWebView2EnvironmentOptions("--disk-cache-size=200");
                var environment = await CoreWebView2Environment.CreateAsync(null, tmp, option);
                HTML_Viewer.Source = null;
                // Completing this raises CoreWebView2InitializationCompleted, which sets WebReady
                // and navigates to Web_Link.
                await HTML_Viewer.EnsureCoreWebView2Async(environment);
                // A failure while hooking events or changing settings is ignored, leaving a
                // working but less locked-down viewer.
                try
                {
                    HTML_Viewer.CoreWebView2.NewWindowRequested += CoreWebView2_NewWindowRequested;
                    HTML_Viewer.CoreWebView2.DownloadStarting += CoreWebView2_DownloadStarting;
                    HTML_Viewer.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                    HTML_Viewer.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                    // Removes save, print, save-as, full-screen and more-settings buttons from the
                    // built-in PDF toolbar.
                    HTML_Viewer.CoreWebView2.Settings.HiddenPdfToolbarItems = CoreWebView2PdfToolbarItems.Save | CoreWebView2PdfToolbarItems.Print | CoreWebView2PdfToolbarItems.SaveAs | CoreWebView2PdfToolbarItems.FullScreen | CoreWebView2PdfToolbarItems.MoreSettings;
                }
                catch
                {

                }
            }
            catch
            {
                // Without this, a failed environment setup would leave Wait looping forever.
                WebReady = true;
            }
        }

        /// <summary>
        /// Shows the browser, keeps the download and its target path, and watches its state so the
        /// finished file can be opened in this viewer.
        /// </summary>
        private void CoreWebView2_DownloadStarting(object sender, CoreWebView2DownloadStartingEventArgs e)
        {
            try
            {
                Loading.Visibility = Visibility.Hidden;
                HTML_Viewer.Visibility = Visibility.Visible;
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
            if (downloadOperation != null)
            {
                if (downloadOperation.State == CoreWebView2DownloadState.Completed)
                {
                    HTML_Viewer.CoreWebView2.Navigate(new Uri(Downloading_Path).AbsoluteUri);
                }
            }
        }
        /// <summary>
        /// Handling the request and navigating this same CoreWebView2 keeps pop-ups in this window.
        /// </summary>
        private void CoreWebView2_NewWindowRequested(object sender, CoreWebView2NewWindowRequestedEventArgs e)
        {
            try
            {
                // Marking the request handled stops WebView2 from opening its own window.
                e.Handled = true;
                HTML_Viewer.CoreWebView2.Navigate(e.Uri.ToString());
            }
            catch { }
        }

        /// <summary>
        /// Each script is a separate unawaited call, so a missing element in one does not stop the
        /// others.
        /// </summary>
        private void HTML_Viewer_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // Blocks the page's right-click menu in addition to the disabled default menus.
            HTML_Viewer.CoreWebView2.ExecuteScriptAsync("window.addEventListener('contextmenu', window => {window.preventDefault();});");
            HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementById(\"header_window\").style.display = \"none\"");
            HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementById(\"footer_window\").style.display = \"none\"");
            HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementById(\"previous_window\").style.display = \"none\"");
            HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementById('toolbar').hidden =true");
            HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementsByClassName('pUmU_FLW')[0].firstElementChild.hidden = true");
            HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementsByClassName('mbTuDeF1')[0].click();");
            HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.querySelector('.pUmU_FLW').lastElementChild.childNodes[0].childNodes[1].click();");
            HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementById('meeting-info-indication').hidden= true");
            // Counts 50 ticks of 100 ms down to 0 and stops on the 51st; the scripts still run on
            // that tick, so the two elements are hidden 51 times over about 5.1 seconds, catching
            // ones the page adds late.
            int time_to_expire = 50;
            DispatcherTimer timer = new DispatcherTimer
                     {
                         Interval = TimeSpan.FromMilliseconds(100)
                      };
                         timer.Tick += (c, l) => {
                       Dispatcher.Invoke(() =>
                       {
                           try
                           {
                               if (time_to_expire > 0)
                                   time_to_expire--;
                               else
                                   timer.Stop();
                               HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementById(\"tars-widget-fab\").style.display = \"none\"");
                               HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementById('meeting-info-indication').hidden= true");

                           }
                           catch (Exception)
                           {

                           }
                       });
                   };
            timer.Start();
            // The browser becomes visible only here, after NavigationStarting hid it.
            Loading.Visibility = Visibility.Hidden;
            HTML_Viewer.Visibility = Visibility.Visible;
        }

        private void HTML_Viewer_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {

            // Set even on failure so Wait can return; navigation happens only on success.
            WebReady = true;
            if (e.IsSuccess)
                HTML_Viewer.CoreWebView2.Navigate(Web_Link);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            try
            {
                // Errors, such as CoreWebView2 being null because initialization never finished,
                // are caught and ignored.
                dispatchertimer.Stop();
                HTML_Viewer.CoreWebView2.Navigate("about:blank");
                HTML_Viewer.Dispose();
            }
            catch { }

        }

        private void HTML_Viewer_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marks every key event that reaches the control's preview handler as handled.
            e.Handled = true;
        }

        private void HTML_Viewer_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            // Browser stays hidden behind the loading indicator until NavigationCompleted shows
            // it.
            Loading.Visibility = Visibility.Visible;
            HTML_Viewer.Visibility = Visibility.Hidden;
            // The tick handler is added each time this runs.
            dispatchertimer.Tick += Dispatchertimer_Tick;
            dispatchertimer.Interval = TimeSpan.FromMilliseconds(1000);
            dispatchertimer.Start();
        }

        /// <summary>
        /// Each tick focuses the name input and hides the meeting info element, the first matching
        /// footer button and the first more-button; only the meeting-info script is awaited.
        /// </summary>
        private async void Dispatchertimer_Tick(object sender, EventArgs e)
        {
            HTML_Viewer.CoreWebView2.ExecuteScriptAsync("document.getElementById('input-for-name').focus();");
            try
            {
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
            // Hover outline: 1-pixel border on enter, removed on leave.
            this.Save_PDF_Button.BorderThickness = new Thickness(1);
        }

        private void Save_PDF_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Save_PDF_Button.BorderThickness = new Thickness(0);
        }

        public void Save_PDF_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With in-app downloads on, a course PDF goes to the app's PDF downloader, which
                // keeps it encrypted for the Downloads view, instead of to a file the user picks.
                pdf_downloadModals pdf = Save_PDF_Button.Tag as pdf_downloadModals;
                // Needs the tag set by the course or folder constructors; with it missing or
                // in-app download off, the save-file dialog is used instead.
                if (App.in_app_pdf_download == "1" && pdf != null)
                {
                    // A non-empty stored record for this user, course and PDF means it is already
                    // saved; a queued or running download is checked next, so neither case queues
                    // it twice.
                    if (App.localDatabase.Get_Pdf_data(App.User_ID, pdf.Course_Id, pdf.pdf_Id) != "")
                    {
                        MessageBox.Show("PDF already downloaded.", "", MessageBoxButton.OK);
                    }
                    else if (App.Offline_File_Downloader_pdf.Contains_Control_Already_pdf(pdf.Course_Id, pdf.pdf_Id))
                    {
                        MessageBox.Show("Already Downloading...", "Information", MessageBoxButton.OK);
                    }
                    else
                    {
                        Directory.CreateDirectory(Offline_Video_File_Path);
                        // For example, course 12 and pdf 34 give "12_34_.welnenia_pdf".
                        string File_Path = Offline_Video_File_Path + pdf.Course_Id + "_" + pdf.pdf_Id + "_" + ".welnenia_pdf";
                        // For example ".../a.pdf#toolbar=0" becomes ".../a.pdf".
                        downloading_link = Web_Link.Replace("#toolbar=0", "");
                        App.Offline_File_Downloader_pdf.Add_File_To_Download(new Models.Offline_Download.Offline_Pdf_Info
                        {
                            User_Id = App.User_ID,
                            File_Url = pdf.file_Url,
                            Course_Id = pdf.Course_Id,
                            Pdf_Id = pdf.pdf_Id,
                            File_Path = File_Path,
                            File_Name = pdf.File_Name,
                            Process = "Processing"
                        }, downloading_link);
                        // Subscribed for each queued download; the handler unsubscribes once it
                        // sees this PDF finish.
                        App.Offline_File_Downloader_pdf.downloadsuccess += Offline_File_Downloader_downloadsuccess;
                        // Dashboard_Window marks the row "Completed" when the file is saved.
                        App.localDatabase.Insert_Offline_Pdf(App.User_ID, pdf.Course_Id, pdf.pdf_Id, File_Path, pdf.File_Name, "Processing");
                        MessageBox.Show("Downloading Started!", "Information", MessageBoxButton.OK);
                    }
                    // In-app mode never reaches the save dialog, whatever the outcome above.
                    return;
                }
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "PDF File|*.pdf;";
                // Suggests the title cleaned by getText as the file name.
                saveFileDialog.FileName = getText(Title.Text);
                if (saveFileDialog.ShowDialog() == true)
                {
                    downloading_link = Web_Link.Replace("#toolbar=0", "");
                    pdf_saving_location = saveFileDialog.FileName;
                    // The work runs in PdfDownloader_DoWork, which reads downloading_link and
                    // pdf_saving_location set just above.
                    LoadingBackgroundWorker loading = new LoadingBackgroundWorker(null);
                    loading.Owner = this;
                    loading.DoWork += PdfDownloader_DoWork;
                    loading.RunWorkerComplete += PdfDownloader_RunWorkerComplete;
                    loading.ShowDialog();
                }
            }
            catch { }
        }

        /// <summary>
        /// Raised for every PDF the downloader finishes; this viewer acts only on its own, which is
        /// now in the Downloads view.
        /// </summary>
        private void Offline_File_Downloader_downloadsuccess(object sender, EventArgs e)
        {
            pdf_downloadModals pdf = Save_PDF_Button.Tag as pdf_downloadModals;
            // Sender must be a Download_Pdf_Page; the Pdf_Info of its PreviousDownloader
            // identifies the finished PDF, matched on course and PDF id.
            Models.Offline_Download.Offline_Pdf_Info info = (sender as Download_Pdf_Page).PreviousDownloader.Pdf_Info;
            if (pdf != null && info.Course_Id == pdf.Course_Id && info.Pdf_Id == pdf.pdf_Id)
            {
                App.Offline_File_Downloader_pdf.downloadsuccess -= Offline_File_Downloader_downloadsuccess;
                Save_PDF_Button.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Replaces every character that is not a letter, digit, underscore, space or hyphen; "Unit
        /// 1: Intro/Notes" becomes "Unit 1_ Intro_Notes".
        /// </summary>
        public static string getText(string text)
        {
            return Regex.Replace(text, @"[^\w \-]", "_");
        }
        private void PdfDownloader_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            // A non-null Error means the work failed, such as a failed download or an unwritable
            // path.
            if (e.Error != null)
                MessageBox.Show("File could not be saved.", "Information", MessageBoxButton.OK);
            else
                MessageBox.Show("File Saved Successfully.","Information",MessageBoxButton.OK);
        }
        /// <summary>
        /// Blocking download with no catch here, so any failure is left to surface as the
        /// completion's Error.
        /// </summary>
        private void PdfDownloader_DoWork(object sender, DoWorkEventArgs e)
        {
            using (var wc = new System.Net.WebClient())
            {
                wc.DownloadFile(downloading_link, pdf_saving_location);
            }
        }
    }
    /// <summary>
    /// Identity and source of one PDF, carried in Save_PDF_Button.Tag from the constructors to the
    /// click and download-success handlers.
    /// </summary>
    public class pdf_downloadModals
    {
        public string file_Url { get; set; }
        public string Course_Id { get; set; }
        public string pdf_Id { get; set; }
        public string File_Name { get; set; }
    }
}
