/*
 * Handles the dashboard's actions for playback and for test series, both objective and subjective.
 * Each action reads the selected item from Current_Selected_Stream or Current_Selected_folder, and
 * several handlers come in stream and folder twins with the same logic. Online tests build a
 * Hashtable of user, course and test fields, serialize it to JSON, encrypt it with
 * Crypto.AES_ENCRYPT_FOR_PAYMENT and pass it as the data query value of a page opened in
 * Create_Test_Window. Subjective results share state across calls: the marks load stores
 * subjective_Test_Model and video_token, and the checked-copy and discussion-video handlers read
 * them later. Child windows are mostly modal, and while one is open Current_Open_Window often
 * points to it.
 */
using Emoji.Wpf;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using WelneNia.Controls;
using WelneNia.Models;
using WelneNia.Partial_View;
using WelneNia.Properties;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using Cursors = System.Windows.Input.Cursors;
using FileResult = WelneNia.Models.FileResult;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxResult = System.Windows.MessageBoxResult;
using Point = System.Windows.Point;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Dashboard_Window.xaml
    /// </summary>
    public partial class Dashboard_Window : Window
    {
        /// <summary>
        /// Opens a PDF link raised through On_savepdf_toDashBoard. The link is read from
        /// App.chat_message_PDF_URL, not from sender or e, so the player must store it there before
        /// raising the event.
        /// </summary>
        private void openPDF_File(object sender, EventArgs e)
        {
            var text = App.chat_message_PDF_URL;
            // URL-decodes the stored text, for example "a%20b.pdf" becomes "a b.pdf", and keeps
            // the decoded form in the PDF_Downloading_Link field.
            PDF_Downloading_Link = HttpUtility.UrlDecode(text);

            // Blank text, or a string that does not parse as an absolute URI, stops here with a
            // message before any window opens or any flag changes. A relative path such as
            // "files/a.pdf" fails this test.
            if (string.IsNullOrWhiteSpace(PDF_Downloading_Link) || !Uri.TryCreate(PDF_Downloading_Link, UriKind.Absolute, out Uri pdfUri))
            {
                MessageBox.Show("No PDF Data found.", "Information", MessageBoxButton.OK);
                return;
            }
            // Set only after the link is validated, so a rejected link leaves chat_Save_PDF as it
            // was.
            chat_Save_PDF = true;
            // The progress window is shown non-modally, so this method goes on to start the
            // download. Owner ties the window to the dashboard.
            PDF_Downloader_And_Displayer = new Loading_With_Progress() { Owner = this,Topmost=true };
            PDF_Downloader_And_Displayer.Show();

            using (WebClient Client = new WebClient())
            {
                // Both handlers are attached before the download starts, so no progress or
                // completion event is missed.
                Client.DownloadProgressChanged += Client_DownloadProgressChanged;
                Client.DownloadFileCompleted += Client_DownloadFileCompleted;
                // DownloadFileAsync returns at once, and progress and completion arrive through
                // the two handlers. The decoded link was already parsed as an absolute URI above.
                Client.DownloadFileAsync(pdfUri, Temp_PDF_File_Path);
            }
        }

        /// <summary>
        /// Plays Current_Selected_Stream on one of three paths chosen from its video_type and
        /// status: a Zoom meeting, IVSPlayer or Video_Player. Everything runs inside
        /// Dispatcher.Invoke. That call runs the delegate on the UI thread and blocks the calling
        /// thread until the delegate finishes, including the time a modal player stays open.
        /// </summary>
        private void Start_Video_Player_Through_Background_Worker()
        {
            Dispatcher.Invoke(delegate
            {
                // The selection is read once into a local, so the rest of the delegate keeps using
                // one stream even if the field changes while a dialog is open.
                var curret_Stream = Current_Selected_Stream;
                var stream_url = curret_Stream.file_url;
                // Stores the user name and id on App before branching, because the Zoom branch
                // reads App.User_Name back below.
                App.User_Name = User_Profile_Details.name;
                App.User_ID = User_Profile_Details.id;
                // Type "9" is the Zoom branch, and it always returns, whichever way the meeting is
                // opened.
                if (curret_Stream.video_type == "9")
                {
                    // New zoom - check if SDK is available, otherwise fallback to web browser
                    if (ZoomMeetingLauncher.IsAvailable())
                    {
                        // Both keys come from the settings menu data. A null at any step of the
                        // chain gives an empty string instead of an exception.
                        string zoomAccessKey = settings?.left_menu?.zoom_detail?.access_key ?? "";
                        string zoomSecretKey = settings?.left_menu?.zoom_detail?.secret_key ?? "";

                        // Get user info for SDK
                        string zoomUserName = App.User_Name ?? "WelneNia User";
                        string zoomEmail = ""; // Email not available
                        string zoomPassword = ""; // Password not available

                        // Null meeting fields are turned into empty strings, so the launcher never
                        // receives null for them.
                        ZoomMeetingLauncher.LaunchMeeting(
                            meetingId: curret_Stream.zoom_meeting_id ?? "",
                            passcode: curret_Stream.zoom_meeting_passcode ?? "",
                            sdkToken: curret_Stream.zoom_sdk_token ?? "",
                            userName: zoomUserName,
                            sdkKey: zoomEmail,
                            zakToken: zoomPassword,
                            zoomAccessKey: zoomAccessKey,
                            zoomSecretKey: zoomSecretKey,
                            joinUrl: curret_Stream.join_url ?? ""
                        );
                    }
                    else
                    {
                        // Without the SDK, the join URL opens in an in-app web viewer as a modal
                        // dialog.
                        var web = new Web_Link_Viewer("zoom meeting", curret_Stream.join_url, false)
                        {
                            Topmost = true,
                        };
                        web.ShowDialog();
                    }
                    return;
                }

                // Goes to IVSPlayer when the type is "11" with live_status "1", or the type is "8"
                // with a file_url other than "". Example: type "11" with live_status "0" fails
                // both tests and falls through to Video_Player.
                if ((curret_Stream.video_type == "11" && curret_Stream.live_status == "1") || (curret_Stream.video_type == "8" && curret_Stream.file_url != ""))
                {
                    
                    // This player gets the stream's own file_url and takes the course id from the
                    // stream payload. Video_Player below gets Current_Playing_Video_URL and the
                    // course id from Course_Details instead.
                    var live_Vod_Player = new IVSPlayer(curret_Stream.title, stream_url, User_Profile_Details.mobile,
                        this, curret_Stream.is_live == "1", User_Profile_Details.mobile, User_Profile_Details.name,
                        User_Profile_Details.id, curret_Stream.chat_node, curret_Stream.id, curret_Stream.payload.course_id,
                        curret_Stream.is_chat_locked == "1", curret_Stream.is_drm, curret_Stream.vdc_id, (string)null,
                        curret_Stream, Bottom_menu, (Live_Video_Data_New)null, curret_Stream.payload.tile_id)
                    {
                        Owner = this,
                        Topmost=true,

                    };
                    // The PDF, link and end-session events are routed back to dashboard handlers.
                    // These subscriptions must be made before ShowDialog, which blocks until the
                    // player closes.
                    live_Vod_Player.On_savepdf_toDashBoard += openPDF_File;

                    live_Vod_Player.On_saveLink_toDashBoard += openWebLink_File;
                    live_Vod_Player.End_session_ClickOnLiveClassTab += Video_Player_End_session_ClickOnLiveClassTab1;
                    // Current_Open_Window holds the player only while its dialog is open and is
                    // cleared right after ShowDialog returns.
                    Current_Open_Window = live_Vod_Player;
                    live_Vod_Player.ShowDialog();
                    Current_Open_Window = null;
                    return;
                }

                // Default path for every other type. It uses Current_Playing_Video_URL and the
                // course id from Course_Details.
                var player = new Video_Player(curret_Stream.title, Current_Playing_Video_URL, User_Profile_Details.mobile,
                    this, curret_Stream.is_live == "1", User_Profile_Details.mobile, User_Profile_Details.name,
                    User_Profile_Details.id, curret_Stream.chat_node, curret_Stream.id, Course_Details.course_detail.id,
                    curret_Stream.is_chat_locked == "1", curret_Stream.is_drm, curret_Stream.vdc_id,
                    curret_Stream.extra_params.vod_chat, curret_Stream, Bottom_menu, (Live_Video_Data_New)null,
                    curret_Stream.payload.tile_id)
                {
                    Owner = this,
                    Topmost = true
                };
                player.On_savepdf_toDashBoard += openPDF_File;

                player.On_saveLink_toDashBoard += openWebLink_File;
                player.End_session_ClickOnLiveClassTab += Video_Player_End_session_ClickOnLiveClassTab1;
                player.Topmost = true;
                player.Owner = this;

                Current_Open_Window = player;

                // Type "1" hides the chat panes and gives the chat column zero width, so the video
                // takes the whole row.
                if(curret_Stream.video_type=="1")
                {               
                    player.Chat_Area.Visibility = Visibility.Collapsed;
                    player.Grid_Column_Chat_Area.Width = new GridLength(0);
                    player.Chat_Main_Areas.Visibility = Visibility.Collapsed;
                }

                // The watch-time tiles are updated only after the dialog closes, because the
                // player's counters are read from it at that point.
                player.ShowDialog();
                Current_Open_Window = null;

                // Video_Player_Error is read as the player's outcome: a blank value means playback
                // went through and the matching tile is refreshed.
                if (string.IsNullOrWhiteSpace(Video_Player_Error))
                {
                    // Searches the tiles in book_Displayer for the one whose Tag matches the
                    // stream id. Each child is cast to Grid, and the tile's first child is taken
                    // as its Shop_Resource_Viewer.
                    foreach (Grid element in book_Displayer.Content_Holder.Children)
                    {
                        if (element.Tag == curret_Stream.id)
                        {
                            var ele = element.Children[0] as Shop_Resource_Viewer;
                            // Unlimited videos keep their tile text unchanged. For limited ones,
                            // total time is the sum of the two play counters and remaining time is
                            // Video_Validity. For example, counters of 120 and 30 seconds give
                            // "0:02:30", and a validity of 3600 gives "1:00:00".
                            if (!player.Is_Unlimited)
                            {
                                ele.tot_Vtime.Text = Get_Time_String_From_Seconds(
                                    float.Parse(player.videoPlayseconds2.ToString()) +
                                    float.Parse(player.videoPlayseconds.ToString()));
                                ele.rem_time.Text =
                                    Get_Time_String_From_Seconds(float.Parse((player.Video_Validity).ToString()));
                                // The remaining time is also written back to the stream model, and
                                // the loop stops at the first tile it updates.
                                curret_Stream.remaining_time = player.Video_Validity.ToString();
                                break;
                            }
                        }
                    }
                }
                

                // On an error, the message depends on a connectivity check, so a lost connection
                // is reported apart from a data failure.
                if (!string.IsNullOrWhiteSpace(Video_Player_Error))
                {
                    if (Helper.Check_Internet_Connection())
                    {
                        MessageBox.Show("Unable to play video. Unable to get video data. Please try after sometime.",
                       "", MessageBoxButton.OK);
                    }
                    else
                    {
                        MessageBox.Show(
                        "Internet connection is lost. Please check your internet connection and try again.",
                        "Information", MessageBoxButton.OK);
                    }

                    return;
                }
            });
        }

        /// <summary>
        /// Folder twin of Start_Video_Player_Through_Background_Worker, reading
        /// Current_Selected_folder. It does not assign App.User_Name, so the Zoom display name is
        /// whatever an earlier call stored, or "WelneNia User" if none has.
        /// </summary>
        private void Start_Video_Player_Through_Folder_Background_Worker()
        {
            // Runs on the UI thread through Dispatcher.Invoke and blocks the caller until the
            // chosen dialog closes.
            Dispatcher.Invoke(delegate
            {
                var curret_folder = Current_Selected_folder;
                var stream_url = curret_folder.file_url;

                if (curret_folder.video_type == "9")
                {
                    // New zoom - check if SDK is available, otherwise fallback to web browser
                    if (ZoomMeetingLauncher.IsAvailable())
                    {
                        string zoomAccessKey = settings?.left_menu?.zoom_detail?.access_key ?? "";
                        string zoomSecretKey = settings?.left_menu?.zoom_detail?.secret_key ?? "";

                        // Get user info for SDK
                        string zoomUserName = App.User_Name ?? "WelneNia User";
                        string zoomEmail = ""; // Email not available
                        string zoomPassword = ""; // Password not available

                        // Meeting id and passcode go through ToString here, so non-string values
                        // on the folder model are accepted. Nulls become empty strings.
                        ZoomMeetingLauncher.LaunchMeeting(
                            meetingId: curret_folder.zoom_meeting_id?.ToString() ?? "",
                            passcode: curret_folder.zoom_meeting_passcode?.ToString() ?? "",
                            sdkToken: curret_folder.zoom_sdk_token ?? "",
                            userName: zoomUserName,
                            sdkKey: zoomEmail,
                            zakToken: zoomPassword,
                            zoomAccessKey: zoomAccessKey,
                            zoomSecretKey: zoomSecretKey,
                            joinUrl: curret_folder.join_url ?? ""
                        );
                    }
                    else
                    {
                        var web = new Web_Link_Viewer("zoom meeting", curret_folder.join_url, false)
                        {
                            Topmost = true,
                        };
                        web.ShowDialog();
                    }
                    return;
                }

                // Uses the same IVSPlayer test as the stream version: type "11" with live_status
                // "1", or type "8" with a non-empty file_url.
                if ((curret_folder.video_type == "11" && curret_folder.live_status == "1") || (curret_folder.video_type == "8" && curret_folder.file_url != ""))
                {
                    // Unlike the stream version, this IVSPlayer call passes
                    // Current_Playing_Video_URL and uses an overload without the
                    // Live_Video_Data_New argument.
                    var live_Vod_Player = new IVSPlayer(curret_folder.title, Current_Playing_Video_URL, User_Profile_Details.mobile,
                        this, curret_folder.is_live == "1", User_Profile_Details.mobile, User_Profile_Details.name,
                        User_Profile_Details.id, curret_folder.chat_node, curret_folder.id, curret_folder.payload.course_id,
                        curret_folder.is_chat_locked == "1", curret_folder.is_drm, curret_folder.vdc_id, (string)null,
                        curret_folder, Bottom_menu, curret_folder.payload.tile_id)
                    {
                        Owner = this,
                        Topmost = true,

                    };
                    live_Vod_Player.On_savepdf_toDashBoard += openPDF_File;

                    live_Vod_Player.On_saveLink_toDashBoard += openWebLink_File;
                    live_Vod_Player.End_session_ClickOnLiveClassTab += Video_Player_End_session_ClickOnLiveClassTab1;
                    Current_Open_Window = live_Vod_Player;
                    live_Vod_Player.ShowDialog();
                    Current_Open_Window = null;
                    return;
                }               

                // The folder overload puts the folder model before Bottom_menu and passes vod_chat
                // last.
                var player = new Video_Player(curret_folder.title, Current_Playing_Video_URL, User_Profile_Details.mobile,
                    this, curret_folder.is_live == "1", User_Profile_Details.mobile, User_Profile_Details.name,
                    User_Profile_Details.id, curret_folder.chat_node, curret_folder.id, Course_Details.course_detail.id,
                    curret_folder.is_chat_locked == "1", curret_folder.is_drm, curret_folder.vdc_id, curret_folder,
                    Bottom_menu, (Live_Video_Data_New)null, curret_folder.payload.tile_id, curret_folder.extra_params.vod_chat)
                {
                    Owner = this,
                    Topmost = true
                };
                player.On_savepdf_toDashBoard += openPDF_File;

                player.On_saveLink_toDashBoard += openWebLink_File;
                player.End_session_ClickOnLiveClassTab += Video_Player_End_session_ClickOnLiveClassTab1;
                player.Topmost = true;
                player.Owner = this;

                Current_Open_Window = player;

                if (curret_folder.video_type == "1")
                {
                    player.Chat_Area.Visibility = Visibility.Collapsed;
                    player.Grid_Column_Chat_Area.Width = new GridLength(0);
                    player.Chat_Main_Areas.Visibility = Visibility.Collapsed;
                }
                player.ShowDialog();
                Current_Open_Window = null;

                // Does the same tile refresh as the stream path, matched on the folder item's id
                // and skipped for unlimited videos.
                if (string.IsNullOrWhiteSpace(Video_Player_Error))
                {
                    foreach (Grid element in book_Displayer.Content_Holder.Children)
                    {
                        if (element.Tag == curret_folder.id)
                        {
                            var ele = element.Children[0] as Shop_Resource_Viewer;
                            if (!player.Is_Unlimited)
                            {
                                ele.tot_Vtime.Text = Get_Time_String_From_Seconds(
                                    float.Parse(player.videoPlayseconds2.ToString()) +
                                    float.Parse(player.videoPlayseconds.ToString()));
                                ele.rem_time.Text =
                                    Get_Time_String_From_Seconds(float.Parse((player.Video_Validity).ToString()));
                                curret_folder.remaining_time = player.Video_Validity.ToString();
                                break;
                            }
                        }
                    }
                }

                

                // The connectivity check picks between the two error messages before returning.
                if (!string.IsNullOrWhiteSpace(Video_Player_Error))
                {
                    if (Helper.Check_Internet_Connection())
                    {
                        MessageBox.Show("Unable to play video. Unable to get video data. Please try after sometime.",
                        "", MessageBoxButton.OK);
                    }
                    else
                    {
                        MessageBox.Show(
                        "Internet connection is lost. Please check your internet connection and try again.",
                        "Information", MessageBoxButton.OK);
                    }

                    return;
                }
            });
        }

        /// <summary>
        /// Formats seconds as hours:minutes:seconds, folding days into hours so the hours are not
        /// capped at 24. Example: 90061 seconds is 1 day, 1 hour, 1 minute and 1 second, giving
        /// "25:01:01", and 3725 gives "1:02:05". Only whole seconds are shown, so 59.9 appears as
        /// "0:00:59".
        /// </summary>
        private string Get_Time_String_From_Seconds(float Time)
        {
            var timeSpan = TimeSpan.FromSeconds(Time);
            return $"{(timeSpan.Hours + timeSpan.Days * 24)}:{timeSpan.Minutes:D2}:{timeSpan.Seconds:D2}";
        }       

        /// <summary>
        /// Forces a logout on the UI thread through the dispatcher, so the handler can be raised
        /// from any thread.
        /// </summary>
        private void Video_Player_End_session_ClickOnLiveClassTab(object sender, EventArgs e)
        {
            Dispatcher.Invoke(delegate
            {
                Forced_Log_Out();
            });
        }

        /// <summary>
        /// Opens the subjective test's answer-sheet upload page for Current_Selected_Stream. A
        /// blank lang_used is sent as "1", a blank state as "0", and first_attempt is always "1".
        /// </summary>
        private void Subjective_Test_Series_Controls_View_Rank(object sender, EventArgs e)
        {

            var current_stream = Current_Selected_Stream;
            // Hashtable keeps no insertion order, so the key order in the serialized JSON is not
            // fixed. Only the keys and values carry meaning.
            var result_Ranks = new Hashtable()
            {
                { "jwt", Properties.Settings.Default.CST_ID },
                {"user_id",User_Profile_Details.id },
                {"course_id" , Course_Details.course_detail.id },
                {"test_id" , current_stream.id },
                {"lang", (string.IsNullOrWhiteSpace(current_stream.lang_used )?"1":current_stream.lang_used) },
                { "state", (string.IsNullOrWhiteSpace(current_stream.state)?"0":current_stream.state) },
                { "test_type", current_stream.test_type },
                {"first_attempt","1" }
            };
            // The JSON is encrypted, and the resulting string is appended after data= in the page
            // address.
            var result = Crypto.AES_ENCRYPT_FOR_PAYMENT(JsonConvert.SerializeObject(result_Ranks));
            var newwindow = new Create_Test_Window(
                "https://portal.example/webstaging/web/liveTest/upload_answersheet_test_window?data=" + result)
            { Topmost = true };
            // The dashboard gives up Topmost while the modal page is open, so the child can stay
            // above it, and takes Topmost back once ShowDialog returns.
            Topmost = false;
            newwindow.Owner = this;
            newwindow.ShowDialog();
            Topmost = true;
        }

        /// <summary>
        /// Opens subjective marks only after the result date has passed. result_date holds Unix
        /// seconds and is compared in milliseconds against the current UTC time; for example, a
        /// result_date of "100" becomes 100000 ms.
        /// </summary>
        private void Subjective_Test_Series_Controls_Test_Marks(object sender, EventArgs e)
        {
            var current_stream = Current_Selected_Stream;

            DateTime d = DateTime.Now;
            d = d.ToUniversalTime();
            // A result_date that is not a whole number makes long.Parse throw, both in this check
            // and in the message below.
            if ((d.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds) >
                 (long.Parse(current_stream.result_date) * 1000))
            {
                // The API call runs in DoWork and the result window opens in RunWorkerComplete.
                // The loading dialog is shown modally in the meantime.
                var loading = new LoadingBackgroundWorker() { Owner = this };
                loading.DoWork += Subjective_test_marks_DoWork;
                loading.RunWorkerComplete += Subjective_test_marks_RunWorkerComplete;

                loading.ShowDialog();
            }
            else
            {
                // Before the result date, the UTC time from result_date is shifted forward by a
                // fixed five and a half hours. It is then shown as day, short month name, year and
                // 12-hour time with AM or PM.
                MessageBox.Show("Result will be available on " +
                    DateTimeOffset.FromUnixTimeSeconds(long.Parse(current_stream.result_date)).AddHours(5).AddMinutes(30).ToString("dd MMM,yyyy hh:mm tt"),
                   "Information", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Background step that fetches subjective results for the TestId field and the current
        /// user, not for the selected item's id. The response is passed on through e.Result.
        /// </summary>
        private void Subjective_test_marks_DoWork(object sender, DoWorkEventArgs e)
        {
            var result = API_Manager.Subjective_Result_api(TestId, User_Profile_Details.id);

            e.Result = result;
        }

        /// <summary>
        /// Stores the returned model in subjective_Test_Model before checking status. The
        /// checked-copy and discussion-video handlers therefore read whatever the last load
        /// returned.
        /// </summary>
        private void Subjective_test_marks_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {

            var response = e.Result as API_Response;
            var Mark_list = response.data as Subjective_test_Model;
            subjective_Test_Model = Mark_list;
            if (response.status)
            {
                try
                {
                    // If discussion_video is missing, the exception is swallowed and video_token
                    // keeps its previous value.
                    video_token = Mark_list.discussion_video.id;
                }
                catch
                {
                }
                // The result window's two buttons are wired to the discussion-video and
                // checked-copy handlers before the window is shown.
                var result_list = new Subjective_Result_Window(Mark_list);
                result_list.Discussion_Video_event += Subjective_Result_Window_Discussion_Video_event;
                result_list.Checked_Copy_event += Subjective_Result_Window_Checked_Copy_event;
                result_list.Topmost = true;
                result_list.Owner = this;

                Current_Open_Window = result_list;
                result_list.ShowDialog();
                Current_Open_Window = null;

            }
        }
       

        /// <summary>
        /// Folder twin of the marks handler. It uses the same date gate and the same DoWork and
        /// completion handlers, but reads result_date from Current_Selected_folder.
        /// </summary>
        private void Subjective_Test_Series_Controls_Test_Marks_Folder(object sender, EventArgs e)
        {
            var current_stream = Current_Selected_folder;

            DateTime d = DateTime.Now;
            d = d.ToUniversalTime();
            if ((d.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds) >
                 (long.Parse(current_stream.result_date) * 1000))
            {
                var loading = new LoadingBackgroundWorker() { Owner = this };
                loading.DoWork += Subjective_test_marks_DoWork;
                loading.RunWorkerComplete += Subjective_test_marks_RunWorkerComplete;

                loading.ShowDialog();
            }
            else
            {
                MessageBox.Show("Result will be available on " +
                    DateTimeOffset.FromUnixTimeSeconds(long.Parse(current_stream.result_date)).AddHours(5).AddMinutes(30).ToString("dd MMM,yyyy hh:mm tt"),
                   "Information", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Shows the checked answer copy from the last marks load. An empty or null solutions link
        /// gives a message instead.
        /// </summary>
        private void Subjective_Result_Window_Checked_Copy_event(object sender, EventArgs e)
        {
            var response = subjective_Test_Model;
            if (!String.IsNullOrEmpty(response.solutions))
            {
                // "#toolbar=0" is a PDF open parameter that asks the viewer to hide its toolbar.
                // The last argument here is true, while the answer-key viewers below pass false.
                var windows = new Web_Link_Viewer(response.test_series_name, response.solutions + "#toolbar=0", true) { Topmost = true };
                windows.Owner = this;
                Current_Open_Window = windows;
                windows.ShowDialog();
                Current_Open_Window = null;
            }
            else
            {
                MessageBox.Show("Checked Copy not Found", "Information", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Needs video_token from the last result load. The API call only gates on status; playback
        /// uses discussion_video.file_url. Title, chat and course values come from
        /// Current_Selected_Stream even when the result was opened from a folder; from the Live
        /// Tests tab no stream may be selected, and then they are left empty (the video has no chat).
        /// </summary>
        private void Subjective_Result_Window_Discussion_Video_event(object sender, EventArgs e)
        {
            if (video_token == null)
            {
                MessageBox.Show("File Not Found.", " Information", MessageBoxButton.OK);
                return;
            }
            // The API call runs on the UI thread. A false status returns without showing any
            // message.
            var Mark_list = API_Manager.Subjective_Video_api(TestId, User_Profile_Details.id, video_token);
            if (Mark_list.status)
            {
                var response = Mark_list.data as subjective_video_data;
                var videoUrl = response.video;
                if (subjective_Test_Model.discussion_video != null)
                {
                    if (!string.IsNullOrEmpty(subjective_Test_Model.discussion_video.file_url))
                    {
                        // file_url is treated as a YouTube video id and appended to the watch URL;
                        // for the id "abc", the URL ends in watch?v=abc.
                        Current_Playing_Video_URL = @"https://www.youtube.com/watch?v=" + subjective_Test_Model.discussion_video.file_url;
                        var youtube_player = new YoutbeLive(Current_Selected_Stream?.title, Current_Playing_Video_URL, User_Profile_Details.mobile,
                        this, false, User_Profile_Details.mobile, User_Profile_Details.name,
                        User_Profile_Details.id, Current_Selected_Stream?.chat_node, Current_Selected_Stream?.id, Current_Selected_Stream?.payload?.course_id,
                        Current_Selected_Stream?.is_chat_locked == "1", Current_Selected_Stream?.is_drm, Current_Selected_Stream?.vdc_id,
                        null, null, Bottom_menu, null, Current_Selected_Stream?.payload?.tile_id)
                        {
                            Owner = this,
                            Topmost = true
                        };
                        // Routes the same events as the other players, subscribed before the
                        // blocking ShowDialog.
                        youtube_player.On_savepdf_toDashBoard += openPDF_File;

                        youtube_player.On_saveLink_toDashBoard += openWebLink_File;
                        youtube_player.End_session_ClickOnLiveClassTab += Video_Player_End_session_ClickOnLiveClassTab1;
                        Current_Open_Window = youtube_player;
                        youtube_player.ShowDialog();
                        Current_Open_Window = null;
                    }
                    else
                    {
                        MessageBox.Show("Video not Found.", "Information", MessageBoxButton.OK);
                    }
                }
                else
                {
                    MessageBox.Show("File not Found.", "Information", MessageBoxButton.OK);
                }


            }
            else
            {
                return;
            }

        }

        /// <summary>
        /// Opens the objective test's result page for Current_Selected_Stream. The payload matches
        /// the subjective rank handler, but the address starts from API_Manager.BASE_WEB_URL.
        /// </summary>
        private void Test_Series_Controls_View_Rank(object sender, EventArgs e)
        {
            var current_stream = Current_Selected_Stream;
            var result_Ranks = new Hashtable()
            {
                { "jwt", Properties.Settings.Default.CST_ID },
                {"user_id",User_Profile_Details.id },
                {"course_id" , Course_Details.course_detail.id },
                {"test_id" , current_stream.id },
                {"lang", (string.IsNullOrWhiteSpace(current_stream.lang_used )?"1":current_stream.lang_used) },
                { "state", (string.IsNullOrWhiteSpace(current_stream.state)?"0":current_stream.state) },
                { "test_type", current_stream.test_type },
                {"first_attempt","1" }
            };
            var result = Crypto.AES_ENCRYPT_FOR_PAYMENT(JsonConvert.SerializeObject(result_Ranks));
            var newwindow = new Create_Test_Window(API_Manager.BASE_WEB_URL + "web/LiveTest/result_window?data=" + result)
            { Topmost = true };
            Topmost = false;
            newwindow.Owner = this;
            newwindow.ShowDialog();
            Topmost = true;
        }

        /// <summary>
        /// Folder twin of the rank handler, reading Current_Selected_folder. The course id still
        /// comes from Course_Details.
        /// </summary>
        private void Test_Series_Folder_Controls_View_Rank(object sender, EventArgs e)
        {
            var current_stream = Current_Selected_folder;
            var result_Ranks = new Hashtable()
            {
                { "jwt", Properties.Settings.Default.CST_ID },
                {"user_id",User_Profile_Details.id },
                {"course_id" , Course_Details.course_detail.id },
                {"test_id" , current_stream.id },
                {"lang", (string.IsNullOrWhiteSpace(current_stream.lang_used )?"1":current_stream.lang_used) },
                { "state", (string.IsNullOrWhiteSpace(current_stream.state)?"0":current_stream.state) },
                { "test_type", current_stream.test_type },
                {"first_attempt","1" }
            };
            var result = Crypto.AES_ENCRYPT_FOR_PAYMENT(JsonConvert.SerializeObject(result_Ranks));
            var newwindow = new Create_Test_Window(API_Manager.BASE_WEB_URL + "web/LiveTest/result_window?data=" + result)
            { Topmost = true };
            Topmost = false;
            newwindow.Owner = this;
            newwindow.ShowDialog();
            Topmost = true;
        }

        /// <summary>
        /// Starts a test for Current_Selected_Stream. first_attempt is "1" only when state is
        /// exactly "", and every other state leaves it at "0". Example: state "" sends
        /// first_attempt "1" with state "0", and state "2" sends "0" with "2".
        /// </summary>
        private void Test_Series_Controls_Attempt_Now(object sender, EventArgs e)
        {
            var current_stream = Current_Selected_Stream;

            var first_attempt = "0";

            if (current_stream.state == "")
            {
                first_attempt = "1";
            }
            else
            {
                // For a non-empty state, end_date and is_reattempt must parse as integers, or
                // long.Parse throws before the window opens. Both branches keep first_attempt at
                // "0".
                if (App.Server_Time.ToUnixTimeSeconds() > long.Parse(current_stream.end_date))
                {
                    first_attempt = "0";
                }
                else if (long.Parse(current_stream.is_reattempt) > 0)
                {
                    first_attempt = "0";
                }
            }
            // This payload adds submission_type and appid to the fields the rank page sends.
            var attempt_now = new Hashtable()
            {
                { "jwt", Properties.Settings.Default.CST_ID },
                {"user_id",User_Profile_Details.id },
                {"course_id" , Course_Details.course_detail.id },
                {"test_id" , current_stream.id },
                {"lang", (string.IsNullOrWhiteSpace( current_stream.lang_used )?"1": current_stream.lang_used) },
                { "state", (string.IsNullOrWhiteSpace(current_stream.state)?"0":current_stream.state) },
                {"test_type", current_stream.test_type },
                {"submission_type",current_stream.submission_type },
                {"first_attempt",first_attempt },
                { "appid", App.clientdetails.appid }
            };
            var result = Crypto.AES_ENCRYPT_FOR_PAYMENT(JsonConvert.SerializeObject(attempt_now));
            // Only the attempt windows pass true as the second argument. test_Refresh is wired so
            // the dashboard reloads when the test window raises it.
            var newwindow = new Create_Test_Window(API_Manager.BASE_WEB_URL + "web/LiveTest/attempt_now_window?data=" + result,true);
            newwindow.test_Refresh += Create_Test_Window_test_Refresh;
            newwindow.Topmost = true;
            Topmost = false;
            newwindow.Owner = this;
            newwindow.ShowDialog();
            Topmost = true;
            
            // When the window reports Refresh_Needed, the local model's state becomes "1". The
            // next attempt on this item then takes the non-empty state path.
            if (newwindow.Refresh_Needed)
            {
                current_stream.state = "1";
            }
        }

        /// <summary>
        /// Folder twin of the attempt handler. It parses is_reattempt with int.Parse, so values
        /// outside the int range throw here.
        /// </summary>
        private void Test_Series_Folder_Controls_Attempt_Now(object sender, EventArgs e)
        {
            var current_stream = Current_Selected_folder;

            var first_attempt = "0";

            if (current_stream.state == "")
            {
                first_attempt = "1";
            }
            else
            {
                if (App.Server_Time.ToUnixTimeSeconds() > long.Parse(current_stream.end_date))
                {
                    first_attempt = "0";
                }
                else if (int.Parse(current_stream.is_reattempt) > 0)
                {
                    first_attempt = "0";
                }
            }
            var attempt_now = new Hashtable()
            {
                { "jwt", Properties.Settings.Default.CST_ID },
                {"user_id",User_Profile_Details.id },
                {"course_id" , Course_Details.course_detail.id },
                {"test_id" , current_stream.id },
                {"lang", (string.IsNullOrWhiteSpace( current_stream.lang_used )?"1": current_stream.lang_used) },
                { "state", (string.IsNullOrWhiteSpace(current_stream.state)?"0":current_stream.state) },
                {"test_type", current_stream.test_type },
                {"submission_type",current_stream.submission_type },
                {"first_attempt",first_attempt },
                { "appid", App.clientdetails.appid }
            };
            var result = Crypto.AES_ENCRYPT_FOR_PAYMENT(JsonConvert.SerializeObject(attempt_now));
            var newwindow = new Create_Test_Window(API_Manager.BASE_WEB_URL + "web/LiveTest/attempt_now_window?data=" + result,true);
            newwindow.test_Refresh += Create_Test_Window_test_Refresh;
            newwindow.Topmost = true;
            Topmost = false;
            newwindow.Owner = this;
            newwindow.ShowDialog();
            Topmost = true;

            if (newwindow.Refresh_Needed)
            {
                current_stream.state = "1";
            }
        }

        /// <summary>
        /// Reloads dashboard data after a test window asks for it. It clears the cache, saves local
        /// data and hides course search. It then picks a landing tab by appid and finally calls
        /// ClearCacheData.
        /// </summary>
        private void Create_Test_Window_test_Refresh(object sender, EventArgs e)
        {
            App.Cache_Management.Clear_Cache();
            App.Cache_Management.Save_Data_To_Local();
            Shop_Course_Search.Visibility = Visibility.Hidden;
            // The tab handlers are called directly with null arguments. appid "531" goes to My
            // Library, "535" goes to Live Classes plus a home reload, and any other value goes to
            // Shop.
            if (App.clientdetails.appid == "531")
                Grid_My_Library_MouseDown(null, null);
            else if (App.clientdetails.appid == "535")
            {
               Grid_Live_Classes_MouseDown(null, null);

                    try
                    {
                    // The home reload uses non-modal Show, so this handler continues while the
                    // loading dialog runs. Any exception while setting it up is swallowed.
                    var loading = new LoadingBackgroundWorker() { Owner = this };
                    loading.DoWork += Load_Dashboards_Home_DoWork;
                    loading.RunWorkerComplete += Load_Dashboards_Home_RunWorkerComplete;

                    loading.Show();
                    // Hides the security message and collapses the tiles row to zero height.
                    Security_Message_Area.Visibility = Visibility.Hidden;
                    Grid_Row_Tiles_Area.Height = new GridLength(0);
                }
                    catch (Exception)
                    {
                    }
                
            }
            else
                Grid_Shop_MouseDown(Shop, null);

            App.Cache_Management.ClearCacheData();

        }

        /// <summary>
        /// Downloads the subjective question paper for Current_Selected_Stream to a file the user
        /// picks. Cancelling the save dialog does nothing.
        /// </summary>
        private void Subjective_Test_Series_Controls_Attempt_Now(object sender, EventArgs e)
        {
            var current_stream = Current_Selected_Stream;
            // The link and target path go into fields because PdfDownloader_DoWork reads them on
            // the worker thread and gets no arguments of its own.
            subjective_test_link = current_stream.question;
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            // The filter shows only .pdf files, and the stream title is proposed as the file name.
            saveFileDialog1.Filter = "PDF File|*.pdf;";
            saveFileDialog1.FileName = current_stream.title;
            if (saveFileDialog1.ShowDialog() == true)
            {
                pdf_saving_location = saveFileDialog1.FileName;
                var loading = new LoadingBackgroundWorker();
                loading.DoWork += PdfDownloader_DoWork;
                loading.RunWorkerComplete += PdfDownloader_RunWorkerComplete;
                loading.ShowDialog();

            }
        }

        /// <summary>
        /// A failed download is expected to arrive as e.Error and gets a retry message; otherwise
        /// success is reported.
        /// </summary>
        private void PdfDownloader_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show("Unable to download the file. Please try again.", "Information", MessageBoxButton.OK);
                return;
            }
            MessageBox.Show("File Saved Successfully.", "Information", MessageBoxButton.OK);
        }

        /// <summary>
        /// Downloads synchronously on the worker thread. The WebClient is disposed when the
        /// download finishes or throws, and any exception is left to reach the completion handler.
        /// </summary>
        private void PdfDownloader_DoWork(object sender, DoWorkEventArgs e)
        {
            using (WebClient client = new WebClient())
            {
                client.DownloadFile(subjective_test_link, pdf_saving_location);
            }
        }
        /// <summary>
        /// Shows the answer key for Current_Selected_Stream once the result date has passed, using
        /// the same millisecond comparison as the marks handler.
        /// </summary>
        private void Subjective_Test_Series_Controls_View_Answers(object sender, EventArgs e)
        {
            var current_stream = Current_Selected_Stream;

            DateTime d = DateTime.Now;
            d = d.ToUniversalTime();
            if ((d.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds) >
                      (long.Parse(current_stream.result_date) * 1000))
            {
                // Only an empty string counts as having no answers. Otherwise the key opens in a
                // modal viewer with the PDF toolbar hidden.
                if (current_stream.answers != "")
                {
                    var web_window = new Web_Link_Viewer(current_stream.title, current_stream.answers + "#toolbar=0", false) { Topmost = true };
                    web_window.Owner = this;
                    Current_Open_Window = web_window;
                    web_window.ShowDialog();
                    Current_Open_Window = null;


                }
                else
                {
                    MessageBox.Show("File Not Found", "Information", MessageBoxButton.OK);
                }
            }
            else
            {
                // Before the result date, the message shows the time shifted forward by five and a
                // half hours from UTC.
                MessageBox.Show("Answer key will be available on " +
                   DateTimeOffset.FromUnixTimeSeconds(long.Parse(current_stream.result_date)).AddHours(5).AddMinutes(30).ToString("dd MMM,yyyy hh:mm tt"),
                  "Information", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Folder twin of the answer-key handler, with the same date gate and viewer, reading
        /// Current_Selected_folder.
        /// </summary>
        private void Subjective_Test_Series_Controls_View_Answers_Folder(object sender, EventArgs e)
        {
            var current_stream = Current_Selected_folder;

            DateTime d = DateTime.Now;
            d = d.ToUniversalTime();
            if ((d.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds) >
                      (long.Parse(current_stream.result_date) * 1000))
            {
                if (current_stream.answers != "")
                {
                    var web_window = new Web_Link_Viewer(current_stream.title, current_stream.answers + "#toolbar=0", false) { Topmost = true };
                    web_window.Owner = this;
                    Current_Open_Window = web_window;
                    web_window.ShowDialog();
                    Current_Open_Window = null;


                }
                else
                {
                    MessageBox.Show("File Not Found", "Infromation", MessageBoxButton.OK);
                }
            }
            else
            {
                MessageBox.Show("This Answer will be available on " +
                   DateTimeOffset.FromUnixTimeSeconds(long.Parse(current_stream.result_date)).AddHours(5).AddMinutes(30).ToString("dd MMM,yyyy hh:mm tt"),
                  "Information", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Opens the objective test's learn-result page. It builds first_attempt exactly as the
        /// attempt handler does but sends neither submission_type nor appid.
        /// </summary>
        private void Test_Series_Controls_View_Answers(object sender, EventArgs e)
        {
            var current_stream = Current_Selected_Stream;

            var first_attempt = "0";
            if (current_stream.state == "")
            {
                first_attempt = "1";
            }
            else
            {
                if (App.Server_Time.ToUnixTimeSeconds() > long.Parse(current_stream.end_date))
                {
                    first_attempt = "0";
                }
                else if (int.Parse(current_stream.is_reattempt) > 0)
                {
                    first_attempt = "0";
                }
            }
            var learn_now = new Hashtable()
            {
                { "jwt", Properties.Settings.Default.CST_ID },
                {"user_id",User_Profile_Details.id },
                {"course_id" , Course_Details.course_detail.id },
                {"test_id" , current_stream.id },
                {"lang", (string.IsNullOrWhiteSpace( current_stream.lang_used )?"1": current_stream.lang_used) },
                { "state", (string.IsNullOrWhiteSpace(current_stream.state)?"0":current_stream.state) },
                {"test_type", current_stream.test_type },
                {"first_attempt",first_attempt }
            };
            // Uses the same encrypt-and-append step as the other test pages, here for
            // learn_result_window.
            var result = Crypto.AES_ENCRYPT_FOR_PAYMENT(JsonConvert.SerializeObject(learn_now));
            var newwindow = new Create_Test_Window(API_Manager.BASE_WEB_URL + "web/LiveTest/learn_result_window?data=" + result)
            { Topmost = true };
            Topmost = false;
            newwindow.Owner = this;
            newwindow.ShowDialog();
            Topmost = true;
        }
    }
}
