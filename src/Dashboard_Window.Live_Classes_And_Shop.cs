/*
 * Drives two parts of the dashboard window: the paged live-classes list and the shop home. Live
 * videos are fetched one page at a time, added to Live_Videos_List and shown in a
 * Resource_List_Viewer; that viewer's load-more event asks for the next page until a short page
 * arrives. Clicking an item checks its status and start time, then a loading worker opens the
 * matching player: Zoom, a web link view, IVSPlayer or Video_Player. The shop path clears the
 * window stack and loads master content on a worker, from cache when present. It then applies the
 * settings flags to the menus and builds one tile per course type. Fields such as
 * Recent_Live_Video_Data, Live_Video_Page, Live_Loading_Completed and Selected_Course_Type carry
 * state between these calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using WelneNia.Models;
using WelneNia.Partial_View;
using System.ComponentModel;
using Newtonsoft.Json;
using System.Net.Http;
using Firebase.Database.Query;
using System.Windows.Threading;
using System.Reflection.Metadata;
using System.Security.Policy;
using System.Net.NetworkInformation;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Dashboard_Window.xaml
    /// </summary>
    public partial class Dashboard_Window : Window
    {
        #region Live Classes (Live Videos)

        /// <summary>
        /// Fetches the next page of live videos for Current_Live_Video_Type. This handler is also
        /// called directly by Resource_List_Viewer_Load_More_Data with null arguments, so it does
        /// not use sender or e.
        /// </summary>
        private void Get_Live_Videos_List_From_API_DoWork(object sender, DoWorkEventArgs e)
        {
            // The page counter goes up before the request, so a counter of 0 makes the first call
            // ask for page 1. Each load-more call then asks for the following page.
            Live_Video_Page++;

            // The request runs on the calling thread. All UI work that follows is marshalled
            // through Dispatcher.Invoke.
            API_Response Live_Video_Responce = API_Manager.Get_Live_Videos(Live_Video_Page, Current_Live_Video_Type);

            Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // A failed response ends in one of three ways: forced logout on a "logged"
                    // message, a warning when offline, or an empty list when online.
                    if (!Live_Video_Responce.status)
                    {
                        if (Helper.Check_Internet_Connection())
                        {
                            // The check is case-insensitive. Any server message containing
                            // "logged" is treated as a session problem and logs the user out.
                            if (Live_Video_Responce.message.ToLower().Contains("logged"))
                            {
                                MessageBox.Show(Live_Video_Responce.message, "", MessageBoxButton.OK);
                                Forced_Log_Out();

                                return;
                            }
                            else
                            {
                                // With an empty list in place of the failed data, the code below
                                // still runs. An empty page also marks loading as completed at the
                                // limit check.
                                Live_Video_Responce.data = new List<Live_Video_Data_New>();
                            }
                        }
                        else
                        {
                            MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information");

                            return;
                        }
                    }

                    // When nothing is loaded yet, the field takes the response list itself. Later
                    // pages are appended to it item by item.
                    if(Live_Videos_List.Count <= 0)
                    {
                        Live_Videos_List = Live_Video_Responce.data as List<Live_Video_Data_New>;
                    }
                    else
                    {
                        (Live_Video_Responce.data as List<Live_Video_Data_New>).ForEach(x =>
                        {
                            Live_Videos_List.Add(x);
                        });
                    }

                    // A page shorter than the server's limit is treated as the last page. For
                    // example, limit 10 with 7 items sets Live_Loading_Completed, and later
                    // load-more events do nothing.
                    if((Live_Video_Responce.data as List<Live_Video_Data_New>).Count == 0 || Live_Video_Responce.limit > (Live_Video_Responce.data as List<Live_Video_Data_New>).Count)
                    {
                        Live_Loading_Completed = true;
                    }

                    Dispatcher.Invoke(new Action(() =>
                    {
                        // A new viewer is built on each page over the whole accumulated list, not
                        // only the new items. Add_And_Manage_Window_and_Tile then receives it.
                        Resource_List_Viewer Live_Videos_Viewer = new Partial_View.Resource_List_Viewer(Live_Videos_List);
                        Live_Videos_Viewer.Resource_Click += Resource_List_Viewer_Resource_Click;
                        Live_Videos_Viewer.Load_More_Data += Resource_List_Viewer_Load_More_Data;

                        Dispatcher.Invoke(new Action(() =>
                        {
                            // The viewer is tagged with the current page heading text.
                            Live_Videos_Viewer.Tag = Page_Heading.Text;
                        }));

                        Add_And_Manage_Window_and_Tile(Live_Videos_Viewer);
                    }));
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }

                // These steps run after the try block, so the three live-status filters are shown
                // even when building the viewer threw.
                Hide_Top_Filters();

                Live_Videos.Visibility = Visibility.Visible;
                Upcoming_Videos.Visibility = Visibility.Visible;
                Completed_Videos.Visibility = Visibility.Visible;
            }));
        }

        /// <summary>
        /// Called by the list viewer when more rows are needed. It reruns the page fetch
        /// synchronously until a short or empty page sets Live_Loading_Completed.
        /// </summary>
        private void Resource_List_Viewer_Load_More_Data(object sender, EventArgs e)
        {
            if(!Live_Loading_Completed)
            {
                Get_Live_Videos_List_From_API_DoWork(null, null);
            }
        }

        /// <summary>
        /// Decides whether a clicked live item can be played. It shows "not started" or "ended"
        /// messages for items that cannot be played yet, and otherwise starts a loading worker that
        /// opens the player.
        /// </summary>
        private void Resource_List_Viewer_Resource_Click(object sender, EventArgs e)
        {
            if (sender != null && sender is Resource_List_Viewer)
            {
                Resource_List_Viewer Resource_Viewer_Sender = sender as Resource_List_Viewer;

                // The clicked item is stored in a field because Play_Youtube_Live_Video reads it
                // later, on the worker's path.
                Recent_Live_Video_Data = Resource_Viewer_Sender.Resource_Data as Live_Video_Data_New;

                // start_date holds Unix seconds as a string. Int64.Parse throws if it is null or
                // not numeric.
                var ChnageTime = DateTimeOffset.FromUnixTimeSeconds(Int64.Parse(Recent_Live_Video_Data.start_date));
                ChnageTime = ChnageTime.AddHours(5.0);
                ChnageTime.AddMinutes(30.0);
                // Only the exact string "1" counts as live.
                bool is_live = Recent_Live_Video_Data.is_live == "1" ? true : false;

                // live_status "2" ends the item unless video_type is "1" or "7"; those two types
                // skip every ended check here.
                if (Recent_Live_Video_Data.live_status == "2" && Recent_Live_Video_Data.video_type != "1" && Recent_Live_Video_Data.video_type != "7")
                {
                    MessageBox.Show("Live class has ended.", "Information");
                    return;
                }


                // Items not flagged live, other than types "1" and "7", are checked by
                // live_status. Status "0" always produces a message and returns.
                if (!is_live && Recent_Live_Video_Data.video_type != "1" && Recent_Live_Video_Data.video_type != "7")
                {
                    if (Recent_Live_Video_Data.live_status == "0")
                    {
                        // A start_date earlier than the local clock gives a plain "not yet
                        // started" message with no time shown.
                        if (DateTimeOffset.FromUnixTimeSeconds(Int64.Parse(Recent_Live_Video_Data.start_date)) < DateTime.Now)
                        {
                            MessageBox.Show("Live class has not yet started.");
                            return;
                        }

                        string MsgStr = "Live class has not yet started. Will be live on ";
                        // For the announced time, live_on is used when it is set and start_date
                        // otherwise. Either value is shifted by five hours thirty minutes, so
                        // 02:00 UTC shows as 07:30 AM.
                        if (string.IsNullOrWhiteSpace(Recent_Live_Video_Data.live_on))
                        {
                            ChnageTime = DateTimeOffset.FromUnixTimeSeconds(Int64.Parse(Recent_Live_Video_Data.start_date));
                            ChnageTime = ChnageTime.AddHours(5.0);
                            ChnageTime = ChnageTime.AddMinutes(30.0);
                            MessageBox.Show(MsgStr + ChnageTime.ToString("dd-MMM-yyyy hh:mm tt") , "Information");
                        }
                        else 
                        {
                            ChnageTime = DateTimeOffset.FromUnixTimeSeconds(Int64.Parse(Recent_Live_Video_Data.live_on));
                            ChnageTime = ChnageTime.AddHours(5.0);
                            ChnageTime = ChnageTime.AddMinutes(30.0);
                            MessageBox.Show(MsgStr + ChnageTime.ToString("dd-MMM-yyyy hh:mm tt") , "Information");
                        }
                        return;
                    }
                    else if (Recent_Live_Video_Data.live_status == "2" && Recent_Live_Video_Data.video_type != "7" && Recent_Live_Video_Data.video_type != "1")
                    {
                        MessageBox.Show("Live class has ended.", "Information");
                        return;
                    }
                }

                // A live item with status "1" still waits when its start time plus five hours
                // thirty minutes is later than App.Server_Time. For example, a 10:00 start shifted
                // to 15:30 against a server time of 15:00 shows the message.
                if (is_live && Recent_Live_Video_Data.live_status == "1" && Recent_Live_Video_Data.start_date != null && (DateTimeOffset.FromUnixTimeSeconds(Int64.Parse(Recent_Live_Video_Data.start_date))).AddHours(5.0) + TimeSpan.FromMinutes(30) > App.Server_Time)
                {
                    string MsgStr = "Live class has not yet started. Will be live on ";
                    if (string.IsNullOrWhiteSpace(Recent_Live_Video_Data.live_on))
                    {
                        ChnageTime = DateTimeOffset.FromUnixTimeSeconds(Int64.Parse(Recent_Live_Video_Data.start_date));
                        ChnageTime = ChnageTime.AddHours(5.0);
                        ChnageTime = ChnageTime.AddMinutes(30.0);
                        MessageBox.Show(MsgStr + ChnageTime.ToString("dd-MMM-yyyy hh:mm tt"), "Information");
                    }
                    else
                    {
                        ChnageTime = DateTimeOffset.FromUnixTimeSeconds(Int64.Parse(Recent_Live_Video_Data.live_on));
                        ChnageTime = ChnageTime.AddHours(5.0);
                        ChnageTime = ChnageTime.AddMinutes(30.0);
                        MessageBox.Show(MsgStr + ChnageTime.ToString("dd-MMM-yyyy hh:mm tt"), "Information");
                    }
                    return;
                }

                // Reaching here means every check passed. The worker's DoWork opens the player,
                // and its completion handler is empty.
                LoadingBackgroundWorker Play_Live_Video_BackgroundWorker = new LoadingBackgroundWorker();
                Play_Live_Video_BackgroundWorker.Owner = this;
                Play_Live_Video_BackgroundWorker.DoWork += Play_Live_Video_DoWork;
                Play_Live_Video_BackgroundWorker.RunWorkerComplete += Play_Live_Video_RunWorkerComplete;
                Play_Live_Video_BackgroundWorker.Show();
            }
        }

        /// <summary>
        /// Empty handler, subscribed so the worker has a completion target.
        /// </summary>
        private void Play_Live_Video_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {

        }

        /// <summary>
        /// Runs as the loading worker's work. It hands straight to Play_Youtube_Live_Video, which
        /// moves everything onto the UI thread.
        /// </summary>
        private void Play_Live_Video_DoWork(object sender, DoWorkEventArgs e)
        {

            Play_Youtube_Live_Video();

        }

        /// <summary>
        /// Chooses and opens the player for Recent_Live_Video_Data. The whole body runs inside
        /// Dispatcher.Invoke, so the dialogs block the UI thread until they close.
        /// </summary>
        private void Play_Youtube_Live_Video()
        {
            Dispatcher.Invoke(new Action(() =>
            {
                // Starts with file_url. Types "5", "0" and "7" replace it with a fetched link, and
                // types "4" and "1" may turn it into a YouTube watch address.
                string Video_URL = Recent_Live_Video_Data.file_url;
                // The app-wide user name and id are refreshed from the profile before any player
                // opens, because the Zoom launcher below reads App.User_Name.
                App.User_Name = User_Profile_Details.name;
                App.User_ID = User_Profile_Details.id;
                bool Is_Live_Video = false;

                // Type "9" never reaches the video players. The meeting opens in the Zoom launcher
                // when it is available, or otherwise in a modal Web_Link_Viewer on join_url.
                if ((Recent_Live_Video_Data.video_type) == "9")
                {
                    if (ZoomMeetingLauncher.IsAvailable())
                    {
                        // Missing settings at any level give empty keys instead of a null
                        // reference.
                        var AccessKey = settings?.left_menu?.zoom_detail?.access_key ?? "";
                        var SecretKey = settings?.left_menu?.zoom_detail?.secret_key ?? "";
                        // With no user name, the meeting joins as "WelneNia User".
                        ZoomMeetingLauncher.LaunchMeeting("", Recent_Live_Video_Data.zoom_meeting_passcode ?? "", "", App.User_Name ?? "WelneNia User", "", "", AccessKey, SecretKey, Recent_Live_Video_Data.join_url ?? "");
                    }
                    else
                    {
                        var wnd = new Web_Link_Viewer("zoom meeting", Recent_Live_Video_Data.join_url, false);
                        wnd.Topmost = true;
                        wnd.ShowDialog();
                    }
                    return;
                }

                // Status "0" for types other than "1" and "7" stops here with the same start-time
                // messages as the click handler. The inner test repeats the outer one, so its else
                // branch never runs.
                if (Recent_Live_Video_Data.live_status == "0" && Recent_Live_Video_Data.video_type != "1" && Recent_Live_Video_Data.video_type != "7")
                {
                    if (Recent_Live_Video_Data.live_status == "0")
                    {
                        if (DateTimeOffset.FromUnixTimeSeconds(Int64.Parse(Recent_Live_Video_Data.start_date)) < DateTime.Now)
                        {
                            MessageBox.Show("Live class has not yet started.");
                            return;
                        }

                        string MsgStr = "Live class has not yet started. Will be live on ";
                        if (string.IsNullOrWhiteSpace(Recent_Live_Video_Data.live_on))
                        {
                            var ChnageTime = DateTimeOffset.FromUnixTimeSeconds(Int64.Parse(Recent_Live_Video_Data.start_date));
                            ChnageTime = ChnageTime.AddHours(5.0);
                            ChnageTime = ChnageTime.AddMinutes(30.0);
                            MessageBox.Show(MsgStr + ChnageTime.ToString("dd-MMM-yyyy hh:mm tt"), "Information");
                        }
                        else
                        {
                            var ChnageTime = DateTimeOffset.FromUnixTimeSeconds(Int64.Parse(Recent_Live_Video_Data.live_on));
                            ChnageTime = ChnageTime.AddHours(5.0);
                            ChnageTime = ChnageTime.AddMinutes(30.0);
                            MessageBox.Show(MsgStr + ChnageTime.ToString("dd-MMM-yyyy hh:mm tt"), "Information");
                        }
                        return;
                    }
                    else if (Recent_Live_Video_Data.live_status == "2" && Recent_Live_Video_Data.video_type != "7" && Recent_Live_Video_Data.video_type != "1")
                    {
                        MessageBox.Show("Live class has ended.", "Information");
                        return;
                    }
                }

                // Types "5", "0" and "7" ask the server for the resource's link with its id,
                // course id and tile id.
                if (Recent_Live_Video_Data.video_type == "5" || Recent_Live_Video_Data.video_type == "0" || Recent_Live_Video_Data.video_type == "7")
                {
                    API_Response Resource_Meta_Info_Responce = API_Manager.Get_Resource_Meta_Info(Recent_Live_Video_Data.id, Recent_Live_Video_Data.payload.course_id, Recent_Live_Video_Data.payload.tile_id, "video");

                    if (Resource_Meta_Info_Responce.status)
                    {
                        Video_URL = (Resource_Meta_Info_Responce.data as Resource_Meta_Info).link;
                    }
                    else
                    {
                        // When the link request fails while online, the method returns silently
                        // unless the message contains "logged", which forces a logout.
                        if (Helper.Check_Internet_Connection())
                        {
                            if (Resource_Meta_Info_Responce.message.ToLower().Contains("logged"))
                            {
                                MessageBox.Show(Resource_Meta_Info_Responce.message, "", MessageBoxButton.OK);
                                Forced_Log_Out();
                            }

                            return;
                        }
                        else
                        {
                            MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information");

                            return;
                        }
                    }
                }
                else if (Recent_Live_Video_Data.video_type == "4" || Recent_Live_Video_Data.video_type == "1")
                {
                    // Types "4" and "1" with status "0" show the start-time messages and do not
                    // play.
                    if (Recent_Live_Video_Data.live_status == "0")
                    {
                        if (DateTimeOffset.FromUnixTimeSeconds(Int64.Parse(Recent_Live_Video_Data.start_date)) < DateTime.Now)
                        {
                            MessageBox.Show("Live class has not yet started.");
                            return;
                        }

                        string MsgStr = "Live class has not yet started. Will be live on ";
                        if (string.IsNullOrWhiteSpace(Recent_Live_Video_Data.live_on))
                        {
                            var ChnageTime = DateTimeOffset.FromUnixTimeSeconds(Int64.Parse(Recent_Live_Video_Data.start_date));
                            ChnageTime = ChnageTime.AddHours(5.0);
                            ChnageTime = ChnageTime.AddMinutes(30.0);
                            MessageBox.Show(MsgStr + ChnageTime.ToString("dd-MMM-yyyy hh:mm tt"), "Information");
                        }
                        else
                        {
                            var ChnageTime = DateTimeOffset.FromUnixTimeSeconds(Int64.Parse(Recent_Live_Video_Data.live_on));
                            ChnageTime = ChnageTime.AddHours(5.0);
                            ChnageTime = ChnageTime.AddMinutes(30.0);
                            MessageBox.Show(MsgStr + ChnageTime.ToString("dd-MMM-yyyy hh:mm tt"), "Information");
                        }
                        return;
                    }
                    else
                    {
                        // If not convert to Youtube video link
                        if (!Video_URL.Contains("youtube"))
                        {
                            // A bare value without "youtube" is treated as a video id and appended
                            // to a YouTube watch address.
                            Video_URL = "https://www.youtube.com/watch?v=" + Video_URL;
                        }
                    }
                }

                Is_Live_Video = false;

                // The player runs in live mode when live_status is "1" or the type is "4"; every
                // other item plays as recorded.
                if (Recent_Live_Video_Data.live_status == "1" || Recent_Live_Video_Data.video_type == "4")
                {
                    Is_Live_Video = true;
                }
                else
                {
                    Is_Live_Video = false;
                }

                // If Ivs before 11 at time open new window
                if (Recent_Live_Video_Data.video_type == "11" && Recent_Live_Video_Data.live_status == "1" || Recent_Live_Video_Data.video_type == "8" && Recent_Live_Video_Data.file_url != "")
                {

                    // Both players take the same arguments, including the mobile number twice, the
                    // chat node, the DRM values, the bottom-menu settings and the whole item.
                    IVSPlayer Video_Player_Window = new IVSPlayer(Recent_Live_Video_Data.title, Video_URL, User_Profile_Details.mobile, this, Is_Live_Video, User_Profile_Details.mobile, User_Profile_Details.name, User_Profile_Details.id, Recent_Live_Video_Data.chat_node,  Recent_Live_Video_Data.id, Recent_Live_Video_Data.payload.course_id, Recent_Live_Video_Data.is_chat_locked == "1", Recent_Live_Video_Data.is_drm, Recent_Live_Video_Data.vdc_id, null, null,Bottom_menu,Recent_Live_Video_Data, Recent_Live_Video_Data.payload.tile_id);
                    Video_Player_Window.Owner = this;
                    Video_Player_Window.Topmost = true;
                    // The player can send PDFs and links back to the dashboard, and its
                    // end-session event reopens the live-classes tab.
                    Video_Player_Window.On_savepdf_toDashBoard += openPDF_File;
                    Video_Player_Window.On_saveLink_toDashBoard += openWebLink_File;
                    Video_Player_Window.End_session_ClickOnLiveClassTab += Video_Player_End_session_ClickOnLiveClassTab1;
                    // Current_Open_Window points at the player only while its modal dialog is
                    // open, and it is cleared once ShowDialog returns.
                    Current_Open_Window = Video_Player_Window;
                    Video_Player_Window.ShowDialog();
                    Current_Open_Window = null;
                }
                else
                {

                    Video_Player Video_Player_Window = new Video_Player(Recent_Live_Video_Data.title, Video_URL, User_Profile_Details.mobile, this, Is_Live_Video, User_Profile_Details.mobile, User_Profile_Details.name, User_Profile_Details.id, Recent_Live_Video_Data.chat_node, Recent_Live_Video_Data.id, Recent_Live_Video_Data.payload.course_id, Recent_Live_Video_Data.is_chat_locked == "1", Recent_Live_Video_Data.is_drm, Recent_Live_Video_Data.vdc_id, null, null,Bottom_menu,Recent_Live_Video_Data, Recent_Live_Video_Data.payload.tile_id);
                    Video_Player_Window.Owner = this;
                    Video_Player_Window.Topmost = true;
                    Video_Player_Window.On_savepdf_toDashBoard += openPDF_File;
                    Video_Player_Window.On_saveLink_toDashBoard += openWebLink_File;
                    Video_Player_Window.End_session_ClickOnLiveClassTab += Video_Player_End_session_ClickOnLiveClassTab1;


                    Current_Open_Window = Video_Player_Window;
                    // Type "1" opens Video_Player with the chat hidden and its column width set to
                    // zero.
                    if (Recent_Live_Video_Data.video_type == "1")
                    {
                        Video_Player_Window.Chat_Area.Visibility = Visibility.Collapsed;
                        Video_Player_Window.Grid_Column_Chat_Area.Width = new GridLength(0);
                        Video_Player_Window.Chat_Main_Areas.Visibility = Visibility.Collapsed;
                    }
                    Video_Player_Window.ShowDialog();
                    Current_Open_Window = null;
                    // Video_Player_Error is read after the player closes. Any non-empty value
                    // gives a message, worded by whether the internet check passes.
                    if (!string.IsNullOrWhiteSpace(Video_Player_Error))
                    {
                        if (Helper.Check_Internet_Connection())
                        {
                            MessageBox.Show("Unable to play video. Unable to get video data. Please try after sometime.");
                        }
                        else
                        {
                            MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information");
                        }

                        return;
                    }
                }
            }));
        }

        /// <summary>
        /// When a player's end-session event fires, this reruns the live-classes tab handler with
        /// null arguments.
        /// </summary>
        private void Video_Player_End_session_ClickOnLiveClassTab1(object sender, EventArgs e)
        {
            Grid_Live_Classes_MouseDown(null, null);
        }
        #endregion

        #region Load Dashboards

        /// <summary>
        /// Opens the shop home: it resets the menus and the window stack, checks both content
        /// endpoints, then starts a loading worker whose DoWork builds the tiles and filters.
        /// </summary>
        private void Grid_Shop_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Shop_Course_Search.Visibility = Visibility.Visible;

            // check if shop is open in current tab next time it will be treated as seperate tab

            if (Display_Windows.Count == 1 || Display_Windows.Count == 0)
            {
                // A back button is shown only when more than one window is stacked.
                Back_Button.Visibility = Visibility.Hidden;
            }
            else
            {
                Back_Button.Visibility = Visibility.Visible;
            }

            // Reset Menu
            Reset_Menu_Color();

            // Select Menu
            Shop.Is_Selected = true;

            Reset_pdf_UI();

            Page_Heading.Text = "Home";

            // First Clear Windows
            Display_Windows.Clear();

            // Clear Tiles
            Tiles_Area.Children.Clear();

            // The collection is forced right after the displayed windows and tiles are dropped.
            GC.Collect();

            // The window layer counter goes back to zero, since the stack was just cleared.
            Current_Layer = 0;

            Grid_Shop_Clicked = true;

            API_Response Categories_Responce = new API_Response() { status = false };
            API_Response Categories_Responce1 = new API_Response() { status = false };
            // Both requests run on the UI thread before the worker starts.
            // Load_Dashboards_Home_DoWork requests them again.
            Dispatcher.Invoke(new Action(() =>
            {
                Categories_Responce1 = API_Manager.Get_web_data_Content();
                Categories_Responce = API_Manager.Get_Master_Hit_Content();
                // A failure of either request is checked here. Online with a "logged" message in
                // either one, the first response's message is shown and the user is logged out.
                if (!Categories_Responce1.status || !Categories_Responce.status)
                {
                    if (Helper.Check_Internet_Connection())
                    {
                        if (Categories_Responce1.message.ToLower().Contains("logged") || Categories_Responce.message.ToLower().Contains("logged"))
                        {
                            MessageBox.Show(Categories_Responce1.message, "", MessageBoxButton.OK);
                            Forced_Log_Out();

                            return;
                        }
                    }
                    else
                    {
                        // The offline warning is skipped for the offline build, but the method
                        // still returns without opening the shop.
                        if (!App.Offline_Application)
                        {
                            MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information");
                        }

                        return;
                    }
                }
            }));

            try
            {
                LoadingBackgroundWorker Load_Dashboards_Home_BackgroundWorker = new LoadingBackgroundWorker();
                Load_Dashboards_Home_BackgroundWorker.Owner = this;
                Load_Dashboards_Home_BackgroundWorker.DoWork += Load_Dashboards_Home_DoWork;
                Load_Dashboards_Home_BackgroundWorker.RunWorkerComplete += Load_Dashboards_Home_RunWorkerComplete;

                Load_Dashboards_Home_BackgroundWorker.Show();
                // These run after Show, so the security message and the tile row are hidden once
                // the loading worker's window has been shown.
                Security_Message_Area.Visibility = Visibility.Hidden;

                Grid_Row_Tiles_Area.Height = new GridLength(0);
            }
            catch (Exception ex) { }

        }

        /// <summary>
        /// Clears the selection state of the five menu entries and hides the shop's course combo
        /// and filter.
        /// </summary>
        private void Reset_Menu_Color()
        {
            My_Library.Is_Selected = false;
            Shop.Is_Selected = false;
            Live_Classes.Is_Selected = false;
            Live_Test.Is_Selected = false;
            Grid_Chat.Is_Selected = false;

            Shop_ComboCourse_Search.Visibility = Visibility.Collapsed;
            Hide_Shop_Filter();
        }

        private void Hide_Shop_Filter()
        {
            // A zero column width hides the filter column as well as the button.
            Shop_Filter_Grod_Row.Width = new GridLength(0);
            Filter_Button.Visibility = Visibility.Hidden;
        }

        private void Show_Shop_Filter()
        {
            // The filter column gets 50 units, but the button stays collapsed when the server's
            // filter flag is "0".
            Shop_Filter_Grod_Row.Width = new GridLength(50);

            if(Bottom_menu.filter == "0")
            {
                Filter_Button.Visibility = Visibility.Collapsed;

            }
            else
            {

                Filter_Button.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Empty handler, subscribed so the worker has a completion target.
        /// </summary>
        private void Load_Dashboards_Home_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            
        }

        /// <summary>
        /// Loads master content and applies it. The cached copy is used when present; otherwise the
        /// request result is cached after the first successful load.
        /// </summary>
        private void Load_Dashboards_Home_DoWork(object sender, DoWorkEventArgs e)
        {
            #region "Get_Categories"
           
            API_Response Categories_Responce = new API_Response() { status = false };
            API_Response Master_Web = new API_Response();
            Master_Web.status = false;

            if (App.Cache_Management.Master_Hit_Content_Data == null)
            {
                Categories_Responce = API_Manager.Get_Master_Hit_Content();
               // The web-data request runs on every load, even when master content comes from the
               // cache. Only the first comma-separated domain is used: "d1,d2" becomes "d1/", or
               // "d1webstaging/" in staging. Without web data (offline, or a failed request) the
               // web address stays as it was.
               string domain = (API_Manager.Get_web_data_Content().data as Master_web_data)?.domain?.Split(',')[0];
                if (domain != null && App.Staging)
                {
                    API_Manager.BASE_WEB_URL = domain + "webstaging/";
                }
                else if (domain != null)
                {
                    API_Manager.BASE_WEB_URL = domain + "/";
                }


            }
            else
            {
                // The cached data is wrapped as a successful response so the same path below
                // handles both sources.
                Categories_Responce.status = true;
                Categories_Responce.data = App.Cache_Management.Master_Hit_Content_Data;
                string domain = (API_Manager.Get_web_data_Content().data as Master_web_data)?.domain?.Split(',')[0];
                if (domain != null && App.Staging)
                {
                    API_Manager.BASE_WEB_URL = domain + "webstaging/";
                }
                else if (domain != null)
                {
                    API_Manager.BASE_WEB_URL = domain + "/";
                }
            }

            // Everything after the requests touches controls and shared fields, so it runs through
            // the dispatcher.
            Dispatcher.Invoke(new Action(() =>
            {
                if (!Categories_Responce.status)
                {
                    if (Helper.Check_Internet_Connection())
                    {
                        if (Categories_Responce.message.ToLower().Contains("logged"))
                        {
                            MessageBox.Show(Categories_Responce.message, "", MessageBoxButton.OK);
                            Forced_Log_Out();
                        }

                        return;
                    }
                    else
                    {
                        MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information");

                        return;
                    }
                }

                // Null data with a success status shows the server message and stops.
                if (Categories_Responce.data != null)
                {
                    Master_Hit_Content_Data Master_content = Categories_Responce.data as Master_Hit_Content_Data;
                    if (App.Cache_Management.Master_Hit_Content_Data == null)
                    {
                        // Only the first successful result is cached; later loads reuse it and
                        // never refresh it.
                        App.Cache_Management.Master_Hit_Content_Data = Master_content;
                    }

                    // These fields feed later handlers: Main_Categories and All_Course_Types are
                    // read by the tile click handler, and settings supplies the Zoom keys.
                    Main_Categories = Master_content.master_cat;
                    All_Categories = Master_content.all_cat;
                    All_Course_Types = Master_content.course_type_master;

                    settings = Master_content.settings;

                    Bottom_menu = settings.bottom;

                    App.IsLayoutHorizontal = Bottom_menu.layout_type;

                    App.Downloads = Bottom_menu.downloads;

                    Left_menu = settings.left_menu;

                    App.isPinEnable = Left_menu.chat_pin_unpin;

                    App.isDeleteButtonEnable = settings.left_menu.course_delete;

                    App.isSubjectLayoutGrid = settings.left_menu.gridview_subject;

                    App.in_app_pdf_download = settings.left_menu.in_app_downloads;

                    App.live_Class_Feedback = settings.left_menu.live_class_feedback;

                    App.disable_pdf_download = settings.left_menu.disable_pdf_download;

                    // A flag value of "0" collapses the matching control. Other values leave its
                    // visibility as it was.
                    if (Bottom_menu.create_test == "0")
                    {
                        Grid_Create_Test.Visibility = Visibility.Collapsed;
                    }

                    if (Bottom_menu.batch_course == "0")
                    {
                        Batch_Cources.Visibility = Visibility.Collapsed;
                    }

                    if (Bottom_menu.filter == "0")
                    {
                        Filter_Button.Visibility = Visibility.Collapsed;
                    }

                    // Live test is collapsed on "0". On "1" it gets a 130-unit row, except for app
                    // id "540", which leaves the row unchanged.
                    if (Bottom_menu.live_test == "0")
                    {
                        Live_Test.Visibility = Visibility.Collapsed;
                        live_test_row.Height = new GridLength(0);
                    }
                    else if (Bottom_menu.live_test == "1"  && App.clientdetails.appid != "540") 
                    {
                        live_test_row.Height = new GridLength(130);
                        Live_Test.Visibility = Visibility.Visible;
                    }

                    if (Bottom_menu.is_free_course == "0")
                    {
                        Free_Cources.Visibility = Visibility.Collapsed;
                    }

                    if (Bottom_menu.is_paid_course == "0")
                    {
                         Paid_Cources.Visibility = Visibility.Collapsed;
                    }

                    // For app id "535", no course type is selected, no tiles are built and the
                    // preference combo is not loaded.
                    if (App.clientdetails.appid != "535")
                    {
                        // The first course type becomes the selection, so a tile click only
                        // reloads when it picks a different type.
                        Selected_Course_Type = All_Course_Types.FirstOrDefault();


                        List<MasterCat> Temp_Main_Categories = Main_Categories.ToList();

                        // Tiles are built only for online builds. The preference combo is loaded
                        // in both cases.
                        if (!App.Offline_Application)
                        {
                            Display_Shop_Tiles();
                        }
                        // By Default Course Type Selected is All so call method on all
                        Load_Prefrence_Combo_Box(Temp_Main_Categories);

                    }

                }
                else
                {
                    MessageBox.Show(Categories_Responce.message, "", MessageBoxButton.OK);

                    return;
                }

                if (App.clientdetails.appid != "535")
                {
                    Hide_Top_Filters();
                    Shop_Course_Search.Visibility = Visibility.Visible;
                    Exams_combo_box.Visibility = Visibility.Visible;
                    Prefrences_combo_box.Visibility = Visibility.Visible;
                    Exam_Type_combo_box.Visibility = Visibility.Visible;

                    var FirstMainCategory = Main_Categories.FirstOrDefault();
                    // When the first main category is hidden, the preference combo is hidden. The
                    // code then finds that category's top-level child (parent_id "0").
                    if (FirstMainCategory.app_hide == "1")
                    {
                        Prefrences_combo_box.Visibility = Visibility.Collapsed;
                        foreach (AllCat C in All_Categories)
                        {
                            if (C.master_id == FirstMainCategory.id && C.parent_id == "0")
                            {
                                // If that top-level category is hidden too, both exam combos are
                                // hidden. Only the first matching category is checked, because the
                                // loop breaks after it.
                                if (C.app_hide == "1")
                                {
                                    Exam_Type_combo_box.Visibility = Visibility.Collapsed;
                                    Exams_combo_box.Visibility = Visibility.Collapsed;
                                    return;
                                }
                                break;
                            }
                        }
                    }
                }


            }));
            #endregion
        }

        /// <summary>
        /// Rebuilds one tile button per course type in Tiles_Area. The field Shop_Tile_Button is
        /// left holding the last button created.
        /// </summary>
        private void Display_Shop_Tiles()
        {
            #region "Tiles"
            // The rebuild is skipped when the tile count already equals the number of course
            // types. For example, three types with three tiles returns at once, and the heading is
            // left unchanged.
            if (All_Course_Types.Count == Tiles_Area.Children.Count)
                return;
            Tiles_Area.Children.Clear();
            Page_Heading.Text = "Home";

            if (All_Course_Types.Count != 0)
            {
                foreach (CourseTypeMaster course_type in All_Course_Types)
                {
                    Shop_Tile_Button = new Button();
                    Shop_Tile_Button.Tag = course_type;
                    Shop_Tile_Button.Content = course_type.name;
                    Shop_Tile_Button.Cursor = Cursors.Hand;
                    // Buttons take the Tile_Button_Style resource. FindResource throws if it
                    // cannot be found.
                    Shop_Tile_Button.Style = FindResource("Tile_Button_Style") as Style;
                    Shop_Tile_Button.Click += Shop_Tile_Button_Click;

                    Tiles_Area.Children.Add(Shop_Tile_Button);
                }
            }

            // The tile row is 40 units tall when at least one tile exists and collapsed to zero
            // otherwise.
            Grid_Row_Tiles_Area.Height = Tiles_Area.Children.Count > 0 ? new GridLength(40) : new GridLength(0);
            #endregion
        }

        /// <summary>
        /// Handles a course type chosen either by a tile button, via its Tag, or by passing a
        /// CourseTypeMaster as sender from the combo path. In both cases it selects the type,
        /// reloads courses when it changed, and syncs the preference combo.
        /// </summary>
        private void Shop_Tile_Button_Click(object sender, RoutedEventArgs e)
        {
#region "Methods"
            if (sender != null)
            {
                if (sender is Button)
                {
                    Reset_Tile();

                    Button Tile_Button = sender as Button;

                    CourseTypeMaster Tile_type = Tile_Button.Tag as CourseTypeMaster;

                    // The type's cat_type is stored app-wide before anything else, even when the
                    // same tile is clicked again.
                    App.Cat_Type = Tile_type.cat_type;

                    // Select Category which is assigned in Tile button in Prefrences Drop down
                    int category_Index = Main_Categories.FindIndex(s => s.id == Tile_type.master_category_id);

                    // Select from All course types list based on Tile button click
                    if ((Selected_Course_Type as CourseTypeMaster) != ((sender as Button).Tag as CourseTypeMaster))
                    {
                        // Changing the type drops book_List_Viewer so the course list is rebuilt
                        // for the new type.
                        Selected_Course_Type = (Tile_Button.Tag as CourseTypeMaster);
                        // reset course list manager
                        book_List_Viewer = null;

                        // View types "5", "4" and "2", and "0" with a course id other than "0",
                        // open that course directly. They return before the preference combo is
                        // updated.
                        if(Selected_Course_Type.view_type == "5" || Selected_Course_Type.view_type == "4" || Selected_Course_Type.view_type == "2")
                        {
                            Get_direct_course_details(Selected_Course_Type.course_id);
                            return;
                        }
                        if(Selected_Course_Type.view_type == "0" && Selected_Course_Type.course_id != "0")
                        {
                            Get_direct_course_details(Selected_Course_Type.course_id);
                            return;
                        }

                        // Filters are cleared before the new list loads, so earlier selections do
                        // not carry over to another type.
                        Shop_Filters?.Reset_Filter_Selection();

                        // for book list viewer
                        Is_Shop_Book_Refreshing_Needed = true;

                        Get_Course_List_With_Filters();
                    }

                    if(category_Index == -1)
                    {
                        Prefrences_combo_box.SelectedIndex = 0;
                    }
                    else
                    {
                        Prefrences_combo_box.SelectedIndex = category_Index;
                    }

                    // The clicked tile's border is set to zero.
                    Tile_Button.BorderThickness = new Thickness(0);
                    return;
                }
                // Else if from combo box
                else
                {
                    Reset_Tile();
                    // Here the sender must be a CourseTypeMaster. Unlike the tile path, this path
                    // never opens a course directly by view type.
                    CourseTypeMaster Combo_type = sender as CourseTypeMaster;

                    App.Cat_Type = Combo_type.cat_type;

                    // Select Category which is assigned in Tile button in Prefrences Drop down
                    int category_Index = Main_Categories.FindIndex(s => s.id == Combo_type.master_category_id);

                    // Select from All course types list based on Tile button click
                    if ((Selected_Course_Type as CourseTypeMaster) != (sender as CourseTypeMaster))
                    {
                        Selected_Course_Type = (sender as CourseTypeMaster);
                        // reset course list manager
                        book_List_Viewer = null;

                        Shop_Filters?.Reset_Filter_Selection();

                        // for book list viewer
                        Is_Shop_Book_Refreshing_Needed = true;

                        Get_Course_List_With_Filters();
                    }

                    if (category_Index == -1)
                    {
                        Prefrences_combo_box.SelectedIndex = 0;
                    }
                    else
                    {
                        Prefrences_combo_box.SelectedIndex = category_Index;
                    }

                    // When any course type shares the chosen master category, a one-unit border
                    // goes on the button held by Shop_Tile_Button.
                    foreach (CourseTypeMaster Course_Type in All_Course_Types)
                    {
                        if (Course_Type.master_category_id == Combo_type.master_category_id)
                        {
                            Shop_Tile_Button.BorderThickness = new Thickness(1);
                            return;
                        }
                    }
                } 
            }
#endregion
        }

        #endregion
    }
}
