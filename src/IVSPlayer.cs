/*
 * Hosts a live or recorded stream inside a WebView2 page that runs the IVS web player, alongside a
 * chat panel, an optional floating watermark window and a download-speed badge. Either constructor
 * copies the session details into fields and builds the stream URL with a start query. It then
 * starts WebView2 setup, a one-second page-script timer and a background speed loop, and finally
 * builds the chat control. Chat events that open documents or links send a pause script to the
 * page, show a modal viewer and then send a play script. Each close path checks and sets the
 * isClosing flag, which also ends the speed loop, so teardown runs once.
 */
using Microsoft.Web.WebView2.Core;
using System;
using System.ComponentModel;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using WelneNia.Models;
using WelneNia.Partial_View;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for IVSPlayer.xaml
    /// </summary>
    /// 
    public partial class IVSPlayer : Window
    {
        private Dashboard_Window owner;
        private string? User_Mobile = "";
        private string watermark = "";
        private string User_Name = "";
        private string User_ID = "";
        private string Chat_Node = "";
        private string Res_ID = "";
        Models.Bottom Bottom_menu;
        private string Course_Id = "";
        private string tile_id = "";
        private string is_drm = "0";
        private string Video_Link = "";
        private DispatcherTimer Watermark_Relocate_Timer = new DispatcherTimer();
        /// <summary>
        /// Fires every second once a constructor starts it; each tick reruns the page clean-up
        /// scripts in Timer_Tick, and the close paths stop it.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer();
        /// <summary>
        /// Chosen once at construction by GetActiveNetworkInterface; when it is null,
        /// StartMonitoringInternetSpeed shows a message and never starts its loop.
        /// </summary>
        NetworkInterface networkInterface;
        /// <summary>
        /// Totals from the previous sample, written only by the background loop. bytesReceived
        /// starts at zero, so the first one-second delta is the whole cumulative count the
        /// interface reports.
        /// </summary>
        private long bytesSent;
        private long bytesReceived;
        /// <summary>
        /// Used when the content comes from a shop course item or a live-class record. The id later
        /// sent to the feedback dialog comes from whichever of the two is set, in that order, else
        /// from res_id.
        /// </summary>
        public IVSPlayer(string Title, string Video_Link, string Watermark, Dashboard_Window Parent_Window, Boolean Is_Live_Video, String user_mobile, String user_Name, String user_id, String chat_Node, String res_id, string Course_ID, bool is_locked, String isdrm, String video_filename, String Vod_chat, Shop_Course_Content shop_Course_Content, Models.Bottom Bottom_menu, Live_Video_Data_New live_Video_Data_New,string tile_ID)
        {
            InitializeComponent();
            this.Topmost = true;
            // The window's bindings resolve against this DataContext, a copy of the client
            // branding values taken at construction.
            Models.Client_details data = new Models.Client_details { secondarycolor = App.clientdetails.secondarycolor, primarycolor = App.clientdetails.primarycolor, logopath = App.clientdetails.logopath, version = App.clientdetails.version, complementary_color = App.clientdetails.complementary_color, foreground_color_1 = App.clientdetails.foreground_color_1 };
            DataContext = data;
            if (shop_Course_Content != null)
            {
                videoId = shop_Course_Content.id;

            }
            else if (live_Video_Data_New != null)
            {
                videoId=live_Video_Data_New.id;
            }
            else
            {
                videoId=res_id;
            }

                // When there is no live record, the start parameter and the Go Live row come from
                // shop_Course_Content, so that argument must be set whenever live_Video_Data_New
                // is null.
                if (live_Video_Data_New == null)
            {
                // Example: link L and start_date S give "L?start=S", the exact string later handed
                // to the player's load call.
                this.Video_Link = Video_Link + "?start=" + shop_Course_Content.start_date ;
                // Type "8" shows the Go Live button and gives its row 40 pixels; any other type
                // collapses the button and sets the row to zero height so no empty band remains.
                if (shop_Course_Content.video_type == "8")
                {
                    Go_Live_Btns.Visibility = Visibility.Visible;
                    buttontile.Height = new GridLength(40);
                }
                else
                {
                    Go_Live_Btns.Visibility = Visibility.Collapsed;
                    buttontile.Height = new GridLength(0);
                }
            }
            else
            {
                // Same rule as the branch above, with the start date and video type taken from the
                // live record.
                this.Video_Link = Video_Link + "?start=" + live_Video_Data_New.start_date;
                if (live_Video_Data_New.video_type == "8")
                {
                    Go_Live_Btns.Visibility = Visibility.Visible;
                    buttontile.Height = new GridLength(40);
                }
                else
                {
                    Go_Live_Btns.Visibility = Visibility.Collapsed;
                    buttontile.Height = new GridLength(0);
                }
            }
                // Kept so Window_Loaded can copy it into the watermark window's text.
                this.watermark = Watermark;
            this.Bottom_menu = Bottom_menu;
            this.owner = Parent_Window;
            this.Title.Text = Title;
            this.tile_id= tile_ID;
            this.Course_Id = Course_ID;
            this.User_Mobile = user_mobile;
            this.User_Name = user_Name;
            this.User_ID = user_id;
            this.Chat_Node = chat_Node;
            this.Res_ID = res_id;
            
            // InitializeWebView is async void and returns at its first await, so the timer below
            // can tick before CoreWebView2 exists; Timer_Tick's catch absorbs those early ticks.
            InitializeWebView();
            timer.Interval = TimeSpan.FromSeconds(1);
            timer.Tick += Timer_Tick;
            timer.Start();
            Watermark_Relocate_Timer.Interval = TimeSpan.FromSeconds(1);

            // Stops the WPF context menu on the control itself; the page's own right-click menu is
            // blocked separately by scripts and WebView2 settings.
            webView.ContextMenuOpening += WebView_ContextMenuOpening1; ;
            // Must be set before StartMonitoringInternetSpeed runs, because that method reads this
            // field once and returns on null.
            networkInterface = GetActiveNetworkInterface();
            StartMonitoringInternetSpeed();

            // int.Parse inside LoadDRMChat throws for a non-numeric res_id; the empty catch then
            // leaves the player open with no chat control in the panel.
            try
            {
                LoadDRMChat();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Overload for a file-result item. With no live record to choose from, the start parameter
        /// and the Go Live row always come from this item.
        /// </summary>
        public IVSPlayer(string Title, string Video_Link, string Watermark, Dashboard_Window Parent_Window, Boolean Is_Live_Video, String user_mobile, String user_Name, String user_id, String chat_Node, String res_id, string Course_ID,  bool is_locked, String isdrm, String video_filename, String Vod_chat, FileResult shop_Course_Content, Models.Bottom Bottom_menu,string tile_ID)
        {
            InitializeComponent();
            this.Topmost = true;
            Models.Client_details data = new Models.Client_details { secondarycolor = App.clientdetails.secondarycolor, primarycolor = App.clientdetails.primarycolor, logopath = App.clientdetails.logopath, version = App.clientdetails.version , complementary_color = App.clientdetails.complementary_color, foreground_color_1 = App.clientdetails.foreground_color_1 }; DataContext = data;

             // Same URL rule as the other constructor: the link, then "?start=", then the item's
             // start_date.
             this.Video_Link = Video_Link + "?start=" + shop_Course_Content.start_date;
                if (shop_Course_Content.video_type == "8")
                {
                    Go_Live_Btns.Visibility = Visibility.Visible;
                    buttontile.Height = new GridLength(40);
                }
                else
                {
                    Go_Live_Btns.Visibility = Visibility.Collapsed;
                    buttontile.Height = new GridLength(0);
                }
            this.watermark = Watermark;
            this.Bottom_menu = Bottom_menu;
            this.owner = Parent_Window;
            this.Title.Text = Title;
            this.tile_id= tile_ID;
            this.Course_Id = Course_ID;
            this.User_Mobile = user_mobile;
            this.User_Name = user_Name;
            this.User_ID = user_id;
            this.Chat_Node = chat_Node;
            this.Res_ID = res_id;
            
            // Same start-up order as the other constructor: WebView2 setup, page-script timer,
            // context-menu block, network interface, speed loop, then chat.
            InitializeWebView();
            timer.Interval = TimeSpan.FromSeconds(1);
            timer.Tick += Timer_Tick;
            timer.Start();
            Watermark_Relocate_Timer.Interval = TimeSpan.FromSeconds(1);
            webView.ContextMenuOpening += WebView_ContextMenuOpening1; ;
            networkInterface = GetActiveNetworkInterface();
            StartMonitoringInternetSpeed();

            try
            {
                LoadDRMChat();
            }
            catch (Exception)
            {


            }
        }

        /// <summary>
        /// Builds the chat control for this resource and wires the four events through which the
        /// chat asks the player to show a resource, a link or a PDF, or to end the session. Res_ID
        /// must parse as an int.
        /// </summary>
        private void LoadDRMChat()
        {
            // The second assignment wins, so the drawer label ends up as "Chat".
            Drawers.Text = "Vod Chat";
            Drawers.Text = "Chat";

            chat_Control = new Controls.Chat_Control(User_Name, User_Mobile, User_ID, Chat_Node, int.Parse(Res_ID), Course_Id, false, true, null, Bottom_menu);
            Chat_Area.Child = chat_Control;
            chat_Control.Resource_Clicked += Chat_Control_Resource_Clicked;
            chat_Control.On_openWebViewLink += Chat_Control_Open_Url_Link;
            chat_Control.On_savepdf += Chat_Control_Open_PDF;
            chat_Control.End_session += Chat_Control_End_session;
        }

        /// <summary>
        /// The chat control may raise this from any thread, so all teardown runs on the
        /// dispatcher, queued and not waited for, so the chat's MQTT thread is free again before
        /// the close disconnects it. The shared isClosing flag makes the teardown run once, whether
        /// it starts here, from the close button, from the watermark or from Window_Closed.
        /// </summary>
        private void Chat_Control_End_session(object? sender, EventArgs e)
        {
            try
            {
                Dispatcher.InvokeAsync(() =>
                {
                    if (!isClosing)
                    {
                        isClosing = true;

                        // mark exists only when hideWatermark is "0", because Window_Loaded
                        // creates it under the same test.
                        if (App.hideWatermark == "0")
                        {
                            mark.Close();
                        }
                        timer.Stop();
                        if (Watermark_Relocate_Timer != null)
                        {
                            Watermark_Relocate_Timer.Stop();
                        }
                        // Null-conditional calls here, so a session end that arrives before
                        // WebView2 setup finishes does not throw.
                        webView?.CoreWebView2?.Stop();
                        // Loading a blank page unloads the player page and its stream before the
                        // window goes away.
                        webView?.CoreWebView2?.Navigate("about:blank");

                        // base.Close raises Closing and Closed. Window_Closed then calls
                        // Close_MouseDown, which does nothing because isClosing is already set.
                        base.Close();
                        
                        
                        try
                        {
                            // Listeners are told the session ended only after the window has
                            // closed; it is raised with null event args.
                            End_session_ClickOnLiveClassTab?.Invoke(this, null);
                            if (App.live_Class_Feedback == "1")
                            {

                                // Shown only when the app setting live_Class_Feedback is "1". The
                                // dialog is modal, so this queued callback waits on it, and any
                                // exception from it is swallowed.
                                Feedback feedback = new Feedback(videoId);
                                feedback.Topmost = true;
                                feedback.ShowDialog();
                            }

                        }
                        catch
                        {

                        }

                    }
                });
            }
            catch
            {

            }

         
        }
        public event EventHandler End_session_ClickOnLiveClassTab;
        /// <summary>
        /// Closes the player. It is called from the close button and also from Window_Closed and
        /// the watermark's close event, both of which pass null arguments.
        /// </summary>
        private void Close_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {

                // The first caller to reach this check does the teardown; later calls from
                // Window_Closed or the watermark fall through.
                if (!isClosing)
                {
                    isClosing = true;
                    if (App.hideWatermark == "0")
                    {
                        mark.Close();
                    }
                    timer.Stop();
                    Watermark_Relocate_Timer.Stop();
                    // Unlike the session-end path these calls are not null-guarded, so any
                    // exception goes to the catch below.
                    webView.CoreWebView2.Stop();
                    webView.CoreWebView2.Navigate("about:blank");
                    base.Close();

                }
            }
            catch
            {

                // Fallback close marshalled to the application dispatcher; it runs only while
                // isClosing is still clear.
                if (!isClosing)
                {
                    isClosing = true;
                    Application.Current.Dispatcher.Invoke((Action)delegate
                    {
                        base.Close();
                    });
                }

            }
        }

        /// <summary>
        /// Shows the chat's PDF URL in a modal viewer, with the PDF toolbar hidden through the
        /// #toolbar=0 fragment. A pause script is sent to the page before the viewer opens and a
        /// play script after it closes.
        /// </summary>
        private void Chat_Control_Open_PDF(object sender, EventArgs e)
        {
            try
            {
                // Execute JavaScript to pause the IVS player
                string pauseScript = @"
                    const PlayerState = IVSPlayer.PlayerState;
                    const player = IVSPlayer.create();
                    
                    // Pause the player
                    player.addEventListener(PlayerState.PLAYING, function () {
                        player.pause();
                        console.log('Player paused.');
                    });
                ";
                // Not awaited, so script errors stay in the page; only synchronous failures, such
                // as CoreWebView2 still being null, reach this catch.
                webView.CoreWebView2.ExecuteScriptAsync(pauseScript);
            }
            catch
            {

            }
            // App.chat_message_PDF_URL is read when the event arrives, so the value must already
            // be stored before the chat raises On_savepdf.
            Web_Link_Viewer web_Link_Viewerws = new Web_Link_Viewer("", App.chat_message_PDF_URL + "#toolbar=0",false);
            web_Link_Viewerws.Topmost = true;
            web_Link_Viewerws.Owner = this;
            // ShowDialog blocks here until the viewer closes, so the play script below runs only
            // after that.
            web_Link_Viewerws.ShowDialog();
            try
            {
                // Execute JavaScript to play the IVS player
                string playScript = @"
                    const PlayerState = IVSPlayer.PlayerState;
                    const player = IVSPlayer.create();
                    
                    // Play the player
                    player.addEventListener(PlayerState.ENDED, function () {
                        player.play();
                        console.log('Player played.');
                    });
                ";
                webView.CoreWebView2.ExecuteScriptAsync(playScript);
            }
            catch
            {

            }
            // Returns keyboard focus to the player window once the modal viewer is gone.
            this.Focus();
        }

        /// <summary>
        /// Same pause, modal viewer and play sequence as the PDF handler, for the link stored in
        /// App.chat_message_Link_URL under the name App.link_Name.
        /// </summary>
        private void Chat_Control_Open_Url_Link(object sender, EventArgs e)
        {
            try
            {
                // Execute JavaScript to pause the IVS player
                string pauseScript = @"
                    const PlayerState = IVSPlayer.PlayerState;
                    const player = IVSPlayer.create();
                    
                    // Pause the player
                    player.addEventListener(PlayerState.PLAYING, function () {
                        player.pause();
                        console.log('Player paused.');
                    });
                ";
                webView.CoreWebView2.ExecuteScriptAsync(pauseScript);
            }
            catch
            {

            }
            Web_Link_Viewer web_Link_Viewer = new Web_Link_Viewer(App.link_Name, App.chat_message_Link_URL + "#toolbar=0",false);
            web_Link_Viewer.Topmost = true;
            web_Link_Viewer.Owner = this;
            web_Link_Viewer.ShowDialog();
            try
            {
                // Execute JavaScript to play the IVS player
                string playScript = @"
                    const PlayerState = IVSPlayer.PlayerState;
                    const player = IVSPlayer.create();
                    
                    // Play the player
                    player.addEventListener(PlayerState.ENDED, function () {
                        player.play();
                        console.log('Player played.');
                    });
                ";
                webView.CoreWebView2.ExecuteScriptAsync(playScript);
            }
            catch
            {

            }
            this.Focus();
        }

        /// <summary>
        /// Opens the chat control's Current_Selected_PDF, wrapped in the same pause and play
        /// scripts as the other chat handlers.
        /// </summary>
        private void Chat_Control_Resource_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Execute JavaScript to pause the IVS player
                string pauseScript = @"
                    const PlayerState = IVSPlayer.PlayerState;
                    const player = IVSPlayer.create();
                    
                    // Pause the player
                    player.addEventListener(PlayerState.PLAYING, function () {
                        player.pause();
                        console.log('Player paused.');
                    });
                ";
                webView.CoreWebView2.ExecuteScriptAsync(pauseScript);
            }
            catch
            {

            }
            // Client app id "655" gets NewPdf_Viwer with the title and raw URL. Other clients get
            // Web_Link_Viewer with the toolbar hidden.
            if (App.clientdetails.appid == "655")
            {
                NewPdf_Viwer new_Pdf_ = new NewPdf_Viwer(chat_Control.Current_Selected_PDF.pdf_title, chat_Control.Current_Selected_PDF.pdf_url);
                new_Pdf_.Topmost = true;
                new_Pdf_.ShowDialog();
            }
            else
            {
                // Downloading is allowed only for is_downloadable exactly "1"; "0", null or any
                // other value passes false.
                Web_Link_Viewer web_Link_Viewer = new Web_Link_Viewer("", (chat_Control.Current_Selected_PDF.pdf_url + "#toolbar=0"), (chat_Control.Current_Selected_PDF.is_downloadable == "1" ? true : false));
                web_Link_Viewer.Topmost = true;
                web_Link_Viewer.Owner = this;
                web_Link_Viewer.ShowDialog();
            }
            try
            {
                // Execute JavaScript to play the IVS player
                string playScript = @"
                    const PlayerState = IVSPlayer.PlayerState;
                    const player = IVSPlayer.create();
                    
                    // Play the player
                    player.addEventListener(PlayerState.ENDED, function () {
                        player.play();
                        console.log('Player played.');
                    });
                ";
                webView.CoreWebView2.ExecuteScriptAsync(playScript);
            }
            catch
            {

            }
            this.Focus();
        }

        /// <summary>
        /// Marking the event handled stops any WPF context menu from opening over the video.
        /// </summary>
        private void WebView_ContextMenuOpening1(object sender, ContextMenuEventArgs e)
        {
            e.Handled = true;
        }
         /// <summary>
         /// Resource id handed to the Feedback dialog at session end.
         /// </summary>
         string videoId;
        public event System.EventHandler On_savepdf_toDashBoard;
        public event System.EventHandler On_saveLink_toDashBoard;
        /// <summary>
        /// Created in LoadDRMChat; it stays null if that method threw, which is why Window_Closing
        /// reaches it through ?. only.
        /// </summary>
        Controls.Chat_Control chat_Control;
        /// <summary>
        /// Shared between the close paths on the UI thread and the background speed loop, which
        /// stops polling once it turns true.
        /// </summary>
        bool isClosing = false;
         System.Windows.Window Current_Open_Window;
        /// <summary>
        /// Created only when App.hideWatermark is "0"; each close path checks the same setting
        /// before closing it.
        /// </summary>
        private watermark mark;

        // Method to start monitoring internet speed asynchronously
        private async void StartMonitoringInternetSpeed()
        {
            // async void: this check runs on the UI thread, then the loop runs on a thread-pool
            // thread until isClosing becomes true.
            if (networkInterface == null)
            {
                MessageBox.Show("No active network interface found.");
                return;
            }

            await Task.Run(() =>
            {
                try
                {
                    // Samples about once a second (the sleep plus the time spent in UI updates),
                    // so each delta approximates the bytes received per second.
                    while (!isClosing)
                    {
                        // Retrieve the current network statistics
                        IPv4InterfaceStatistics stats = networkInterface.GetIPv4Statistics();
                        // Example: totals of 5,000,000 and then 5,192,000 bytes give a delta of
                        // 192,000 bytes for that interval.
                        long sentBytes = stats.BytesSent;
                        long receivedBytes = stats.BytesReceived;

                        // Calculate the number of bytes received within the 1-second interval
                        long bytesReceivedPerSecond = receivedBytes - bytesReceived;

                        // Update the previous total bytes for the next iteration
                        bytesSent = sentBytes;
                        bytesReceived = receivedBytes;

                        // Convert the speed from bytes to kilobits per second (kbps) for download
                        long speedReceivedKbps = (bytesReceivedPerSecond * 8) / 1024;
                        // All integer arithmetic: 192,000 bytes give 1,536,000 bits, which is 1500
                        // Kbps and, truncated, 1 Mbps (1,536,000 / 1,048,576), so the badge shows
                        // "1.00 Mbps".
                        long speedReceivedMbps = (bytesReceivedPerSecond * 8) / (1024 * 1024);

                        // Yellow covers 1 to 1024 Kbps, green anything above 1024, and red zero or
                        // less. Any delta below 128 bytes also rounds to 0 Kbps and takes the red
                        // branch, which prints the delta times eight.
                        if (speedReceivedKbps > 0 && speedReceivedKbps <= 1024)
                        {
                            // Display the speeds in the TextBlocks
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                // Dispatcher.Invoke waits for the UI thread, so a busy UI
                                // stretches the interval between samples.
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

                        // Sleep for 1 second
                        Thread.Sleep(1000);
                    }
                }
                catch { }
            });
        }

        // Method to find an active network interface
        private NetworkInterface GetActiveNetworkInterface()
        {
            // Returns the first interface that is up and not loopback, in the order the system
            // lists them; any such adapter qualifies, including virtual ones.
            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (networkInterface.OperationalStatus == OperationalStatus.Up &&
                    networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    return networkInterface;
                }
            }

            // No interface is up apart from loopback, so the speed loop will not start.
            return null;
        }

        /// <summary>
        /// Runs every second for the window's lifetime. It reapplies page tweaks that hide the ytp
        /// context menu and a branding annotation and untick the first settings-menu item.
        /// </summary>
        private void Timer_Tick(object? sender, EventArgs e)
        {
            try
            {
                // Execute the JavaScript code to hide the element
                webView.CoreWebView2.ExecuteScriptAsync("document.querySelector('.ytp-popup.ytp-contextmenu').style.display = 'none';");
                webView.CoreWebView2.ExecuteScriptAsync("document.getElementsByClassName('ytp-popup ytp-contextmenu')[0].hidden=true;");
                webView.CoreWebView2.ExecuteScriptAsync("var elementToHide = document.querySelector('.annotation.annotation-type-custom.iv-branding');\r\n" +
                                    "            if (elementToHide) {\r\n" +
                                    "                elementToHide.style.display = 'none';\r\n" +
                                    "            }");
                // The catch covers ticks before WebView2 setup, while CoreWebView2 is still null.
                // The scripts are not awaited, so page-side errors such as a missing element never
                // reach it.
                webView.CoreWebView2.ExecuteScriptAsync(
                    "document.querySelector('div.ytp-popup.ytp-settings-menu').firstChild.firstChild.firstChild.ariaChecked=false;");
                // Inject CSS to hide elements with class ytp-popup ytp-contextmenu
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
            catch { }
        }

        /// <summary>
        /// Creates a WebView2 environment whose user data folder sits under LocalApplicationData,
        /// applies browser settings, then loads the player page built from Video_Link.
        /// </summary>
        private async void InitializeWebView()
        {
            // Specify the desired cache folder path
            string cacheFolderPath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "WelneNiaIVS"
                );

            var options = new CoreWebView2EnvironmentOptions(
                    additionalBrowserArguments: "--disk-cache-size=200",
                    language: null,
                    targetCompatibleBrowserVersion: null,
                    allowSingleSignOnUsingOSPrimaryAccount: false,
                    customSchemeRegistrations: null
                );

                    // Create custom user data folder option
                    var environment = await CoreWebView2Environment.CreateAsync(browserExecutableFolder: null, cacheFolderPath, options);

            webView.Source = null;
            // Binds the control to this environment; CoreWebView2 can be used only after this
            // await completes.
            await webView.EnsureCoreWebView2Async(environment);
            webView.CoreWebView2InitializationCompleted += webView_CoreWebView2InitializationCompleted; ;

            // Prevent the default right-click context menu from appearing
            await webView.CoreWebView2.ExecuteScriptAsync("window.addEventListener('contextmenu', window => {window.preventDefault();});");
            // With accelerator keys off, browser shortcuts such as reload or print do nothing
            // inside the page; with default context menus off, right-click is blocked on the
            // browser side.
            webView.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
            webView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            // Inject CSS to hide elements with class ytp-popup ytp-contextmenu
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
                // Navigate to the IVS player HTML directly from a string
                var ivsPlayerHtml = $@"
    <html>
    <head>
        <script src=""https://player.live-video.net/1.7.0/amazon-ivs-player.min.js""></script>
    </head>
    <body>
        <video id=""video-player"" controls playsinline></video>
        <script>
            const PlayerState = IVSPlayer.PlayerState;
            const PlayerEventType = IVSPlayer.PlayerEventType;

            var player = IVSPlayer.create();
            console.log('IVS Player version:', player.getVersion());

            var videoElement = document.getElementById('video-player');

            function toggleFullScreen() {{
                if (videoElement.requestFullscreen) {{
                    videoElement.requestFullscreen();
                }} else if (videoElement.mozRequestFullScreen) {{
                    videoElement.mozRequestFullScreen();
                }} else if (videoElement.webkitRequestFullscreen) {{
                    videoElement.webkitRequestFullscreen();
                }} else if (videoElement.msRequestFullscreen) {{
                    videoElement.msRequestFullscreen();
                }}
            }}

            player.addEventListener(PlayerState.PLAYING, function () {{
                console.log('Player State - PLAYING');
// Get the current live position
    var currentLivePosition = player.getCurrentLivePosition();

    // Log the current live position
    console.log('Current Live Position:', currentLivePosition);

    // Seek to the current live position
    player.seek(currentLivePosition);
                toggleFullScreen();
            }});

            player.attachHTMLVideoElement(videoElement);

            player.setAutoplay(true);
            player.load('{System.Web.HttpUtility.JavaScriptStringEncode(Video_Link)}');
            player.setVolume(0.5);
        </script>
    </body>
    </html>
";
                // JavaScriptStringEncode escapes quotes and backslashes in Video_Link so it stays
                // inside the single-quoted load() argument, and the template's braces are doubled
                // because it is an interpolated string. On PLAYING the page seeks to the current
                // live position and asks for full screen.
                webView.CoreWebView2.NavigateToString(ivsPlayerHtml);

            }

        /// <summary>
        /// Adds the DOMContentLoaded handler and the page scripts only when initialization
        /// succeeded.
        /// </summary>
        private void webView_CoreWebView2InitializationCompleted(object? sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            if (e.IsSuccess)
            {
                // Each later document load re-adds the contextmenu block through
                // WebView_DOMContentLoaded.
                webView.CoreWebView2.DOMContentLoaded += WebView_DOMContentLoaded;
                webView.CoreWebView2.ExecuteScriptAsync(@"
                document.addEventListener('contextmenu', function(e) {
                    e.preventDefault();
                });");


                // Inject CSS to hide elements with class ytp-popup ytp-contextmenu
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
        /// Runs for each document that finishes parsing, including the player page loaded by
        /// NavigateToString.
        /// </summary>
        private void WebView_DOMContentLoaded(object? sender, CoreWebView2DOMContentLoadedEventArgs e)
        {
            webView.CoreWebView2.ExecuteScriptAsync(@"
                document.addEventListener('contextmenu', function(e) {
                    e.preventDefault(); // Prevent the default right-click context menu
                });
            ");
        }
        private void _FullScreen_Outs_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void _FullScreen_Ins_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Toggles the chat column between 400 pixels and zero, based on its current rendered
        /// width.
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
            this.Focus();
        }

        /// <summary>
        /// Asks the page for full screen on the video element, restores 100% sizing whenever full
        /// screen is left, and hides a button whose id contains "fullscreen" when one exists.
        /// </summary>
        private void webView_NavigationCompleted(object? sender, CoreWebView2NavigationCompletedEventArgs e)
        {

            webView.CoreWebView2.ExecuteScriptAsync("document.getElementById('video-player').requestFullscreen();");

            // Handle full-screen change event
            string fullscreenChangeScript = @"
                    document.addEventListener('fullscreenchange', function () {
                        if (!document.fullscreenElement) {
                            // Full-screen mode has been exited
                            // Adjust the video size here
                            var videoElement = document.getElementById('video-player');
                            videoElement.style.width = '100%'; // Set the video width to your desired size
                            videoElement.style.height = '100%'; // Set the video height to your desired size
                        }
                    });
                ";
            webView.CoreWebView2.ExecuteScriptAsync(fullscreenChangeScript);

            // Hide the full-screen button
            string script = "var fullScreenButton = document.querySelector('button[id*=fullscreen]'); if (fullScreenButton) { fullScreenButton.style.display = 'none'; }";
            webView.CoreWebView2.ExecuteScriptAsync(script);
        }

        private void webView_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void webView_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void webView_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void webView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        private void webView_NavigationStarting(object? sender, CoreWebView2NavigationStartingEventArgs e)
        {
        }

        private void webView_MouseWheel(object sender, MouseWheelEventArgs e)
        {
        }

        /// <summary>
        /// Runs after the window has closed by any means. Going through Close_MouseDown stops the
        /// timers and sets isClosing, which ends the speed loop, unless an earlier close path
        /// already did this.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            Close_MouseDown(null, null);

        }

        /// <summary>
        /// Disposes chat resources before the window closes; this runs before Window_Closed, and
        /// failures are ignored so they cannot stop the close.
        /// </summary>
        private void Window_Closing(object? sender, CancelEventArgs e)
        {
            try
            {
                chat_Control?.Dispose_Objects();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The watermark window is created after the player has loaded, and only when
        /// App.hideWatermark is "0".
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (App.hideWatermark == "0")
            {
                Load_Online_Watermark();
            }

        }

        /// <summary>
        /// Shows a separate topmost window owned by the player, so it stays above the player and
        /// closes with it; its text comes from the watermark string and its width from
        /// Watermark_holder.
        /// </summary>
        private void Load_Online_Watermark()
        {
            mark = new watermark(this);
            mark.Owner = this;
            mark.Topmost = true;

            mark.watermarkname.Text = this.watermark;
            mark.watermarkname.Width = Watermark_holder.Width;
            // Closing the watermark window also closes the player through Close_MouseDown.
            mark.Watermarkclose += Mark_Watermarkclose;

            mark.Show();
        }

        private void Mark_Watermarkclose(object? sender, EventArgs e)
        {
            Close_MouseDown(null, null);
        }

        /// <summary>
        /// Passes this window to Helper each time it is activated.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            Helper.Set_Current_Window_Handle(this);
        }
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void Watermark_holder_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void Watermark_holder_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Go Live rebuilds and reloads the same player page, so playback restarts from Video_Link
        /// and the PLAYING handler seeks to the current live position.
        /// </summary>
        private void Go_Live_Btns_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Navigate to the IVS player HTML directly from a string
                var ivsPlayerHtml = $@"
    <html>
    <head>
        <script src=""https://player.live-video.net/1.7.0/amazon-ivs-player.min.js""></script>
    </head>
    <body>
        <video id=""video-player"" controls playsinline></video>
        <script>
            const PlayerState = IVSPlayer.PlayerState;
            const PlayerEventType = IVSPlayer.PlayerEventType;

            var player = IVSPlayer.create();
            console.log('IVS Player version:', player.getVersion());

            var videoElement = document.getElementById('video-player');

            function toggleFullScreen() {{
                if (videoElement.requestFullscreen) {{
                    videoElement.requestFullscreen();
                }} else if (videoElement.mozRequestFullScreen) {{
                    videoElement.mozRequestFullScreen();
                }} else if (videoElement.webkitRequestFullscreen) {{
                    videoElement.webkitRequestFullscreen();
                }} else if (videoElement.msRequestFullscreen) {{
                    videoElement.msRequestFullscreen();
                }}
            }}

            player.addEventListener(PlayerState.PLAYING, function () {{
                console.log('Player State - PLAYING');
// Get the current live position
    var currentLivePosition = player.getCurrentLivePosition();

    // Log the current live position
    console.log('Current Live Position:', currentLivePosition);

    // Seek to the current live position
    player.seek(currentLivePosition);
                toggleFullScreen();
            }});

            player.attachHTMLVideoElement(videoElement);

            player.setAutoplay(true);
            player.load('{System.Web.HttpUtility.JavaScriptStringEncode(Video_Link)}');
            player.setVolume(0.5);
        </script>
    </body>
    </html>
";
            // Direct CoreWebView2 access: a click before setup completes throws, and the catch
            // swallows it without marking the event handled.
            webView.CoreWebView2.NavigateToString(ivsPlayerHtml);
       
           e.Handled = true; } catch
            {

            }
        }
    }
}
