using Microsoft.Web.WebView2.Core;
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using WelneNia.Models;
using WelneNia.Partial_View;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Video_Player.xaml. Plays a recorded course video or a live video that
    /// is not IVS: a YouTube link in YouTube's embed page, any other link in a page with a video
    /// element (HLS through hls.js where the browser has no HLS of its own). Beside it the chat of
    /// a live video, or the chat replay (vod_chat "1") or the index and bookmarks of a recorded one.
    /// </summary>
    public partial class Video_Player : Window
    {
        private Dashboard_Window owner;
        private string watermark = "";
        private string User_Mobile = "";
        private string User_Name = "";
        private string User_ID = "";
        private string Chat_Node = "";
        private string Res_ID = "";
        private string Course_Id = "";
        private string Video_Link = "";
        private string Vod_Chat = "";
        private bool Is_Live;
        private bool Is_Locked;
        private Bottom Bottom_menu;
        private string videoId;
        private watermark mark;
        private Controls.Chat_Control chat_Control;
        private DispatcherTimer Play_Time_Timer = new DispatcherTimer();
        /// <summary>
        /// Last position of the video in seconds, read once a second; the bookmark takes it.
        /// </summary>
        private double Current_Seconds = 0;
        private bool isClosing = false;

        /// <summary>
        /// True when the video has no watch limit (is_limited "0", or no limit data).
        /// </summary>
        public bool Is_Unlimited = true;
        /// <summary>
        /// Seconds played in this session.
        /// </summary>
        public int videoPlayseconds = 0;
        /// <summary>
        /// Seconds watched before this session: video_length minus remaining_time, as the tile
        /// shows it.
        /// </summary>
        public int videoPlayseconds2 = 0;
        /// <summary>
        /// Watch time left in seconds: remaining_time less the seconds played in this session.
        /// </summary>
        public int Video_Validity = 0;

        public event EventHandler On_savepdf_toDashBoard;
        public event EventHandler On_saveLink_toDashBoard;
        public event EventHandler End_session_ClickOnLiveClassTab;

        /// <summary>
        /// Item of a course's stream list, or a live video (shop_Course_Content null).
        /// </summary>
        public Video_Player(string Title, string Video_Link, string Watermark, Dashboard_Window Parent_Window, bool Is_Live_Video, string user_mobile, string user_Name, string user_id, string chat_Node, string res_id, string Course_ID, bool is_locked, string isdrm, string video_filename, string Vod_chat, Shop_Course_Content shop_Course_Content, Bottom Bottom_menu, Live_Video_Data_New live_Video_Data_New, string tile_ID)
        {
            InitializeComponent();
            if (shop_Course_Content != null)
            {
                videoId = shop_Course_Content.id;
                Set_Watch_Limit(shop_Course_Content.extra_params, shop_Course_Content.video_length, shop_Course_Content.remaining_time);
            }
            else if (live_Video_Data_New != null)
            {
                videoId = live_Video_Data_New.id;
            }
            else
            {
                videoId = res_id;
            }
            Load_Player(Title, Video_Link, Watermark, Parent_Window, Is_Live_Video, user_mobile, user_Name, user_id, chat_Node, res_id, Course_ID, is_locked, Vod_chat, Bottom_menu);
        }

        /// <summary>
        /// Item of a course folder.
        /// </summary>
        public Video_Player(string Title, string Video_Link, string Watermark, Dashboard_Window Parent_Window, bool Is_Live_Video, string user_mobile, string user_Name, string user_id, string chat_Node, string res_id, string Course_ID, bool is_locked, string isdrm, string video_filename, FileResult file_Result, Bottom Bottom_menu, Live_Video_Data_New live_Video_Data_New, string tile_ID, string Vod_chat)
        {
            InitializeComponent();
            videoId = file_Result != null ? file_Result.id : res_id;
            if (file_Result != null)
            {
                Set_Watch_Limit(file_Result.extra_params, file_Result.video_length, file_Result.remaining_time);
            }
            Load_Player(Title, Video_Link, Watermark, Parent_Window, Is_Live_Video, user_mobile, user_Name, user_id, chat_Node, res_id, Course_ID, is_locked, Vod_chat, Bottom_menu);
        }

        /// <summary>
        /// A video is limited unless is_limited is "0", as its tile shows it; with no remaining
        /// time to count down it stays unlimited.
        /// </summary>
        private void Set_Watch_Limit(ExtraParams extra_params, string video_length, string remaining_time)
        {
            int.TryParse(video_length, out int Length);
            bool Has_Remaining = int.TryParse(remaining_time, out int Remaining);
            Is_Unlimited = extra_params == null || extra_params.is_limited == "0" || !Has_Remaining;
            Video_Validity = Remaining;
            videoPlayseconds2 = Length - Remaining;
        }

        private void Load_Player(string Title, string Video_Link, string Watermark, Dashboard_Window Parent_Window, bool Is_Live_Video, string user_mobile, string user_Name, string user_id, string chat_Node, string res_id, string Course_ID, bool is_locked, string Vod_chat, Bottom Bottom_menu)
        {
            Topmost = true;
            DataContext = new Client_details
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath,
                version = App.clientdetails.version,
                complementary_color = App.clientdetails.complementary_color,
                foreground_color_1 = App.clientdetails.foreground_color_1
            };
            this.Title.Text = Title;
            this.Video_Link = Video_Link;
            this.watermark = Watermark;
            owner = Parent_Window;
            Is_Live = Is_Live_Video;
            User_Mobile = user_mobile;
            User_Name = user_Name;
            User_ID = user_id;
            Chat_Node = chat_Node;
            Res_ID = res_id;
            Course_Id = Course_ID;
            Is_Locked = is_locked;
            Vod_Chat = Vod_chat;
            this.Bottom_menu = Bottom_menu;
            // The dashboard reads this after the player closes: blank means the video played.
            if (owner != null)
            {
                owner.Video_Player_Error = "";
            }
            if (!Is_Unlimited)
            {
                Watch_Time_Left.Text = "Time left " + Get_Time_String(Math.Max(Video_Validity, 0));
            }

            webView.ContextMenuOpening += (s, e) => e.Handled = true;
            // A limited video with no time left does not start; Window_Loaded tells the user.
            if (Is_Unlimited || Video_Validity > 0)
            {
                InitializeWebView();
                Play_Time_Timer.Interval = TimeSpan.FromSeconds(1);
                Play_Time_Timer.Tick += Play_Time_Timer_Tick;
                Play_Time_Timer.Start();
            }

            // A chat failure, for example Res_ID not parsing as an int, must not stop the video,
            // so the window then simply has no chat.
            try
            {
                LoadDRMChat();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Live: the class chat. Recorded: chat replay when vod_chat is "1", else index and
        /// bookmarks; Chat_Control picks the mode from Is_Live and vod_chat.
        /// </summary>
        private void LoadDRMChat()
        {
            chat_Control = new Controls.Chat_Control(User_Name, User_Mobile, User_ID, Chat_Node, int.Parse(Res_ID), Course_Id, Is_Locked, Is_Live, Vod_Chat, Bottom_menu);
            Chat_Area.Child = chat_Control;
            chat_Control.Resource_Clicked += Chat_Control_Resource_Clicked;
            chat_Control.On_openWebViewLink += Chat_Control_Open_Url_Link;
            chat_Control.On_savepdf += Chat_Control_Open_PDF;
            chat_Control.End_session += Chat_Control_End_session;
            chat_Control.Seek_To_Time += Chat_Control_Seek_To_Time;
            chat_Control.Add_Bookmark_Click += Chat_Control_Add_Bookmark_Click;
            Drawers.Text = (Is_Live || Vod_Chat == "1") ? "Chat" : "Index";
            Chat_Main_Areas.Visibility = Visibility.Visible;
            Grid_Column_Chat_Area.Width = new GridLength(400);
        }

        /// <summary>
        /// The environment and page settings are set before the first navigation, so the page
        /// never runs with context menus or browser keys.
        /// </summary>
        private async void InitializeWebView()
        {
            try
            {
                string cacheFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WelneNiaPlayer");
                var environment = await CoreWebView2Environment.CreateAsync(null, cacheFolderPath, new CoreWebView2EnvironmentOptions("--disk-cache-size=200 --autoplay-policy=no-user-gesture-required"));
                webView.Source = null;
                await webView.EnsureCoreWebView2Async(environment);
                webView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                webView.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                webView.CoreWebView2.Settings.AreDevToolsEnabled = false;
                // Hides YouTube's own menu and links out of the player in every page.
                await webView.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(@"
    document.addEventListener('contextmenu', function (e) { e.preventDefault(); });
    document.addEventListener('DOMContentLoaded', function () {
        var css = document.createElement('style');
        css.textContent = '.ytp-popup.ytp-contextmenu, .ytp-youtube-button, .ytp-chrome-top-buttons, .ytp-title, .ytp-pause-overlay, .ytp-endscreen-content, .ytp-fullscreen-button { display: none !important; }';
        document.head.appendChild(css);
    });");
                // Pages may not open windows, and links out of the player are not followed.
                webView.CoreWebView2.NewWindowRequested += (s, e) => e.Handled = true;
                webView.CoreWebView2.NavigationStarting += CoreWebView2_NavigationStarting;
                webView.CoreWebView2.NavigationCompleted += CoreWebView2_NavigationCompleted;
                webView.CoreWebView2.WebMessageReceived += CoreWebView2_WebMessageReceived;

                if (Video_Link.Contains("youtube") || Video_Link.Contains("youtu.be"))
                {
                    webView.CoreWebView2.Navigate("https://www.youtube.com/embed/" + Youtube_player.ExtractVideoId(Video_Link) + "?autoplay=1&rel=0&modestbranding=1");
                }
                else
                {
                    webView.CoreWebView2.NavigateToString(Get_Video_Page(Video_Link));
                }
            }
            catch (Exception ex)
            {
                Video_Error(ex.Message);
            }
        }

        /// <summary>
        /// A page with one video element playing the link, without download or picture in
        /// picture; a playback error is posted back as "error".
        /// </summary>
        private static string Get_Video_Page(string Link)
        {
            return $@"<!DOCTYPE html>
<html>
<head>
    <meta charset=""UTF-8"">
    <style>html, body {{ margin: 0; height: 100%; background: #000; overflow: hidden; }} video {{ width: 100%; height: 100%; }}</style>
</head>
<body>
    <video id=""video-player"" controls autoplay playsinline controlsList=""nodownload"" disablePictureInPicture></video>
    <script>
        var url = '{System.Web.HttpUtility.JavaScriptStringEncode(Link)}';
        var video = document.getElementById('video-player');
        video.addEventListener('error', function () {{ window.chrome.webview.postMessage('error'); }});
        if (url.indexOf('.m3u8') >= 0 && !video.canPlayType('application/vnd.apple.mpegurl')) {{
            var script = document.createElement('script');
            script.src = 'https://cdn.jsdelivr.net/npm/hls.js@1';
            script.onload = function () {{
                var hls = new Hls();
                hls.on(Hls.Events.ERROR, function (event, data) {{ if (data.fatal) {{ window.chrome.webview.postMessage('error'); }} }});
                hls.loadSource(url);
                hls.attachMedia(video);
            }};
            script.onerror = function () {{ window.chrome.webview.postMessage('error'); }};
            document.head.appendChild(script);
        }} else {{
            video.src = url;
        }}
    </script>
</body>
</html>";
        }

        /// <summary>
        /// Only the first navigation (the player page itself) is allowed; a click on a link in the
        /// player would leave it.
        /// </summary>
        private bool First_Navigation = true;
        private void CoreWebView2_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            if (First_Navigation || isClosing || e.IsRedirected)
            {
                First_Navigation = false;
                return;
            }
            e.Cancel = true;
        }

        private void CoreWebView2_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // A cancelled navigation is a blocked link, not a failed video.
            if (!e.IsSuccess && !isClosing && e.WebErrorStatus != CoreWebView2WebErrorStatus.OperationCanceled)
            {
                Video_Error(e.WebErrorStatus.ToString());
            }
        }

        private void CoreWebView2_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            if (e.TryGetWebMessageAsString() == "error")
            {
                Video_Error("The video could not be played.");
            }
        }

        /// <summary>
        /// Hands the error to the dashboard, which tells the user once the player has closed. The
        /// close is queued, so the page's own event is not torn down while it runs.
        /// </summary>
        private void Video_Error(string Error)
        {
            if (owner != null)
            {
                owner.Video_Player_Error = string.IsNullOrWhiteSpace(Error) ? "error" : Error;
            }
            Dispatcher.BeginInvoke(new Action(() => Close_MouseDown(null, null)));
        }

        /// <summary>
        /// Once a second: reads the position of the video; while it plays, counts the second and,
        /// for a limited video, takes it off the time left, and ends the video when none is left.
        /// </summary>
        private async void Play_Time_Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                string Result = await webView.CoreWebView2.ExecuteScriptAsync("(function () { var v = document.querySelector('video'); return (v && !v.paused && !v.ended) ? v.currentTime : -1; })()");
                if (isClosing || !double.TryParse(Result, NumberStyles.Float, CultureInfo.InvariantCulture, out double Seconds) || Seconds < 0)
                {
                    return;
                }
                Current_Seconds = Seconds;
                videoPlayseconds++;
                if (!Is_Unlimited)
                {
                    Video_Validity--;
                    Watch_Time_Left.Text = "Time left " + Get_Time_String(Math.Max(Video_Validity, 0));
                    if (Video_Validity <= 0)
                    {
                        Play_Time_Timer.Stop();
                        Run_Script("document.querySelector('video').pause()");
                        MessageBox.Show("Your watch time for this video is over.", "Information", MessageBoxButton.OK);
                        Close_MouseDown(null, null);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A limited video with no time left closes again at once.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (App.hideWatermark == "0")
            {
                Load_Online_Watermark();
            }
            if (!Is_Unlimited && Video_Validity <= 0)
            {
                MessageBox.Show("Your watch time for this video is over.", "Information", MessageBoxButton.OK);
                Close_MouseDown(null, null);
            }
        }

        /// <summary>
        /// The watermark is its own owned, topmost window, because WebView2 is a native window that
        /// WPF content cannot draw over. Closing it closes the player.
        /// </summary>
        private void Load_Online_Watermark()
        {
            mark = new watermark(this);
            mark.Owner = this;
            mark.Topmost = true;
            mark.watermarkname.Text = watermark;
            mark.Watermarkclose += Mark_Watermarkclose;
            mark.Show();
        }

        private void Mark_Watermarkclose(object sender, EventArgs e)
        {
            Close_MouseDown(null, null);
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            Helper.Set_Current_Window_Handle(this);
        }

        private void Run_Script(string Script)
        {
            try
            {
                webView.CoreWebView2.ExecuteScriptAsync(Script);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Index and bookmark clicks: the chat has put the time in Seek_Milliseconds.
        /// </summary>
        private void Chat_Control_Seek_To_Time(object sender, EventArgs e)
        {
            Run_Script("document.querySelector('video').currentTime = " + (chat_Control.Seek_Milliseconds / 1000.0).ToString(CultureInfo.InvariantCulture));
            Focus();
        }

        /// <summary>
        /// The chat saves the bookmark right after this returns, with the time set here (H:MM:SS,
        /// as its index and bookmarks are written); without a text of its own the title is taken.
        /// </summary>
        private void Chat_Control_Add_Bookmark_Click(object sender, EventArgs e)
        {
            chat_Control.Video_ID = Res_ID;
            chat_Control.Video_Time = Get_Time_String(Current_Seconds);
            if (string.IsNullOrWhiteSpace(chat_Control.Bookmark_Info))
            {
                chat_Control.Bookmark_Info = Title.Text;
            }
        }

        /// <summary>
        /// Hours, minutes and seconds, hours not wrapping at a day: 3725 gives "1:02:05".
        /// </summary>
        private static string Get_Time_String(double Seconds)
        {
            var Time = TimeSpan.FromSeconds(Seconds);
            return $"{(int)Time.TotalHours}:{Time.Minutes:D2}:{Time.Seconds:D2}";
        }

        /// <summary>
        /// A resource of the video: the video pauses while the viewer is open. appid "655" opens
        /// it in NewPdf_Viwer, every other client in the web viewer, which offers Save only when
        /// is_downloadable is "1".
        /// </summary>
        private void Chat_Control_Resource_Clicked(object sender, EventArgs e)
        {
            Run_Script("document.querySelector('video').pause()");
            if (App.clientdetails.appid == "655")
            {
                NewPdf_Viwer new_Pdf_ = new NewPdf_Viwer(chat_Control.Current_Selected_PDF.pdf_title, chat_Control.Current_Selected_PDF.pdf_url);
                new_Pdf_.Topmost = true;
                new_Pdf_.ShowDialog();
            }
            else
            {
                Web_Link_Viewer web_Link_Viewer = new Web_Link_Viewer(chat_Control.Current_Selected_PDF.pdf_title, chat_Control.Current_Selected_PDF.pdf_url + "#toolbar=0", chat_Control.Current_Selected_PDF.is_downloadable == "1");
                web_Link_Viewer.Topmost = true;
                web_Link_Viewer.Owner = this;
                web_Link_Viewer.ShowDialog();
            }
            Run_Script("document.querySelector('video').play()");
            Focus();
        }

        /// <summary>
        /// A PDF sent in the chat: the video pauses and the dashboard downloads and shows it.
        /// </summary>
        private void Chat_Control_Open_PDF(object sender, EventArgs e)
        {
            Run_Script("document.querySelector('video').pause()");
            On_savepdf_toDashBoard?.Invoke(this, e);
        }

        /// <summary>
        /// A link sent in the chat: the video pauses and the dashboard opens it.
        /// </summary>
        private void Chat_Control_Open_Url_Link(object sender, EventArgs e)
        {
            Run_Script("document.querySelector('video').pause()");
            On_saveLink_toDashBoard?.Invoke(this, e);
        }

        /// <summary>
        /// The chat may raise this from any thread. It is queued, not waited for, so the chat's
        /// MQTT thread is free again before the close disconnects it. After the window has closed
        /// the live-class tab is told, and the feedback dialog opens when live-class feedback is on.
        /// </summary>
        private void Chat_Control_End_session(object sender, EventArgs e)
        {
            try
            {
                Dispatcher.InvokeAsync(() =>
                {
                    if (isClosing)
                    {
                        return;
                    }
                    Close_MouseDown(null, null);
                    // The window has closed here; the tab and the feedback come after it.
                    try
                    {
                        End_session_ClickOnLiveClassTab?.Invoke(this, null);
                        if (App.live_Class_Feedback == "1")
                        {
                            Feedback feedback = new Feedback(videoId);
                            feedback.Topmost = true;
                            feedback.ShowDialog();
                        }
                    }
                    catch
                    {
                    }
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Toggles the chat column between 0 and 400 pixels.
        /// </summary>
        private void Chat_Open_Closes_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Grid_Column_Chat_Area.Width = new GridLength(Grid_Column_Chat_Area.ActualWidth == 0 ? 400 : 0);
            Focus();
        }

        /// <summary>
        /// Shared close of the close button, the watermark, the chat's end of session, the watch
        /// limit and an error; isClosing makes it run once.
        /// </summary>
        private void Close_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!isClosing)
            {
                Stop_Playback();
                base.Close();
            }
        }

        private void Stop_Playback()
        {
            isClosing = true;
            Play_Time_Timer.Stop();
            try
            {
                // Blanking the page ends playback before the window goes away.
                webView.CoreWebView2?.Stop();
                webView.CoreWebView2?.Navigate("about:blank");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Closing fires before Closed, so the chat is disposed first.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                chat_Control?.Dispose_Objects();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Covers closes that bypass the close button, such as Alt+F4.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            if (!isClosing)
            {
                Stop_Playback();
            }
            try
            {
                webView.Dispose();
            }
            catch
            {
            }
        }
    }
}
