/*
 * Plays a YouTube video in an embedded WebView2 window, with an optional chat pane, a floating
 * watermark window and a received-throughput readout. The constructor stores its arguments, pulls
 * the video id out of the link, starts WebView2 setup without waiting for it, starts a one-second
 * tick timer and a background sampling loop, and builds the chat pane. Script injected at
 * initialisation, on DOMContentLoaded, after navigation and on every tick keeps hiding player
 * controls and the right-click menu. Chat events pause the video, show a modal viewer and then
 * resume playback. The shared isClosing flag makes teardown run only once and also ends the
 * sampling loop.
 */
using Microsoft.Web.WebView2.Core;
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using WelneNia.Controls;
using WelneNia.Models;
using WelneNia.Partial_View;


namespace WelneNia
{
    /// <summary>
    /// Interaction logic for YoutbeLive.xaml
    /// </summary>
    public partial class YoutbeLive : System.Windows.Window
    {

        /// <summary>
        /// Parent dashboard window; it is stored here but nothing else in this class reads it.
        /// </summary>
        Dashboard_Window owner;
        #region Variable
        /// <summary>
        /// Its interval is set to one second in the constructor and both close paths stop it; no
        /// Tick handler is attached here.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer Watermark_Relocate_Timer = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Drives Timer_Tick once a second so the page-hiding scripts are re-applied after the
        /// player rebuilds its DOM.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Decides in LoadDRMChat whether the chat column is shown at 400 pixels wide or collapsed
        /// to zero.
        /// </summary>
        private bool Is_Live;
        string User_Mobile = "";
        string watermark = "";
        string User_Name = "";
        string User_ID = "";
        string Chat_Node = "";
        string Res_ID = "";
        string Course_Id = "";
        string tile_id = "";
        /// <summary>
        /// Defaults to "0"; the isdrm constructor argument is not copied into it.
        /// </summary>
        string is_drm = "0";
        /// <summary>
        /// Holds only the extracted video id, not the full link, and it is appended to the embed
        /// URL in InitializeWebView.
        /// </summary>
        string Video_Link = "";
        private Bottom Bottom_menu;
        private NetworkInterface networkInterface;
        /// <summary>
        /// Counter values from the previous sample; the monitoring loop subtracts them from the new
        /// totals to get bytes moved since the last pass.
        /// </summary>
        private long bytesSent;
        private long bytesReceived;
        /// <summary>
        /// Id passed to the Feedback window; chosen in the constructor from whichever content
        /// object is non-null.
        /// </summary>
        private string videoId;
        private Window Current_Open_Window;
        /// <summary>
        /// Created only when App.hideWatermark is "0", which is why the close paths check the same
        /// flag before calling mark.Close().
        /// </summary>
        private watermark mark;
        Chat_Control chat_Control;
        /// <summary>
        /// Set by Close_MouseDown and Chat_Control_End_session so teardown runs once; it is read
        /// with Volatile.Read on a pool thread to stop the speed loop.
        /// </summary>
        private bool isClosing;

        #endregion


        #region Load Event

        /// <summary>
        /// Many arguments (isdrm, video_filename, Vod_chat, is_locked) are accepted but not used in
        /// the body; the rest are copied into fields before anything reads them.
        /// </summary>
        public YoutbeLive(string Title, string Video_Link, string Watermark, Dashboard_Window Parent_Window, bool Is_Live_Video, string user_mobile, string user_Name, string user_id, string chat_Node, string res_id, string Course_ID, bool is_locked, string isdrm, string video_filename, string Vod_chat, Shop_Course_Content shop_Course_Content, Bottom Bottom_menu, Live_Video_Data_New live_Video_Data_New,string tile_ID)
        {
            InitializeComponent();
            // Keeps the player above other windows; the viewer windows opened later also set
            // Topmost so they are not hidden behind it.
            Topmost = true;
            // Copies the app's colour and logo settings into a new object that becomes the
            // DataContext for XAML bindings.
            Client_details c1 = new Client_details
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath,
                version = App.clientdetails.version,
                complementary_color = App.clientdetails.complementary_color,
                foreground_color_1 = App.clientdetails.foreground_color_1
            };
            DataContext = c1;
            // The link must contain '=' or the indexer throws; the text between the first and any
            // second '=' is kept, e.g. "watch?v=abc123" gives "abc123".
            this.Video_Link = Video_Link.Split('=')[1]; ;
            // Priority order for videoId: shop course content id, then live video data id, then
            // res_id.
            if (shop_Course_Content != null)
            {
                videoId = shop_Course_Content.id;
            }
            else if (live_Video_Data_New != null)
            {
                videoId = live_Video_Data_New.id;
            }
            else
            {
                videoId = res_id;
            }
            
            this.watermark = Watermark; this.Bottom_menu = Bottom_menu;
            owner = Parent_Window;
            this.Title.Text = Title; tile_id = tile_ID;
            Course_Id = Course_ID; User_Mobile = user_mobile; User_Name = user_Name; User_ID = user_id; Chat_Node = chat_Node; Res_ID = res_id;Is_Live = Is_Live_Video;
            // InitializeWebView is async void, so it returns at its first await and the
            // constructor goes on before the browser is ready.
            InitializeWebView();
            timer.Interval = TimeSpan.FromSeconds(1);
            timer.Tick += Timer_Tick;
            // Ticks that fire before WebView2 is ready hit a null CoreWebView2, and Timer_Tick's
            // catch swallows that.
            timer.Start();
            Watermark_Relocate_Timer.Interval = TimeSpan.FromSeconds(1);
            webView.ContextMenuOpening += WebView_ContextMenuOpening1;
            // Must be set before StartMonitoringInternetSpeed, which returns early with a message
            // box if it is null.
            networkInterface = GetActiveNetworkInterface();
            StartMonitoringInternetSpeed();
            // Exceptions from LoadDRMChat are swallowed, for example int.Parse failing on a
            // non-numeric Res_ID; the window then opens without a working chat.
            try
            {
                LoadDRMChat();
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Samples the interface's IPv4 counters about once a second on a pool thread and pushes a
        /// label and colour to the UI until isClosing is set.
        /// </summary>
        private async void StartMonitoringInternetSpeed()
        {
            if (networkInterface == null)
            {
                MessageBox.Show("No active network interface found.", "", MessageBoxButton.OK);
                return;
            }
            await Task.Run(async () =>
            {
                // Volatile.Read makes sure this pool thread sees the true value written on the UI
                // thread when a close path runs.
                while (!Volatile.Read(ref isClosing))
                {
                    var stats = networkInterface.GetIPv4Statistics();
                    long newBytesSent = stats.BytesSent;
                    long newBytesReceived = stats.BytesReceived;
                    // The difference between the new total and the last sample gives the bytes
                    // moved over roughly the one-second sleep.
                    long bytesSentPerSecond = newBytesSent - bytesSent;
                    long bytesReceivedPerSecond = newBytesReceived - bytesReceived;
                    bytesSent = newBytesSent;
                    bytesReceived = newBytesReceived;
                    // Bytes become bits by multiplying by 8, then integer division by 1024 or
                    // 1024*1024; e.g. 100,000 bytes gives 800,000 bits, which is 781 Kbps and 0
                    // Mbps.
                    long speedSentKbps = (bytesSentPerSecond * 8) / 1024;
                    long speedSentMbps = (bytesSentPerSecond * 8) / (1024 * 1024);
                    long speedReceivedKbps = (bytesReceivedPerSecond * 8) / 1024;
                    long speedReceivedMbps = (bytesReceivedPerSecond * 8) / (1024 * 1024);
                    // Between 1 and 1024 Kbps the label shows Kbps on yellow; the values are whole
                    // numbers, so F2 prints ".00".
                    if (speedReceivedKbps > 0 && speedReceivedKbps <= 1024)
                    {
                        // UI elements belong to the dispatcher thread, so updates are marshalled
                        // there; Invoke blocks the loop until the update is done.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            ReceivedSpeedTextBlock.Text = $"{speedReceivedKbps:F2} Kbps";
                            Internet_Speed_Logo.Background = new SolidColorBrush(Color.FromRgb(255, 255, 0));
                        });
                    }
                    else if (speedReceivedKbps > 1024)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            ReceivedSpeedTextBlock.Text = $"{speedReceivedMbps:F2} Mbps";
                            Internet_Speed_Logo.Background = new SolidColorBrush(Color.FromRgb(0, 255, 0));
                        });
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            ReceivedSpeedTextBlock.Text = $"{(bytesReceivedPerSecond * 8):F2} bytes";
                            Internet_Speed_Logo.Background = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                        });
                    }
                    // Blocks the pool thread for one second, which sets the sampling interval that
                    // the per-second figures rely on.
                    Thread.Sleep(1000);
                }
            });
        }
        /// <summary>
        /// Returns the first interface that is up and not loopback, in the order the OS enumerates
        /// them, or null if there is none.
        /// </summary>
        private NetworkInterface GetActiveNetworkInterface()
        {
            foreach (var networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (networkInterface.OperationalStatus == OperationalStatus.Up &&
                    networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    return networkInterface;
                }
            }
            return null;
        }
        /// <summary>
        /// Opens the watermark as a separate topmost window owned by this one, sized to
        /// Watermark_holder's width, and closing it closes the player as well.
        /// </summary>
        private void Load_Online_Watermark()
        {
            mark = new watermark(this);
            mark.Owner = this;
            mark.Topmost = true;
            mark.watermarkname.Text = watermark;
            mark.watermarkname.Width = Watermark_holder.Width;
            mark.Watermarkclose += Mark_Watermarkclose;
            mark.Show();
            var watermarkheight = Watermark_holder.Height;
            var watermarkwidth = Watermark_holder.Width;
            Point p = new Point(307, 207);
        }
        /// <summary>
        /// Reuses Close_MouseDown with null arguments; that method does not read its parameters.
        /// </summary>
        private void Mark_Watermarkclose(object sender, EventArgs e)
        {
            Close_MouseDown(null, null);
        }

        public event EventHandler On_savepdf_toDashBoard;
        public event EventHandler On_saveLink_toDashBoard;
        /// <summary>
        /// For a live video it builds the chat control with the stored user and chat fields and
        /// wires its events; otherwise it collapses the chat column and its full-screen toggle.
        /// </summary>
        void LoadDRMChat()
        {
            if(Is_Live)
            {
               
                Grid_Column_Chat_Area.Width = new GridLength(400);
                Chat_Main_Areas.Visibility = Visibility.Visible;
                full.Visibility = Visibility.Visible;
                Drawers.Text = "Vod Chat";
                Drawers.Text = "Chat";
                // int.Parse throws on an empty or non-numeric Res_ID; the constructor's try block
                // catches it.
                chat_Control = new Controls.Chat_Control(User_Name, User_Mobile, User_ID, Chat_Node, int.Parse(Res_ID), Course_Id, false, true, null, Bottom_menu);
                Chat_Area.Child = chat_Control;
                chat_Control.Resource_Clicked += Chat_Control_Resource_Clicked;
                chat_Control.On_openWebViewLink += Chat_Control_Open_Url_Link;
                chat_Control.On_savepdf += Chat_Control_Open_PDF;
                chat_Control.End_session += Chat_Control_End_session;
            }
            else
            {
                Grid_Column_Chat_Area.Width = new GridLength(0);
                Chat_Main_Areas.Visibility = Visibility.Collapsed;
                full.Visibility=Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Same teardown as Close_MouseDown, then it raises End_session_ClickOnLiveClassTab and may
        /// show a feedback dialog for videoId.
        /// </summary>
        private void Chat_Control_End_session(object sender, EventArgs e)
        {
            try
            {
                if (isClosing)
                {
                    return;
                }

                // Set before base.Close() so that Window_Closed, which calls Close_MouseDown,
                // returns early instead of repeating the teardown.
                isClosing = true;

                if (App.hideWatermark == "0")
                {
                    mark.Close();
                }
                timer.Stop();
                Watermark_Relocate_Timer.Stop();
                webView.CoreWebView2.Stop();
                // Blanking the page stops the video's audio and network use before the window goes
                // away.
                webView.CoreWebView2.Navigate("about:blank");
                base.Close();
                try
                {
                    End_session_ClickOnLiveClassTab?.Invoke(this, null);
                    // The feedback dialog is shown only when App.live_Class_Feedback is "1", after
                    // this window has already been closed.
                    if (App.live_Class_Feedback == "1")
                    {
                        var feedback = new Feedback(videoId);
                        feedback.Topmost = true;
                        feedback.ShowDialog();
                    }
                }
                catch
                {
                }
            }
            catch
            {
            }

        }
        public event EventHandler End_session_ClickOnLiveClassTab;

        /// <summary>
        /// Close handler that is also called from Window_Closed and the watermark's close event;
        /// the isClosing guard makes repeat calls return at once.
        /// </summary>
        private void Close_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (isClosing)
                {
                    return;
                }

                isClosing = true;

                if (App.hideWatermark == "0")
                {
                    mark.Close();
                }
                timer.Stop();
                Watermark_Relocate_Timer.Stop();
                webView.CoreWebView2.Stop();
                webView.CoreWebView2.Navigate("about:blank");
                base.Close();
            }
            catch
            {
                // If teardown throws, for example because CoreWebView2 is still null, the flag is
                // still set so the speed loop ends, and the close is retried on the dispatcher.
                isClosing = true;

                try
                {
                    Application.Current.Dispatcher.Invoke(() =>{ base.Close(); });
                }
                catch { }
            }
        }

        /// <summary>
        /// Pauses the first element with the player's video classes, shows the chat's selected PDF
        /// in a modal viewer, then resumes playback and takes focus back.
        /// </summary>
        private void Chat_Control_Resource_Clicked(object sender, EventArgs e)
        {
            try
            {
                // ExecuteScriptAsync is not awaited, so this catch only covers synchronous
                // failures such as a null CoreWebView2, not script errors.
                webView.CoreWebView2.ExecuteScriptAsync("document.getElementsByClassName('video-stream html5-main-video')[0].pause()");
            }
            catch (Exception ex)
            {  }
            
            // With client app id "655" the title and URL go to NewPdf_Viwer unchanged and no Owner
            // is set; other clients get Web_Link_Viewer with "#toolbar=0" appended.
            if (App.clientdetails.appid == "655")
            {

                NewPdf_Viwer web_Link_Viewer = new NewPdf_Viwer(chat_Control.Current_Selected_PDF.pdf_title, chat_Control.Current_Selected_PDF.pdf_url);
                web_Link_Viewer.Topmost = true;
                web_Link_Viewer.ShowDialog();
            }
            else
            {
                // Downloading is allowed only when the selected PDF's is_downloadable equals the
                // string "1".
                Web_Link_Viewer web_Link_Viewer = new Web_Link_Viewer(chat_Control.Current_Selected_PDF.pdf_title, chat_Control.Current_Selected_PDF.pdf_url + "#toolbar=0", chat_Control.Current_Selected_PDF.is_downloadable=="1");
                web_Link_Viewer.Topmost = true;
                web_Link_Viewer.Owner = this;
                // ShowDialog blocks here until the viewer closes, so the play script below runs
                // only after that.
                web_Link_Viewer.ShowDialog();
            }
            try
            {
                webView.CoreWebView2.ExecuteScriptAsync("document.getElementsByClassName('video-stream html5-main-video')[0].play()");
            }
            catch (Exception ex)
            {  }

            Focus();
        }
        /// <summary>
        /// Uses the link name and URL held in App-level fields instead of the event arguments, and
        /// always opens the viewer with downloading off.
        /// </summary>
        private void Chat_Control_Open_Url_Link(object sender, EventArgs e)
        {
            try
            {
                webView.CoreWebView2.ExecuteScriptAsync("document.getElementsByClassName('video-stream html5-main-video')[0].pause()");
            }
            catch { }
            Web_Link_Viewer web_Link_Viewer = new Web_Link_Viewer(App.link_Name, App.chat_message_Link_URL + "#toolbar=0", false);
            web_Link_Viewer.Topmost = true;
            web_Link_Viewer.Owner = this;
            web_Link_Viewer.ShowDialog();
            try
            {
                webView.CoreWebView2.ExecuteScriptAsync("document.getElementsByClassName('video-stream html5-main-video')[0].play()");
            }
            catch (Exception ex)
            { 
            }
            Focus();
        }
        /// <summary>
        /// Same pause, modal view and resume pattern as the link handler, but it reads the
        /// App-level PDF name and URL.
        /// </summary>
        private void Chat_Control_Open_PDF(object sender, EventArgs e)
        {
            try
            {
                webView.CoreWebView2.ExecuteScriptAsync("document.getElementsByClassName('video-stream html5-main-video')[0].pause()");
            }
            catch { }
            Web_Link_Viewer web_Link_Viewer = new Web_Link_Viewer(App.pdf_Name, App.chat_message_PDF_URL + "#toolbar=0", false);
            web_Link_Viewer.Topmost = true;
            web_Link_Viewer.Owner = this;
            web_Link_Viewer.ShowDialog();
            try
            {
                webView.CoreWebView2.ExecuteScriptAsync("document.getElementsByClassName('video-stream html5-main-video')[0].play()");
            }
            catch (Exception ex)
            {  
            }
            Focus();
        }

        #endregion

        /// <summary>
        /// Runs every second and re-applies the hiding scripts, because the player can recreate or
        /// re-show these elements after the first load.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Both forms of hiding are applied to the context-menu popup: an inline display
                // style and the hidden attribute.
                webView.CoreWebView2.ExecuteScriptAsync("document.querySelector('.ytp-popup.ytp-contextmenu').style.display = 'none';");
                webView.CoreWebView2.ExecuteScriptAsync("document.getElementsByClassName('ytp-popup ytp-contextmenu')[0].hidden=true;");
                webView.CoreWebView2.ExecuteScriptAsync(@"
            var elementToHide = document.querySelector('.annotation.annotation-type-custom.iv-branding');
            if (elementToHide) {
                elementToHide.style.display = 'none';
            }");
                // Sets ariaChecked to false on the first nested child of the settings menu on each
                // tick.
                webView.CoreWebView2.ExecuteScriptAsync("document.querySelector('div.ytp-popup.ytp-settings-menu').firstChild.firstChild.firstChild.ariaChecked=false;");
                // Execute JavaScript to hide elements matching the "ytp-popup ytp-contextmenu" class
                webView.CoreWebView2.ExecuteScriptAsync(@"
    var css = document.createElement('style');
    css.type = 'text/css';
    var styles = '.ytp-popup.ytp-contextmenu { display: none !important; }';
    if (css.styleSheet) {
        css.styleSheet.cssText = styles;
    } else {
        css.appendChild(document.createTextNode(styles));
    }
    document.getElementsByTagName('head')[0].appendChild(css);
");
            }
            catch
            {

            }

        }
        /// <summary>
        /// Marks the WPF context-menu event handled so no menu opens over the browser control.
        /// </summary>
        private void WebView_ContextMenuOpening1(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            // Set e.Handled to true to prevent the context menu from appearing
            e.Handled = true;
        }
        /// <summary>
        /// Creates a WebView2 environment with the temp folder as its user data folder, waits for
        /// the core to be ready, locks down browser keys and menus, then loads the embed URL.
        /// </summary>
        private async void InitializeWebView()
        {
            string tempPath = System.IO.Path.GetTempPath();

            // Use the temp folder as the WebView2 user data folder
            var options = new CoreWebView2EnvironmentOptions("--disk-cache-size=200");
            // Passing null as the first argument uses the installed WebView2 runtime; the extra
            // browser argument sets the disk cache size.
            var environment = await CoreWebView2Environment.CreateAsync(null, tempPath, options);

            webView.Source = null;

            // Set the WebView2 environment
            webView.CoreWebView2InitializationCompleted += webView_CoreWebView2InitializationCompleted;
            // After this await CoreWebView2 is non-null; until then Timer_Tick and the close paths
            // can find it null.
            await webView.EnsureCoreWebView2Async(environment);
            await webView.CoreWebView2.ExecuteScriptAsync("window.addEventListener('contextmenu', window => {window.preventDefault();});");
            // Turns off browser shortcuts and the default right-click menu at the settings level,
            // alongside the script listeners.
            webView.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
            webView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            // Navigate to the YouTube video URL
            webView.CoreWebView2.Navigate("https://www.youtube.com/embed/" + Video_Link);
            await webView.CoreWebView2.ExecuteScriptAsync(@"
    var css = document.createElement('style');
    css.type = 'text/css';
    var styles = '.ytp-popup.ytp-contextmenu { display: none !important; }';
    if (css.styleSheet) {
        css.styleSheet.cssText = styles;
    } else {
        css.appendChild(document.createTextNode(styles));
    }
    document.getElementsByTagName('head')[0].appendChild(css);
");
        }
        /// <summary>
        /// After a successful navigation it starts playback, hides branding, title, top buttons,
        /// full-screen and subtitles buttons, and makes the video restart when it ends.
        /// </summary>
        private void WebView_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            try
            {
                // Failed navigations are ignored, so no hiding or auto-play is attempted on an
                // error page.
                if (e.IsSuccess)
                {
                    webView.CoreWebView2.ExecuteScriptAsync("document.querySelector('.ytp-popup.ytp-contextmenu').style.display = 'none';");
                    // Auto-play the video
                    webView.CoreWebView2.ExecuteScriptAsync("document.getElementsByClassName('ytp-large-play-button ytp-button ytp-large-play-button-red-bg')[0].click()");
                    webView.CoreWebView2.ExecuteScriptAsync("document.getElementsByClassName('branding-img-container ytp-button')[0].hidden=true;");
                    webView.CoreWebView2.ExecuteScriptAsync("document.getElementsByClassName('ytp-pause-overlay')[0].hidden=true;");
                    webView.CoreWebView2.ExecuteScriptAsync("document.getElementsByClassName('ytp-more-videos-view ytp-scroll-min')[0].hidden = true;");
                    webView.CoreWebView2.ExecuteScriptAsync("document.getElementsByClassName('ytp-chrome-top-buttons')[0].hidden=true;");
                    webView.CoreWebView2.ExecuteScriptAsync(@"
            var elementToHide = document.querySelector('.ytp-title-channel');
            if (elementToHide) {
                elementToHide.style.display = 'none';
            }");
                    webView.CoreWebView2.ExecuteScriptAsync("document.getElementsByClassName('ytp-title-text')[0].hidden=true;");

                    webView.CoreWebView2.ExecuteScriptAsync(@"
            var elementToHide = document.querySelector('a.ytp-youtube-button.ytp-button.yt-uix-sessionlink');
            if (elementToHide) {
                elementToHide.style.display = 'none';
            }");
                    webView.CoreWebView2.ExecuteScriptAsync(@"
            var elementToHide = document.querySelector('button.branding-img-container.ytp-button');
            if (elementToHide) {
                elementToHide.style.display = 'none';
            }");

                    // Hide related videos when the video ends
                    webView.CoreWebView2.ExecuteScriptAsync(@"
            // Add custom CSS to hide related videos
            var style = document.createElement('style');
            style.type = 'text/css';
            style.innerHTML = '.ytd-watch-next-secondary-results-renderer { display: none !important; }';
            document.head.appendChild(style);

            // Find the video element
            var video = document.querySelector('video');

            // Add an event listener to replay the video when it ends
            if (video) {
                video.addEventListener('ended', function() {
                    video.currentTime = 0; // Rewind to the beginning
                    video.play(); // Replay the video
                });
            }
        ");

                    string script = @"
    var fullscreenButton = document.querySelector('.ytp-fullscreen-button');
    if (fullscreenButton) {
        fullscreenButton.style.display = 'none';
    }
";

                    // Execute the script
                    webView.CoreWebView2.ExecuteScriptAsync(script);

                    string script1 = @"
    var subtitlesButton = document.querySelector('.ytp-subtitles-button');
    if (subtitlesButton) {
        subtitlesButton.style.display = 'none';
    }
";

                    // Execute the script
                    webView.CoreWebView2.ExecuteScriptAsync(script1);
                    // Execute JavaScript to hide elements matching the "ytp-popup ytp-contextmenu" class
                    webView.CoreWebView2.ExecuteScriptAsync(@"
    var css = document.createElement('style');
    css.type = 'text/css';
    var styles = '.ytp-popup.ytp-contextmenu { display: none !important; }';
    if (css.styleSheet) {
        css.styleSheet.cssText = styles;
    } else {
        css.appendChild(document.createTextNode(styles));
    }
    document.getElementsByTagName('head')[0].appendChild(css);
");
                }
            }
            catch (Exception ex)
            {  }
        }
        /// <summary>
        /// Hides the first element with the context-menu popup classes once CoreWebView2 is ready.
        /// </summary>
        private async void HideVideoSuggestions()
        {
            await webView.CoreWebView2.ExecuteScriptAsync("document.getElementsByClassName('ytp-popup ytp-contextmenu')[0].hidden=true;");
        }
        /// <summary>
        /// Handling the tunnelling event stops right-clicks before they reach the browser control.
        /// </summary>
        private void WebView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true; // Prevents the right-click event from being processed
        }

        /// <summary>
        /// When core setup succeeds it hooks DOMContentLoaded and injects the context-menu blocker
        /// and the hiding style into the current document.
        /// </summary>
        private void webView_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            if (e.IsSuccess)
            {
                // Attach the event handler for DOMContentLoaded event
                webView.CoreWebView2.DOMContentLoaded += WebView_DOMContentLoaded;


                // Execute JavaScript code to disable the right-click context menu

                    webView.CoreWebView2.ExecuteScriptAsync(@"
                document.addEventListener('contextmenu', function(e) {
                    e.preventDefault();
                });");

                webView.CoreWebView2.ExecuteScriptAsync(@"
    var css = document.createElement('style');
    css.type = 'text/css';
    var styles = '.ytp-popup.ytp-contextmenu { display: none !important; }';
    if (css.styleSheet) {
        css.styleSheet.cssText = styles;
    } else {
        css.appendChild(document.createTextNode(styles));
    }
    document.getElementsByTagName('head')[0].appendChild(css);
");
            }
        }

        /// <summary>
        /// Event listeners live in a single document, so each newly loaded document gets the
        /// contextmenu blocker again.
        /// </summary>
        private void WebView_DOMContentLoaded(object sender, CoreWebView2DOMContentLoadedEventArgs e)
        {
            // Execute JavaScript to disable the right-click context menu after the DOM content has been loaded
            webView.CoreWebView2.ExecuteScriptAsync(@"
                document.addEventListener('contextmenu', function(e) {
                    e.preventDefault(); // Prevent the default right-click context menu
                });
            ");
        }
        /// <summary>
        /// Toggles the chat column between 0 and 400 pixels using the laid-out ActualWidth, so a
        /// column already collapsed by LoadDRMChat opens at 400.
        /// </summary>
        private void Chat_Open_Closes_MouseDown(object sender, MouseButtonEventArgs e)
        {
            
                if (Grid_Column_Chat_Area.ActualWidth == 0)
                {
                    Grid_Column_Chat_Area.Width = new GridLength(400);
                }
                else
                {
                    Grid_Column_Chat_Area.Width = new GridLength(0);
                }
            Focus();
        }
        private void webView_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void webView_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void webView_NavigationCompleted_1(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {

        }

        private void webView_KeyDown(object sender, KeyEventArgs e)
        {
          
        }

        /// <summary>
        /// Runs the shared teardown when the window is closed by any route; after an earlier close
        /// path, isClosing makes it return at once.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            Close_MouseDown(null, null);
        }

        /// <summary>
        /// Lets the chat control release its own resources before the window closes; any error is
        /// swallowed so closing still goes on.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                chat_Control?.Dispose_Objects();
            }
            catch { }
        }

        /// <summary>
        /// The watermark is created only when App.hideWatermark is "0", matching the checks before
        /// mark.Close() in both close paths.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (App.hideWatermark == "0")
            {
                Load_Online_Watermark();
            }
        }

        /// <summary>
        /// Registers this window with Helper each time it becomes active.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            Helper.Set_Current_Window_Handle(this);
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Every wheel event with a non-zero delta is marked handled, so scrolling up or down over
        /// the player goes no further in WPF routing.
        /// </summary>
        private void webView_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Check if the scroll direction is up
            if (e.Delta > 0)
            {
                e.Handled = true;
            }
            // Check if the scroll direction is down
            else if (e.Delta < 0)
            {
                e.Handled = true;
            }
        }

        private void webView_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {

        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void Watermark_holder_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void webView_MouseDown_1(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Swaps the two full-screen icons and toggles the chat column the same way
        /// Chat_Open_Closes_MouseDown does; errors are swallowed.
        /// </summary>
        private void _FullScreen_Ins_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                _FullScreen_Ins.Visibility = Visibility.Collapsed;
                _FullScreen_Outs.Visibility = Visibility.Visible;
                if (Grid_Column_Chat_Area.ActualWidth == 0)
                {
                    Grid_Column_Chat_Area.Width = new GridLength(400);
                }
                else
                {
                    Grid_Column_Chat_Area.Width = new GridLength(0);
                }
                Focus();
            }
            catch { }
        }

        /// <summary>
        /// Reverse icon swap with the same width toggle, so the column state follows the actual
        /// width rather than which icon was clicked.
        /// </summary>
        private void _FullScreen_Outs_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                _FullScreen_Ins.Visibility = Visibility.Visible;
                _FullScreen_Outs.Visibility = Visibility.Collapsed;
                if (Grid_Column_Chat_Area.ActualWidth == 0)
                {
                    Grid_Column_Chat_Area.Width = new GridLength(400);
                }
                else
                {
                    Grid_Column_Chat_Area.Width = new GridLength(0);
                }
                Focus();
            }
            catch { }
            Focus();
        }

        private void webView_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            
        }

        private void Watermark_holder_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
           
        }

        private void webView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
          
        }
    }
}
