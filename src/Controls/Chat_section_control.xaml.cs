/*
 * Shows one course group's chat and sends messages to it. Most traffic goes through a Socket.IO
 * room keyed by Group_Id, and a Firebase path holds live chat data and this user's presence
 * record. Incoming socket events (message, history, edit, pin, delete, room join) become
 * MessageDisplayerInfo entries in Message_List under Live_LOCK. A 0.1 s DispatcherTimer tick then
 * sorts that list by date and builds or updates one bubble per message_id in Chat_Holder. Composer
 * text reaches the socket through a BackgroundWorker that hands the work back to the UI thread,
 * and attached files go to S3 first and are sent as their CloudFront URL. Reply, edit and delete
 * state sits in fields set by the bubble click handlers and read by the next send, and Loaded
 * wires the tick and opens the socket, so nothing renders before it runs.
 */
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.Runtime.CredentialManagement;
using Amazon.S3;
using Amazon.S3.Model;
using Firebase.Database;
using Firebase.Database.Query;
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;
using SocketIOClient;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reactive.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using WelneNia.Chat_folder;
using WelneNia.Models;
using File = System.IO.File;
using MessageBox = System.Windows.MessageBox;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Chat_section_control.xaml
    /// </summary>
    public partial class Chat_section_control : UserControl
    {
        /// <summary>
        /// Firebase client used by Load_Subscribe_Chat and Update_Status. Both dereference it, so
        /// it has to be set before either is called.
        /// </summary>
        FirebaseClient Client1;

        /// <summary>
        /// Database URL and key are read from App.clientdetails once, when the control is
        /// constructed, as field initializers.
        /// </summary>
        string BasePath = App.clientdetails.firebaseurl;
        string API_KEY = App.clientdetails.Firebasekey;

        /// <summary>
        /// Root of every Firebase path used here. Prefixing it with the app id gives each app id
        /// its own chat tree.
        /// </summary>
        public string Chat_MasterNode = $"{App.clientdetails.appid}/chat_master";
        /// <summary>
        /// Node names joined into Firebase paths. Presence records live under Chat_Node and then
        /// Chat_Node_Status_Update, and the per-course message data sits under Chat_Node_1To1 and
        /// then "chat_data".
        /// </summary>
        public string Chat_Node= "1234";
        public string Chat_Node_1To1 = "1TO1";
        public string Chat_Node_1ToM = "1TOM";
        public string Poll_Node = "Poll";
        public string Chat_Node_Status_Update = "User";

        /// this variables are needed to load subscribe to live messages
        IDisposable Subscribe_Live1;
        IDisposable Subscribe_Live2;

        /// <summary>
        /// Identity of the group and of the signed-in user. ID is compared with each message's user
        /// id to decide Self_Message, which right-aligns the bubble and, for Firebase text
        /// messages, keeps their pin.
        /// </summary>
        public string Course_Group_Name, Name, ID, Course_Id;
        /// <summary>
        /// Room id in every payload this control emits and the roomId of every sent message. It is
        /// parsed from the list passed to the constructor.
        /// </summary>
        public int Group_Id;
        public string Mobile;

        /// <summary>
        /// Render throttle counters. Only LiveTimerArrivals changes in this class, capped at two above
        /// LiveTimerTicks.
        /// </summary>
        int LiveTimerTicks = 0, LiveTimerArrivals = 0;

        int PollTimerTom = 0, PollTimerJerry = 0;

        /// <summary>
        /// Its DoWork hands everything back to the UI thread through Dispatcher.Invoke. The worker
        /// only lets Send_Message clear the composer and return before the emit runs.
        /// </summary>
        BackgroundWorker Message_Sending_Worker = new BackgroundWorker();

        /// <summary>
        /// Guards Message_List and the render counters. Socket callbacks change them, while the
        /// timer tick sorts and walks the list on the UI thread.
        /// </summary>
        object Live_LOCK = new object();

        /// <summary>
        /// Presence flag read from the "interact" child of this user's Firebase record, where "1"
        /// means true. Update_Status writes it back as "1" or null.
        /// </summary>
        bool interact = false;

        /// <summary>
        /// Every message the control knows about. DisplayMessage updates an entry in place when its
        /// message_id is already present, and each tick replaces the list with a date-sorted copy.
        /// </summary>
        List<MessageDisplayerInfo> Message_List = new List<MessageDisplayerInfo>();
        /// <summary>
        /// Ids that already have a bubble in Chat_Holder. When the tick meets an id again it takes
        /// the update path instead of adding a second row.
        /// </summary>
        List<string> Already_Added_Messages = new List<string>();

        /// <summary>
        /// Keys of the course's Firebase chat_data node, read shallowly (names only) before the
        /// live subscription starts.
        /// </summary>
        List<FirebaseObject<bool>> Pre_Message_List;

        /// <summary>
        /// Maps a message_id to the bubble built for it. Each map is filled when the bubble is
        /// first created and used by later ticks to change pin and edit marks without rebuilding.
        /// Link and reply bubbles are not stored in any of them.
        /// </summary>
        Dictionary<string, Chat_image_displayer> messageimageDisplayerDictionary = new Dictionary<string, Chat_image_displayer>();
        Dictionary<string, Chat_pdf_displayer> messagepdfDisplayerDictionary = new Dictionary<string, Chat_pdf_displayer>();
        Dictionary<string, Chat_message_displayer> messageDisplayerDictionary = new Dictionary<string, Chat_message_displayer>();
        Dictionary<string, Chat_audio_displayer> messageaudioDisplayerDictionary = new Dictionary<string, Chat_audio_displayer>();

        /// <summary>
        /// Message counter. Firebase messages overwrite it with their message_id, and each local
        /// send adds one.
        /// </summary>
        public int countmessage = 0;

        /// <summary>
        /// Socket.IO server URL passed to the constructor and used by InitializeSocketIO for both
        /// transport attempts.
        /// </summary>
        string SocketUrl;
        /// <summary>
        /// Firebase joined_at value, as Unix milliseconds in text form, chosen by
        /// Load_Subscribe_Chat.
        /// </summary>
        string joined_at = "";
        /// <summary>
        /// Sets a fresh Client_details holding the theme colours as the DataContext, stores the
        /// group and user identity, and shows the group name. It also applies two permission flags
        /// from list. An is_send_message of "0" collapses the compose row, and a
        /// group_chat_attachments of "0" hides the attach menu. No network work starts here; the
        /// socket opens in Loaded.
        /// </summary>
        public Chat_section_control(string course_Group_Name, string course_ID, string Id, string name, string mobile,string socketUrl, List list)
        {
            InitializeComponent();

            var dataObj = new Client_details
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath,
                version = App.clientdetails.version,
                complementary_color = App.clientdetails.complementary_color,
                foreground_color_1 = App.clientdetails.foreground_color_1,
            };

            this.DataContext = dataObj;

            Course_Group_Name = course_Group_Name;
            ID = Id;
            Course_Id = course_ID;
            Name = name;
            Mobile = mobile;
            SocketUrl = socketUrl;
            // Int32.Parse throws on a missing or non-numeric group_id, so construction fails in
            // that case.
            Group_Id = Int32.Parse(list.group_id);
            group_name.Text = course_Group_Name;

            if (list.is_send_message == "0")
            {
                // The constructor already runs on the UI thread, so Invoke runs the lambda inline.
                // A row height of zero removes the composer area entirely.
                Dispatcher.Invoke(() =>
                {
                    Compose_Area_Grid_Row.Height = new GridLength(0);
                });
            }

            if(list.group_chat_attachments == "0")
            {
                attached_menu.Visibility = Visibility.Hidden;
            }

            // This is the worker's only handler, and every composer send goes through it.
            Message_Sending_Worker.DoWork += Message_Sending_Worker_DoWork;
        }

        /// <summary>
        /// Batches rendering. Each arrival calls Start, and the next tick (0.1 s, set in Loaded)
        /// stops the timer and renders everything that arrived in the meantime in one pass.
        /// </summary>
        DispatcherTimer LiveMessageSettingTimer = new DispatcherTimer();

        /// <summary>
        /// Builds a socket message from the composer text plus the reply and edit fields, then
        /// emits it. The body runs inside Dispatcher.Invoke because it reads replyMess, replyTime
        /// and other controls, which only the UI thread may touch; the worker thread just waits. A
        /// failure while building or sending shows its text in a message box, and anything thrown
        /// outside is swallowed.
        /// </summary>
        private void Message_Sending_Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            string messaged = e.Argument as string;
            // Read once, so the id, is_edited and chatId all agree with each other. SendMessage
            // clears EditMessageID as it emits.
            bool isEditing = EditMessageID != null;

            try
            {
                Dispatcher.Invoke(() =>
                {
                    try
                    {
                        countmessage++;
                        var message = new GroupChatModel.SendMessage();
                        {
                            message.roomId = Group_Id;
                            // The type is "reply" exactly when the reply bar holds text. The date
                            // is server time minus 5 h 30 min in Unix ms, and Parse_Date_Time adds
                            // the same amount back when displaying. For example, 12:00:00 at
                            // offset zero is stored as 06:30:00 and shown again as 12:00:00.
                            message.message = new GroupChatModel.MessageModel
                            {
                                type = replyMess.Text == "" ? "text" : "reply",
                                date = App.Server_Time.AddHours(-5).AddMinutes(-30).ToUnixTimeMilliseconds(),
                                is_active = "1",
                                name = Name,
                                pin = "0",
                                id = isEditing ? EditMessageID : "0",
                                userId = ID,
                                platform = "3",
                                message = messaged,
                                group_id = Group_Id,
                                is_edited = isEditing ? "1" : "0"
                            };
                            // Reply fields come from the state set by the reply click handlers:
                            // rep_Id, rep_Image (empty for text replies), and the quoted text and
                            // time from the reply bar.
                            if (message.message.type == "reply")
                            {
                                message.message.reply_Id = rep_Id;
                                message.message.reply_Content = replyMess.Text;
                                message.message.reply_Image = rep_Image;
                                message.message.reply_Time = replyTime.Text;
                            }
                        };
                        // An edit also carries the target id as chatId, alongside message.id.
                        if (isEditing)
                        {
                            message.chatId = EditMessageID;
                        }
                        SendMessage(message);
                    }
                    catch (Exception ex) { System.Windows.MessageBox.Show(ex.ToString()); }
                    // Clears the reply bar after every attempt, whether it succeeded or not, so
                    // the next message starts as plain text.
                    cross_PreviewMouseDown(null, null);
                });
            }
            catch { }
        }

        // Method to send a message via Socket.IO
        private void SendMessage(GroupChatModel.SendMessage message)
        {
            // Clears the older-history flag so that the bubble produced by this send is appended
            // at the bottom. A pending EditMessageID turns this send into "editChat" and is
            // consumed here, so the following send is a new message again. Neither emit is
            // awaited.
            isLoadingOldMessages = false;
            if (EditMessageID != null)
            {
                socket.EmitAsync("editChat", message);
                EditMessageID = null;
            }
            else
            {
                socket.EmitAsync("message", (message));
            }
        }

        /// <summary>
        /// Reads the course's message keys and this user's presence record from Firebase, decides
        /// interact and joined_at, then subscribes to live chat_data events and marks the user
        /// online. The two reads block on Task.Run(...).Result until they finish. Any failure along
        /// the way is swallowed, and the remaining steps do not run.
        /// </summary>
        private async void Load_Subscribe_Chat()
        {
            try
            {
                // Shallow returns child names without their bodies, which is why the values are
                // typed as bool.
                Pre_Message_List = Task.Run(async () => await Client1.Child(Chat_MasterNode)
                    .Child($"{App.clientdetails.appid}_{Course_Id}")
                    .Child(Chat_Node_1To1)
                    .Child("chat_data")
                    .Shallow()
                    .OnceAsync<bool>()).Result.ToList();


                // Every child of the user's presence record is read as a string; only "interact"
                // and "joined_at" are used below.
                var allvalues = Task.Run(async () => await Client1.Child(Chat_MasterNode)
                    .Child(Chat_Node)
                    .Child(Chat_Node_Status_Update)
                    .Child($"{ID}")
                    .OnceAsync<string>()).Result.ToList();
                var interactKey = allvalues.Where(x => x.Key == "interact").FirstOrDefault();
                var joinAtKey = allvalues.Where(x => x.Key == "joined_at").FirstOrDefault();
                if (interactKey != null)
                    interact = interactKey.Object == "1";
                else
                    interact = false;

                // A stored joined_at is kept only when interact is also present. Otherwise
                // joined_at becomes now minus 5 h 30 min in Unix ms, the same shift used for
                // outgoing dates.
                if (joinAtKey != null && interactKey != null)
                {
                    joined_at = joinAtKey.Object;
                }
                else
                {
                    joined_at = App.Server_Time.AddHours(-5).AddMinutes(-30).ToUnixTimeMilliseconds().ToString();
                }

                // Delete events are dropped. Every other event goes to Set_Message, and
                // countmessage is then set from that message's message_id.
                Subscribe_Live1 = Client1
                .Child(Chat_MasterNode)
                .Child($"{App.clientdetails.appid}_{Course_Id}")
                .Child(Chat_Node_1To1)
                .Child("chat_data")
                .AsObservable<MessageToSend>()
                .Subscribe(message =>
                {
                    if (message.EventType != Firebase.Database.Streaming.FirebaseEventType.Delete)
                    {
                        Set_Message(message);
                        countmessage = Convert.ToInt32(message.Object.message_id);
                    }
                    return;
                });

                // Called after the subscription is in place, with the interact value decided
                // above.
                Update_Status(true);
            }
            catch (Exception ex)
            {

            }


        }

        /// <summary>
        /// Overwrites this user's presence record with PutAsync, which replaces the whole node.
        /// Online writes online="true". Offline writes the current Unix ms as text into the same
        /// field, so the field also serves as a last-seen time. interact is sent as "1" or null,
        /// and joined_at is the current server time in both cases, not the stored one. Errors are
        /// swallowed.
        /// </summary>
        public async void Update_Status(bool Online)
        {
            try
            {
                if (Online)
                    await Client1
                     .Child(Chat_MasterNode)
                        .Child(Chat_Node)
                        .Child(Chat_Node_Status_Update)
                        .Child(ID).PutAsync(new Chatting_Status_Update_online() { id = ID, name = Name, online = "true", profile_picture = Properties.Settings.Default.User_Profile, type = "3", mobile = Mobile, interact = interact ? "1" : null, joined_at = App.Server_Time.ToUnixTimeMilliseconds() });
                else
                    await Client1
                       .Child(Chat_MasterNode)
                       .Child(Chat_Node)
                       .Child(Chat_Node_Status_Update)
                       .Child(ID).PutAsync(new Chatting_Status_Update_Offline() { id = ID, name = Name, online = App.Server_Time.ToUnixTimeMilliseconds().ToString(), profile_picture = Properties.Settings.Default.User_Profile, type = "3", mobile = Mobile, interact = interact ? "1" : null, joined_at = App.Server_Time.ToUnixTimeMilliseconds() });
            }
            catch { }
        }

        /// <summary>
        /// Turns one Firebase chat event into a MessageDisplayerInfo that the timer tick renders.
        /// The known types build the same fields and differ in two ways: how the key becomes Name,
        /// and pin, which a text message keeps only when it is the user's own. Unknown types and
        /// any exception drop the event silently.
        /// </summary>
        private void Set_Message(Firebase.Database.FirebaseObject<MessageToSend> message)
        {
            try
            {
                // A non-numeric message_id throws here, lands in the catch and drops the whole
                // event.
                countmessage = Convert.ToInt32(message.Object.message_id);
                if (message.Object.type == "text")
                {
                    // Drops only the first character of the key, so a key "-Ab-c" becomes "Ab-c".
                    // The other types strip every '-' and would give "Abc".
                    string Message_ID = message.Key.Substring(1);


                    DateTimeOffset Formatted_Date;

                    // The date is turned back into digits only so that Parse_Date_Time takes its
                    // Unix-millisecond path.
                    long longval = (long)message.Object.date;
                    Formatted_Date = Parse_Date_Time(longval.ToString());

                    // The date text here has no seconds, unlike in DisplayMessage. When the tick
                    // sorts, Parse_Date_Time matches none of its exact layouts for it and falls
                    // back to the general parse.
                    MessageDisplayerInfo msginfo = new MessageDisplayerInfo()
                    {
                        UserID = message.Object.id,
                        UserName = message.Object.name,
                        Message = message.Object.message,
                        Self_Message = message.Object.id == ID,
                        UserImage = WelneNia.Properties.Settings.Default.User_Profile,
                        date = Formatted_Date.ToString("MMM dd, yyyy, hh:mm tt"),
                        Name = Message_ID,
                        message_id = message.Object.message_id,
                        pin = message.Object.id == ID ? message.Object.pin : "0",
                        type = message.Object.type,
                        reply_Content = message.Object.reply_Content,
                        reply_Id = message.Object.reply_Id,
                        reply_Image = message.Object.reply_Image,
                        reply_Time = message.Object.reply_Time
                    };

                    // The tick skips ids already in Already_Added_Messages, so a repeated event
                    // adds a list entry but no second row.
                    Message_List.Add(msginfo);

                    lock (Live_LOCK)
                    {
                        LiveTimerArrivals += LiveTimerArrivals - LiveTimerTicks < 2 ? 1 : 0;

                        // Start schedules a render of the whole Message_List on the next tick.
                        LiveMessageSettingTimer.Start();
                    }

                    Increase_Chat_Unread_Count();
                }
                else if (message.Object.type == "pdf")
                {
                    // Every '-' is removed from the key for this type and for the types below.
                    string Message_ID = message.Key.Replace("-", "");

                    DateTimeOffset Formatted_Date;

                    long longval = (long)message.Object.date;
                    Formatted_Date = Parse_Date_Time(longval.ToString());

                    MessageDisplayerInfo msginfo = new MessageDisplayerInfo()
                    {
                        UserID = message.Object.id,
                        UserName = message.Object.name,
                        Message = message.Object.message,
                        Self_Message = message.Object.id == ID,
                        UserImage = WelneNia.Properties.Settings.Default.User_Profile,
                        date = Formatted_Date.ToString("MMM dd, yyyy, hh:mm tt"),
                        Name = Message_ID,
                        message_id = message.Object.message_id,
                        pin = message.Object.pin,
                        type = message.Object.type,
                        reply_Content = message.Object.reply_Content,
                        reply_Id = message.Object.reply_Id,
                        reply_Image = message.Object.reply_Image,
                        reply_Time = message.Object.reply_Time
                    };

                    Message_List.Add(msginfo);

                    lock (Live_LOCK)
                    {
                        LiveTimerArrivals += LiveTimerArrivals - LiveTimerTicks < 2 ? 1 : 0;

                        LiveMessageSettingTimer.Start();
                    }

                    Increase_Chat_Unread_Count();
                }
                else if (message.Object.type == "audio")
                {
                    string Message_ID = message.Key.Replace("-", "");

                    DateTimeOffset Formatted_Date;
                    
                    long longval = (long)message.Object.date;

                    Formatted_Date = Parse_Date_Time(longval.ToString());

                    MessageDisplayerInfo msginfo = new MessageDisplayerInfo()
                    {
                        UserID = message.Object.id,
                        UserName = message.Object.name,
                        Message = message.Object.message,
                        Self_Message = message.Object.id == ID,
                        UserImage = WelneNia.Properties.Settings.Default.User_Profile,
                        date = Formatted_Date.ToString("MMM dd, yyyy, hh:mm tt"),
                        Name = Message_ID,
                        message_id = message.Object.message_id,
                        pin = message.Object.pin,
                        type = message.Object.type,
                        reply_Content = message.Object.reply_Content,
                        reply_Id = message.Object.reply_Id,
                        reply_Image = message.Object.reply_Image,
                        reply_Time = message.Object.reply_Time
                    };

                    Message_List.Add(msginfo);

                    Increase_Chat_Unread_Count();
                }
                else if (message.Object.type == "url")
                {
                    string Message_ID = message.Key.Replace("-", "");

                    DateTimeOffset Formatted_Date;

                    long longval = (long)message.Object.date;
                    Formatted_Date = Parse_Date_Time(longval.ToString());

                    MessageDisplayerInfo msginfo = new MessageDisplayerInfo()
                    {
                        UserID = message.Object.id,
                        UserName = message.Object.name,
                        Message = message.Object.message,
                        Self_Message = message.Object.id == ID,
                        UserImage = WelneNia.Properties.Settings.Default.User_Profile,
                        date = Formatted_Date.ToString("MMM dd, yyyy, hh:mm tt"),
                        Name = Message_ID,
                        message_id = message.Object.message_id,
                        pin = message.Object.pin,
                        type = message.Object.type,
                        reply_Content = message.Object.reply_Content,
                        reply_Id = message.Object.reply_Id,
                        reply_Image = message.Object.reply_Image,
                        reply_Time = message.Object.reply_Time
                    };

                    Message_List.Add(msginfo);

                    lock (Live_LOCK)
                    {
                        LiveTimerArrivals += LiveTimerArrivals - LiveTimerTicks < 2 ? 1 : 0;

                        LiveMessageSettingTimer.Start();
                    }

                    Increase_Chat_Unread_Count();
                }
                else if (message.Object.type == "image")
                {
                    string Message_ID = message.Key.Replace("-", "");

                    DateTimeOffset Formatted_Date;

                    long longval = (long)message.Object.date;
                    Formatted_Date = Parse_Date_Time(longval.ToString());

                    MessageDisplayerInfo msginfo = new MessageDisplayerInfo()
                    {
                        UserID = message.Object.id,
                        UserName = message.Object.name,
                        Message = message.Object.message,
                        Self_Message = message.Object.id == ID,
                        UserImage = WelneNia.Properties.Settings.Default.User_Profile,
                        date = Formatted_Date.ToString("MMM dd, yyyy, hh:mm tt"),
                        Name = Message_ID,
                        message_id = message.Object.message_id,
                        pin = message.Object.pin,
                        type = message.Object.type,
                        reply_Content = message.Object.reply_Content,
                        reply_Id = message.Object.reply_Id,
                        reply_Image = message.Object.reply_Image,
                        reply_Time = message.Object.reply_Time
                    };

                    Message_List.Add(msginfo);

                    lock (Live_LOCK)
                    {
                        LiveTimerArrivals += LiveTimerArrivals - LiveTimerTicks < 2 ? 1 : 0;

                        LiveMessageSettingTimer.Start();
                        Increase_Chat_Unread_Count();
                    }
                }
                else if (message.Object.type == "reply")
                {
                    string Message_ID = message.Key.Replace("-", "");

                    DateTimeOffset Formatted_Date;

                    long longval = (long)message.Object.date;
                    Formatted_Date = Parse_Date_Time(longval.ToString());

                    MessageDisplayerInfo msginfo = new MessageDisplayerInfo()
                    {
                        UserID = message.Object.id,
                        UserName = message.Object.name,
                        Message = message.Object.message,
                        Self_Message = message.Object.id == ID,
                        UserImage = WelneNia.Properties.Settings.Default.User_Profile,
                        date = Formatted_Date.ToString("MMM dd, yyyy, hh:mm tt"),
                        Name = Message_ID,
                        message_id = message.Object.message_id,
                        pin = message.Object.pin,
                        type = message.Object.type,
                        reply_Content = message.Object.reply_Content,
                        reply_Id = message.Object.reply_Id,
                        reply_Image = message.Object.reply_Image,
                        reply_Time = message.Object.reply_Time
                    };

                    Message_List.Add(msginfo);

                    lock (Live_LOCK)
                    {
                        LiveTimerArrivals += LiveTimerArrivals - LiveTimerTicks < 2 ? 1 : 0;

                        LiveMessageSettingTimer.Start();
                        Increase_Chat_Unread_Count();
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Called once per handled message by both Set_Message and Set_Message_websocket.
        /// </summary>
        private void Increase_Chat_Unread_Count()
        {
           
        }

        /// <summary>
        /// Converts a stored date to a DateTimeOffset by trying, in order: a Unix-millisecond
        /// integer, six exact layouts, a general parse, and finally the current server time. A
        /// numeric string has to be caught before the text layouts are tried. The last step means
        /// an unreadable date sorts as "now" instead of throwing.
        /// </summary>
        private DateTimeOffset Parse_Date_Time(string Date_Time)
        {
            CultureInfo provider = CultureInfo.InvariantCulture;
            DateTimeOffset Formatted_Date;

            // FromUnixTimeMilliseconds gives a zero-offset value, which is then moved forward 5 h
            // 30 min while keeping offset zero; 0 becomes 05:30:00 +00:00. Outgoing dates were
            // shifted back by the same amount, so a date this control sent comes back as the UTC
            // reading of its server time.
            if (long.TryParse(Date_Time, out long unixTimestamp))
            {
                var unixtimestamp = DateTimeOffset.FromUnixTimeMilliseconds(unixTimestamp);
                unixtimestamp = unixtimestamp.AddHours(5);
                var IST = unixtimestamp.AddMinutes(30);
                return IST;
            }

            // The layouts allow a comma after the year or none, a missing space after the day's
            // comma, and ':' or '.' between time parts. Single-letter d, h, m and s also accept
            // two digits, so DisplayMessage's "MMM dd, yyyy, hh:mm:ss tt" text matches this first
            // layout. None of these strings carries an offset, so the result takes the machine's
            // local offset.
            if (DateTimeOffset.TryParseExact(Date_Time, "MMM d, yyyy, h:m:s tt", provider, DateTimeStyles.None, out Formatted_Date))
            {
                return Formatted_Date;
            }
            else if (DateTimeOffset.TryParseExact(Date_Time, "MMM d, yyyy, h.m.s tt", provider, DateTimeStyles.None, out Formatted_Date))
            {
                return Formatted_Date;
            }
            else if (DateTimeOffset.TryParseExact(Date_Time, "MMM d, yyyy h:m:s tt", provider, DateTimeStyles.None, out Formatted_Date))
            {
                return Formatted_Date;
            }
            else if (DateTimeOffset.TryParseExact(Date_Time, "MMM d, yyyy h.m.s tt", provider, DateTimeStyles.None, out Formatted_Date))
            {
                return Formatted_Date;
            }
            else if (DateTimeOffset.TryParseExact(Date_Time, "MMM d,yyyy h:m:s tt", provider, DateTimeStyles.None, out Formatted_Date))
            {
                return Formatted_Date;
            }
            else if (DateTimeOffset.TryParseExact(Date_Time, "MMM d,yyyy h.m.s tt", provider, DateTimeStyles.None, out Formatted_Date))
            {
                return Formatted_Date;
            }
            else if (DateTimeOffset.TryParse(Date_Time, out Formatted_Date))
            {
                return Formatted_Date;
            }
            // Input that cannot be parsed yields the server time instead of an error, so such a
            // message sorts as if it had just been sent.
            return App.Server_Time;
        }

        /// <summary>
        /// Wires the render tick and its 0.1 s interval before connecting, so the first socket
        /// message can already be rendered. Errors are swallowed.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                LiveMessageSettingTimer.Tick += LiveMessageSettingTimer_Tick;
                LiveMessageSettingTimer.Interval = TimeSpan.FromSeconds(0.1);
                InitializeSocketIO();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Connects with HTTP long-polling first, and if that throws, builds a second client using
        /// WebSocket and tries again. The handlers are attached before ConnectAsync, so
        /// OnSocketConnected, which joins the room, is in place when the connection opens. A
        /// failure of the second attempt is shown in a message box on the UI thread.
        /// </summary>
        private async void InitializeSocketIO()
        {
            try
            {
                string res = SocketUrl;
                try
                {
                    socket = new SocketIO(res, new SocketIOOptions
                    {
                        ConnectionTimeout = TimeSpan.FromSeconds(30),
                        Transport = SocketIOClient.Transport.TransportProtocol.Polling
                    });
                    AttachSocketEvents();
                    await socket.ConnectAsync();
                }
                catch 
                {
                    socket = new SocketIO(res, new SocketIOOptions
                    {
                        ConnectionTimeout = TimeSpan.FromSeconds(30),
                        Transport = SocketIOClient.Transport.TransportProtocol.WebSocket
                    });
                    AttachSocketEvents();
                    await socket.ConnectAsync();
                }
            }
            catch (Exception ex)
            {
                Dispatcher.Invoke(() => MessageBox.Show("Error: " + ex.Message));
            }
        }

        /// <summary>
        /// Attached to each new client, including the fallback one, so whichever client connects
        /// has the full set. Each named server event goes to exactly one handler here.
        /// </summary>
        private void AttachSocketEvents()
        {
            socket.OnConnected += OnSocketConnected;
            socket.OnReconnectFailed += Socket_OnReconnectFailed;
            socket.OnDisconnected += OnSocketDisconnected;
            socket.OnError += Socket_OnError;
            socket.On("message", response => OnMessageReceived(response));
            socket.On("fetchMessageHistory", response => OnMessageHistoryReceived(response));
            socket.On("joinRoom", response => OnRoomJoined(response));
            socket.On("editChat", response => EditChatMessage(response));
            socket.On("setPinUnpin", response => PinUnpinChatMessage(response));
            socket.On("deleteChat", response => DeleteChatMessage(response));
        }

        /// <summary>
        /// A pin change arrives either as one message encoded as a JSON string, whose content is
        /// itself JSON, or as an array of wrappers with a message field. Both go to
        /// Set_Message_websocket, which updates the matching entry or adds one; a pin of "1" then
        /// unpins every other entry in Message_List. Other shapes, such as a plain object, are
        /// ignored.
        /// </summary>
        private void PinUnpinChatMessage(SocketIOResponse response)
        {
            try
            {
                var responseFull = response.GetValue<JsonElement>();

                if (response.GetValue<JsonElement>().ValueKind == JsonValueKind.String)
                {
                    var MessageObj = JsonSerializer.Deserialize<GroupChatModel.MessageModel>(responseFull.GetString());
                    Set_Message_websocket(MessageObj);
                }
                else if (response.GetValue<JsonElement>().ValueKind == JsonValueKind.Array)
                {
                    var messages = JsonSerializer.Deserialize<List<GroupChatModel.Root>>(
                        responseFull.GetRawText());

                    foreach (var item in messages)
                    {
                        var MessageObj = item.message;
                        Set_Message_websocket(MessageObj);
                    }
                }
            }
            catch (Exception ex)
            {
                Dispatcher.Invoke(() => MessageBox.Show("Error processing message: " + ex.Message));
            }
        }


        /// <summary>
        /// Removes the bubble whose message info has the id the server sent. ToString on the JSON
        /// value gives a string's content or a number's digits, so both "42" and 42 match
        /// message_id "42". The search and the removal run on Chat_Holder's dispatcher.
        /// </summary>
        private void DeleteChatMessage(SocketIOResponse response)
        {
            try
            {
                // Get the message ID from the response
                var msgIdJson = response.GetValue<JsonElement>(); // Get the raw JSON message ID

                string messageId = msgIdJson.ToString();

                if (!string.IsNullOrEmpty(messageId))
                {
                    // Rows are the Grid wrappers added by the tick, each holding one bubble, so
                    // the match looks one level down into each wrapper. Only bubbles whose Tag is
                    // a MessageDisplayerInfo with that id can match.
                    Chat_Holder.Dispatcher.Invoke(() =>
                    {
                        // Search for the element in Chat_Holder's children that contains the message with the ID
                        var elementToRemove = Chat_Holder.Children.OfType<FrameworkElement>().FirstOrDefault(displayer =>
                        {
                            if (displayer == null)
                                return false;

                            return LogicalTreeHelper.GetChildren(displayer)
                                .OfType<FrameworkElement>()
                                .Any(child =>
                                {
                                    if (child is Chat_message_displayer msgDisplayer)
                                    {
                                        var messageInfo = msgDisplayer.Tag as MessageDisplayerInfo;
                                        return messageInfo != null && messageInfo.message_id == messageId;
                                    }
                                    else if (child is Chat_audio_displayer audioDisplayer)
                                    {
                                        var messageInfo = audioDisplayer.Tag as MessageDisplayerInfo;
                                        return messageInfo != null && messageInfo.message_id == messageId;
                                    }
                                    else if (child is Chat_image_displayer imageDisplayer)
                                    {
                                        var messageInfo = imageDisplayer.Tag as MessageDisplayerInfo;
                                        return messageInfo != null && messageInfo.message_id == messageId;
                                    }
                                    else if (child is Chat_pdf_displayer pdfDisplayer)
                                    {
                                        var messageInfo = pdfDisplayer.Tag as MessageDisplayerInfo;
                                        return messageInfo != null && messageInfo.message_id == messageId;
                                    }
                                    else if (child is MessageReply_UserControl replyDisplayer)
                                    {
                                        var messageInfo = replyDisplayer.Tag as MessageDisplayerInfo;
                                        return messageInfo != null && messageInfo.message_id == messageId;
                                    }
                                    return false;
                                });
                        });

                        // If the element is found, remove it
                        if (elementToRemove != null)
                        {
                            Chat_Holder.Children.Remove(elementToRemove);
                        }
                        else
                        {
                            // Also reached for a message that was never shown or was already
                            // removed by an earlier delete event.
                            MessageBox.Show($"No message found with ID containing: {messageId}. Check your data.");
                        }
                    });
                }
                else
                {
                    MessageBox.Show("Message ID not found in the response.");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error processing delete response: " + ex.Message);
            }
        }

        /// <summary>
        /// An edit arrives as one message object or as an array of wrappers, and each message goes
        /// through Set_Message_websocket. That overwrites the stored entry with the same id so the
        /// next tick can refresh the bubble. On that tick text bubbles refresh their text, edited
        /// mark and pin; pdf, image and audio bubbles refresh only the pin mark.
        /// </summary>
        private void EditChatMessage(SocketIOResponse response)
        {
            try
            {
                var responseFull = response.GetValue<JsonElement>();

                if (response.GetValue<JsonElement>().ValueKind == JsonValueKind.Object)
                {
                    
                    // GetValue deserializes the first argument straight into MessageModel;
                    // responseFull is needed only in the array case.
                    var MessageObj = response.GetValue<GroupChatModel.MessageModel>();

                    Set_Message_websocket(MessageObj);
                }
                else if (response.GetValue<JsonElement>().ValueKind == JsonValueKind.Array)
                {
                    // Deserialize the list of messages
                    var messages = JsonSerializer.Deserialize<List<GroupChatModel.Root>>(
                        responseFull.GetRawText());

                    foreach (var item in messages)
                    {
                        var MessageObj = item.message;
                        Set_Message_websocket(MessageObj);
                    }
                }
            }
            catch (Exception ex)
            {
                Dispatcher.Invoke(() => MessageBox.Show("Error processing message: " + ex.Message));
            }
        }

        /// <summary>
        /// Accepts the same two shapes as live messages, but leaves isLoadingOldMessages as it is.
        /// A page requested by scrolling to the top is therefore inserted above the existing rows.
        /// </summary>
        private void OnMessageHistoryReceived(SocketIOResponse response)
        {
            try
            {
                var responseFull = response.GetValue<JsonElement>();

                if (response.GetValue<JsonElement>().ValueKind == JsonValueKind.Object)
                {

                    var MessageObj = response.GetValue<GroupChatModel.MessageModel>();

                    Set_Message_websocket(MessageObj);
                }
                else if (response.GetValue<JsonElement>().ValueKind == JsonValueKind.Array)
                {
                    // Deserialize the list of messages
                    var messages = JsonSerializer.Deserialize<List<GroupChatModel.Root>>(
                        responseFull.GetRawText());

                    foreach (var item in messages)
                    {
                        var MessageObj = item.message;
                        Set_Message_websocket(MessageObj);
                    }
                }
            }
            catch (Exception ex)
            {
                Dispatcher.Invoke(() => MessageBox.Show("Error processing message: " + ex.Message));
            }
        }

        /// <summary>
        /// The error text reported by the socket client is shown in a blocking message box on the
        /// UI thread.
        /// </summary>
        private void Socket_OnError(object sender, string e)
        {
            Dispatcher.Invoke(()=>MessageBox.Show(e));
        }

        private void Socket_OnReconnectFailed(object sender, EventArgs e)
        {
            Dispatcher.Invoke(() => MessageBox.Show("Socket connected failed!"));
        }

        /// <summary>
        /// After connecting, joins the room and then requests this user's history, in that order.
        /// The payloads are hand-built JSON strings with the ids as text, for example
        /// {"roomId":"12","userId":"7"} for group 12 and user 7. The answers come back through the
        /// joinRoom and fetchMessageHistory handlers.
        /// </summary>
        private async void OnSocketConnected(object sender, EventArgs e)
        {
            string connectMsg = $"{{\"roomId\":\"{Group_Id}\"}}";
            await socket.EmitAsync("joinRoom", connectMsg);

            string fetchHistoryMsg = $"{{\"roomId\":\"{Group_Id}\",\"userId\":\"{ID}\"}}";
            await socket.EmitAsync("fetchMessageHistory", fetchHistoryMsg);
        }

        private void OnSocketDisconnected(object sender, string reason)
        {
           
        }

        private void OnMessageReceived(SocketIOResponse response)
        {
            try
            {
                // Cleared first, so a live message that arrives after a request for older messages
                // goes to the bottom and scrolls the view to the end.
                isLoadingOldMessages = false;
                var responseFull = response.GetValue<JsonElement>();

                if (response.GetValue<JsonElement>().ValueKind == JsonValueKind.Object)
                {

                    var MessageObj = response.GetValue<GroupChatModel.MessageModel>();

                    Set_Message_websocket(MessageObj);
                }
                else if (response.GetValue<JsonElement>().ValueKind == JsonValueKind.Array)
                {
                    // Deserialize the list of messages
                    var messages = JsonSerializer.Deserialize<List<GroupChatModel.Root>>(
                        responseFull.GetRawText());

                    foreach (var item in messages)
                    {
                        var MessageObj = item.message;
                        Set_Message_websocket(MessageObj);
                    }
                }
            }
            catch (Exception ex)
            {
                Dispatcher.Invoke(() => MessageBox.Show("Error processing message: " + ex.Message));
            }
        }

        /// <summary>
        /// Sends each message by type to a Process method, and each of those forwards to
        /// DisplayMessage. A type outside the six listed is not displayed, but
        /// Increase_Chat_Unread_Count is still called for it. A null message is ignored.
        /// </summary>
        private void Set_Message_websocket(GroupChatModel.MessageModel message)
        {
            try
            {
                if (message != null)
                {
                    var messageType = message.type;

                    switch (messageType)
                    {
                        case "text":
                            ProcessTextMessage(message);
                            break;
                        case "pdf":
                            ProcessPdfMessage(message);
                            break;
                        case "audio":
                            ProcessAudioMessage(message);
                            break;
                        case "url":
                            ProcessUrlMessage(message);
                            break;
                        case "image":
                            ProcessImageMessage(message);
                            break;
                        case "reply":
                            ProcessReplyMessage(message);
                            break;
                    }

                    Increase_Chat_Unread_Count();
                }
            }
            catch (Exception ex)
            {
                Dispatcher.Invoke(() => MessageBox.Show("Error processing WebSocket message: " + ex.Message));
            }
        }

        private void ProcessTextMessage(GroupChatModel.MessageModel message)
        {
            DisplayMessage(message);
        }

        private void ProcessPdfMessage(GroupChatModel.MessageModel message)
        {
            DisplayMessage(message);
        }

        private void ProcessAudioMessage(GroupChatModel.MessageModel message)
        {
            DisplayMessage(message);
        }

        private void ProcessUrlMessage(GroupChatModel.MessageModel message)
        {
            DisplayMessage(message);
        }

        private void ProcessImageMessage(GroupChatModel.MessageModel message)
        {
            DisplayMessage(message);
        }

        private void ProcessReplyMessage(GroupChatModel.MessageModel message)
        {
            DisplayMessage(message);
        }

        /// <summary>
        /// Converts a socket message into a MessageDisplayerInfo, merges it into Message_List by
        /// message_id, and schedules a render. The date is formatted with seconds so that
        /// Parse_Date_Time can read it back with its first exact layout when the tick sorts. Name
        /// is the sender's name here, and openpdf_file passes it to Web_Link_Viewer.
        /// </summary>
        private void DisplayMessage(GroupChatModel.MessageModel message)
        {
            DateTimeOffset formattedDate = Parse_Date_Time(message.date.ToString());

            var MessageInfo = new MessageDisplayerInfo
            {
                UserID = message.userId != null ? message.userId.ToString() : "",
                UserName = message.name,
                Message = message.message,
                Self_Message = message.userId != null ? (message.userId.ToString() == ID) : false,
                UserImage = Properties.Settings.Default.User_Profile,
                date = formattedDate.ToString("MMM dd, yyyy, hh:mm:ss tt"),
                Name = message.name,
                message_id = message.id.ToString(),
                pin = message.pin.ToString(),
                type = message.type,
                reply_Content = message.reply_Content,
                reply_Id = message.reply_Id,
                reply_Image = message.reply_Image,
                reply_Time = message.reply_Time,
                is_edited = message.is_edited
            };

            // The nested lock on the same object below does not block, because a thread may
            // re-enter a lock it already holds.
            lock (Live_LOCK)
            {
            var existingMessage = Message_List.FirstOrDefault(m => m.message_id == MessageInfo.message_id);

            // Updating the existing object keeps one entry per id. Anything already holding it,
            // such as PinnedMessage.Tag set by the tick, sees the new values.
            if (existingMessage != null)
            {
                existingMessage.Message = MessageInfo.Message;
                existingMessage.date = MessageInfo.date;
                existingMessage.pin = MessageInfo.pin;
                existingMessage.is_edited = MessageInfo.is_edited;
                existingMessage.type = MessageInfo.type;
                existingMessage.reply_Content = MessageInfo.reply_Content;
                existingMessage.reply_Id = MessageInfo.reply_Id;
                existingMessage.reply_Image = MessageInfo.reply_Image;
                existingMessage.reply_Time = MessageInfo.reply_Time;

                // An update that marks a known message as pinned resets pin to "0" on every other
                // entry. This keeps at most one message marked as pinned.
                foreach (var msg in Message_List)
                {
                    if (MessageInfo.pin == "1" && msg.message_id != MessageInfo.message_id)
                    {
                        msg.pin = "0";
                    }
                }
            }
            else
            {
                // First sighting of this id; the next tick creates its bubble.
                Message_List.Add(MessageInfo);
            }

            lock (Live_LOCK)
            {
                // Arrivals goes up by one only while it is fewer than two ahead of Ticks, so it stops
                // at Ticks + 2. With Ticks at 0, a burst of five messages leaves Arrivals at 1, 2, 2, 2,
                // 2.
                LiveTimerArrivals += LiveTimerArrivals - LiveTimerTicks < 2 ? 1 : 0;
                LiveMessageSettingTimer.Start();
            }
            }
        }


        /// <summary>
        /// Fires when the view reaches the very top and Chat_Holder has at least 20 rows. The id of
        /// the oldest shown message is sent to the server as the point to page back from, and
        /// isLoadingOldMessages makes the tick insert the answer above the current rows. With 19
        /// rows or fewer the flag is cleared and nothing is requested. Each return to offset 0
        /// sends another request.
        /// </summary>
        private void Chat_Holder_Scroll_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (Chat_Holder_Scroll.VerticalOffset == 0)
            {
                if (Chat_Holder.Children.Count > 19)
                {
                    // Only the first row is checked, and within it only the first bubble of a
                    // known type. A first row without one sends nothing.
                    if (Chat_Holder.Children[0] is Grid gridItem1)
                    {
                        MessageDisplayerInfo firstmessage = null;
                        foreach (var item1 in gridItem1.Children)
                        {
                            if (item1 is Chat_message_displayer child1)
                            {
                                firstmessage = child1.Tag as MessageDisplayerInfo;
                                break;
                            }
                            else if (item1 is Chat_audio_displayer child2)
                            {
                                firstmessage = child2.Tag as MessageDisplayerInfo;
                                break;
                            }
                            else if (item1 is Chat_image_displayer child3)
                            {
                                firstmessage = child3.Tag as MessageDisplayerInfo;
                                break;
                            }
                            else if (item1 is Chat_pdf_displayer child4)
                            {
                                firstmessage = child4.Tag as MessageDisplayerInfo;
                                break;
                            }
                            else if (item1 is MessageReply_UserControl child5)
                            {
                                firstmessage = child5.Tag as MessageDisplayerInfo;
                                break;
                            }
                        }

                        if (firstmessage != null)
                        {
                            isLoadingOldMessages = true;
                            string firstMessageId = firstmessage.message_id;
                            EmitRequestForOlderMessages(firstMessageId);
                        }
                    }
                }
                else
                {
                    isLoadingOldMessages = false;
                }
            }
        }

        /// <summary>
        /// Asks for the history before the given message, as {"roomId":"..", "chatId":".."}. The
        /// emit is not awaited, and the answer arrives through the fetchMessageHistory handler.
        /// </summary>
        private void EmitRequestForOlderMessages(string lastMessageId)
        {
            string msg = $"{{\"roomId\":\"{Group_Id}\", \"chatId\":\"{lastMessageId}\"}}";
            socket.EmitAsync("fetchMessageHistory", msg);
        }

        /// <summary>
        /// Reads the joinRoom answer and, when groups.GroupMessage has any entry, shows the first
        /// one in the pinned banner. Text is cut to 100 characters plus "...", so a 150-character
        /// text shows as 103 characters. Image, audio and pdf show the part of the URL after the
        /// last '/'. Other types, such as url or reply, leave the banner unchanged.
        /// </summary>
        private void OnRoomJoined(SocketIOResponse response)
        {
            var responseFull = response.GetValue<JsonElement>();

            if (response.GetValue<JsonElement>().ValueKind == JsonValueKind.Object)
            {
                var MessageObj = response.GetValue<GroupChatModel.GroupRoot>();

                if (MessageObj.groups.GroupMessage.Count > 0)
                {
                    GroupChatModel.Message firstMessage = MessageObj.groups.GroupMessage[0].message;

                    // The date here is formatted as "yyyy-MM-dd HH:mm:ss" straight from the Unix
                    // ms, without the 5 h 30 min shift that Parse_Date_Time adds.
                    MessageDisplayerInfo msginfo = new MessageDisplayerInfo
                    {
                        UserID = firstMessage.userId.ToString(),
                        UserName = firstMessage.name,
                        message_type = firstMessage.type,
                        Message = firstMessage.message,
                        UserImage = null,
                        date = DateTimeOffset.FromUnixTimeMilliseconds(firstMessage.date).ToString("yyyy-MM-dd HH:mm:ss"),
                        Self_Message = firstMessage.userId == ID,
                        Name = firstMessage.name,
                        pin = firstMessage.pin.ToString(),
                        type = firstMessage.type,
                        video_id = null,
                        MessageUserType = null,
                        reply_Id = null,
                        reply_Content = null,
                        reply_Image = null,
                        reply_Time = null,
                        message_id = firstMessage.id.ToString() ,
                        is_edited = firstMessage.is_edited,
                        dateAgo = firstMessage.date
                    };

                    if (firstMessage != null)
                    {
                        switch (firstMessage.type)
                        {
                            case "audio":
                            case "image":
                                Dispatcher.Invoke(() =>
                                {
                                    string imageName = GetImageNameFromUrl(msginfo.Message);
                                    PinnedMessage.Content = imageName;
                                    // Auto height reveals the banner; the tick's unpin path hides
                                    // it again with a height of 0.
                                    PinnedGrid.Height = GridLength.Auto;
                                    PinnedMessage.Tag = msginfo;
                                    // Stored so that a later unpin of this same id clears the
                                    // banner.
                                    _currentPinnedMessageId = msginfo.message_id;
                                });
                                break;
                            case "text":
                                Dispatcher.Invoke(() =>
                                {
                                    string shortMessage = msginfo.Message.Length > 100
                                        ? msginfo.Message.Substring(0, 100) + "..."
                                        : msginfo.Message;

                                    PinnedMessage.Content = shortMessage;
                                    PinnedGrid.Height = GridLength.Auto;
                                    PinnedMessage.Tag = msginfo;
                                    _currentPinnedMessageId = msginfo.message_id;
                                });
                                break;
                            case "pdf":
                                Dispatcher.Invoke(() =>
                                {
                                    string imageName = GetImageNameFromUrl(msginfo.Message);
                                    PinnedMessage.Content = imageName;
                                    PinnedGrid.Height = GridLength.Auto;
                                    PinnedMessage.Tag = msginfo;
                                    _currentPinnedMessageId = msginfo.message_id;
                                });
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// JoinRoom and the string SendMessage below emit raw text only while the client reports
        /// Connected. Otherwise they return without sending.
        /// </summary>
        private async Task JoinRoom(string roomName)
        {
            if (socket.Connected)
            {
                await socket.EmitAsync("joinRoom", roomName);
            }
        }

        private async Task SendMessage(string message)
        {
            if (socket.Connected)
            {
                await socket.EmitAsync("message", message);
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Renders Message_List. It stops the timer, sorts the list by parsed date under Live_LOCK,
        /// then visits every entry in order. An id not yet in Already_Added_Messages gets a new
        /// bubble wrapped in a Grid; a known id only refreshes its pin and, for text, its text and
        /// edited mark. A DispatcherTimer ticks on the UI thread, so each Dispatcher.Invoke here
        /// runs inline while the lock is held.
        /// </summary>
        private void LiveMessageSettingTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first, so each tick handles one batch. A Start from a later arrival
            // schedules the next pass.
            LiveMessageSettingTimer.Stop();
            lock (Live_LOCK)
            {
            // Entries sort by their date text read back through Parse_Date_Time. Entries with
            // equal dates keep their previous relative order, because OrderBy is a stable sort.
            Message_List = Message_List.OrderBy(Sorting_Message => Parse_Date_Time(Sorting_Message.date)).ToList();

            if (Message_List.Count > 0)
            {
                No_messages.Visibility = Visibility.Hidden;
                // Insert position for a page of older history. Each new row goes at insertAt,
                // which then moves down by one, so three new rows land at 0, 1 and 2 in date order
                // above the existing rows. Reply rows are inserted at index 0 instead.
                int insertAt = 0;

                // i is fixed at the count, so the index (Count - i) + j is just j and the loop
                // visits every entry once.
                for (int i = Message_List.Count, j = 0; j < i; j++)
                {
                    var message = Message_List[(Message_List.Count - i) + j];

                    switch (message.type)
                    {
                        case "pdf":

                            Dispatcher.Invoke(() =>
                            {
                                if (!Already_Added_Messages.Any(x => x == message.message_id))
                                {
                                    // New id: builds the pdf bubble, hooks its open and delete
                                    // events, and records it in the pdf map for later pin updates.
                                    Chat_pdf_displayer Message_Displayer = new Chat_pdf_displayer(message.UserName, message.date, message.Message, message.Self_Message, message.Name, message.pin, message.UserID, message)
                                    {
                                        HorizontalAlignment = message.Self_Message ? HorizontalAlignment.Right : HorizontalAlignment.Left,
                                        Margin = new Thickness(10, 0, 10, 0)
                                    };
                                    Message_Displayer.openpdffile += openpdf_file;
                                    Message_Displayer.Deleteclick += pdf_Displayer_Deleteclick;
                                    messagepdfDisplayerDictionary[message.message_id] = Message_Displayer;

                                    Grid chat_Grid = new Grid();
                                    {
                                        chat_Grid.Margin = new Thickness(0, 5, 0, 5);
                                        chat_Grid.Children.Add(Message_Displayer);
                                    }

                                    Already_Added_Messages.Add(message.message_id);

                                    // If the new bubble shows its pin mark, the banner shows the
                                    // file name at a fixed height of 40.
                                    if (Message_Displayer.pin_picture.Visibility == Visibility.Visible)
                                    {
                                        string imageName = GetImageNameFromUrl(message.Message);
                                        PinnedMessage.Content = imageName;
                                        PinnedGrid.Height = new GridLength(40);
                                    }

                                    // While older history is loading, the row goes above the
                                    // existing ones and the view jumps to offset 700. Otherwise
                                    // the row is appended and the view scrolls to the end.
                                    if (isLoadingOldMessages)
                                    {
                                        Chat_Holder.Children.Insert(insertAt++, chat_Grid);
                                        Chat_Holder_Scroll.ScrollToVerticalOffset(700);
                                    }
                                    else
                                    {
                                        Chat_Holder.Children.Add(chat_Grid);
                                        Chat_Holder_Scroll.ScrollToEnd();
                                    }
                                }
                                else
                                {
                                    // Known id: only the pin state is refreshed. Pinning fills the
                                    // banner with the file name and uses this entry as its Tag.
                                    // Unpinning clears the banner only when this id is the one it
                                    // shows, so unpinning a different message leaves the current
                                    // banner alone.
                                    if (messagepdfDisplayerDictionary.ContainsKey(message.message_id))
                                    {
                                        var Message_Displayer = messagepdfDisplayerDictionary[message.message_id];

                                        if (message.pin == "1")
                                        {
                                            Message_Displayer.pin_picture.Visibility = Visibility.Visible;
                                            string imageName = GetImageNameFromUrl(message.Message);
                                            PinnedMessage.Content = imageName;
                                            PinnedMessage.Tag = message;
                                            PinnedGrid.Height = GridLength.Auto;
                                            _currentPinnedMessageId = message.message_id;
                                        }
                                        else
                                        {
                                            Message_Displayer.pin_picture.Visibility = Visibility.Hidden;
                                            if (_currentPinnedMessageId == message.message_id)
                                            {
                                                PinnedMessage.Content = string.Empty;
                                                PinnedMessage.Tag = null;
                                                PinnedGrid.Height = new GridLength(0);
                                                _currentPinnedMessageId = null;
                                            }
                                        }
                                    }
                                }
                            });

                            break;

                        case "image":
                            // Same flow as the pdf case. The bubble's image reply event also goes
                            // to Message_Displayer_image_rply, which starts a reply that quotes
                            // this image.
                            Dispatcher.Invoke(() =>
                            {
                                if (!Already_Added_Messages.Any(x => x == message.message_id))
                                {
                                    Chat_image_displayer Message_Displayer = new Chat_image_displayer(message.UserName, message.date, message.Message, message.Self_Message, message.Name, message.pin, message.UserID, message)
                                    {
                                        HorizontalAlignment = message.Self_Message ? HorizontalAlignment.Right : HorizontalAlignment.Left,
                                        Margin = new Thickness(10, 0, 10, 0)
                                    };
                                    Message_Displayer.image_rply += Message_Displayer_image_rply;
                                    Message_Displayer.Deleteclick += image_Displayer_Deleteclick;
                                    messageimageDisplayerDictionary[message.message_id] = Message_Displayer;

                                    Grid chat_Grid = new Grid();
                                    {
                                        chat_Grid.Margin = new Thickness(0, 5, 0, 5);
                                        chat_Grid.Children.Add(Message_Displayer);
                                    }

                                    Already_Added_Messages.Add(message.message_id);

                                    if (Message_Displayer.pin_picture.Visibility == Visibility.Visible)
                                    {
                                        string imageName = GetImageNameFromUrl(message.Message);
                                        PinnedMessage.Content = imageName;
                                        PinnedGrid.Height = new GridLength(40);
                                    }

                                    if (isLoadingOldMessages)
                                    {
                                        Chat_Holder.Children.Insert(insertAt++, chat_Grid);
                                        Chat_Holder_Scroll.ScrollToVerticalOffset(700);
                                    }
                                    else
                                    {
                                        Chat_Holder.Children.Add(chat_Grid);
                                        Chat_Holder_Scroll.ScrollToEnd();
                                    }
                                }
                                else
                                {
                                    if (messageimageDisplayerDictionary.ContainsKey(message.message_id))
                                    {
                                        var Message_Displayer = messageimageDisplayerDictionary[message.message_id];

                                        if (message.pin == "1")
                                        {
                                            Message_Displayer.pin_picture.Visibility = Visibility.Visible;
                                            string imageName = GetImageNameFromUrl(message.Message);
                                            PinnedMessage.Content = imageName;
                                            PinnedMessage.Tag = message;
                                            PinnedGrid.Height = GridLength.Auto;
                                            _currentPinnedMessageId = message.message_id;
                                        }
                                        else
                                        {
                                            Message_Displayer.pin_picture.Visibility = Visibility.Hidden;
                                            if (_currentPinnedMessageId == message.message_id)
                                            {
                                                PinnedMessage.Content = string.Empty;
                                                PinnedMessage.Tag = null;
                                                PinnedGrid.Height = new GridLength(0);
                                                _currentPinnedMessageId = null;
                                            }
                                        }
                                    }
                                }
                            });

                            break;

                        case "audio":

                            Dispatcher.Invoke(() =>
                            {
                                if (!Already_Added_Messages.Any(x => x == message.message_id))
                                {
                                    // The audio bubble's Tag is set to its entry here. The delete
                                    // handlers, DeleteChatMessage and the scroll-to-top lookup
                                    // read that Tag.
                                    Chat_audio_displayer Message_Displayer = new Chat_audio_displayer(message.UserName, message.date, message.Message, message.Self_Message, message.Name, message.pin, message.UserID, message)
                                    {
                                        HorizontalAlignment = message.Self_Message ? HorizontalAlignment.Right : HorizontalAlignment.Left,
                                        Margin = new Thickness(10, 0, 10, 0),
                                        Tag = message
                                    };
                                    Message_Displayer.Deleteclick += audio_Displayer_Deleteclick;
                                    messageaudioDisplayerDictionary[message.message_id] = Message_Displayer;

                                    Grid chat_Grid = new Grid();
                                    {
                                        chat_Grid.Margin = new Thickness(0, 5, 0, 5);
                                        chat_Grid.Children.Add(Message_Displayer);
                                    }

                                    Already_Added_Messages.Add(message.message_id);

                                    if (Message_Displayer.pin_picture.Visibility == Visibility.Visible)
                                    {
                                        string imageName = GetImageNameFromUrl(message.Message);
                                        PinnedMessage.Content = imageName;
                                        PinnedGrid.Height = new GridLength(40);
                                    }

                                    if (isLoadingOldMessages)
                                    {
                                        Chat_Holder.Children.Insert(insertAt++, chat_Grid);
                                        Chat_Holder_Scroll.ScrollToVerticalOffset(700);
                                    }
                                    else
                                    {
                                        Chat_Holder.Children.Add(chat_Grid);
                                        Chat_Holder_Scroll.ScrollToEnd();
                                    }
                                }
                                else
                                {
                                    if (messageaudioDisplayerDictionary.ContainsKey(message.message_id))
                                    {
                                        var Message_Displayer = messageaudioDisplayerDictionary[message.message_id];

                                        if (message.pin == "1")
                                        {
                                            Message_Displayer.pin_picture.Visibility = Visibility.Visible;
                                            string imageName = GetImageNameFromUrl(message.Message);
                                            PinnedMessage.Content = imageName;
                                            PinnedMessage.Tag = message;
                                            PinnedGrid.Height = GridLength.Auto;
                                            _currentPinnedMessageId = message.message_id;
                                        }
                                        else
                                        {
                                            Message_Displayer.pin_picture.Visibility = Visibility.Hidden;
                                            if (_currentPinnedMessageId == message.message_id)
                                            {
                                                PinnedMessage.Content = string.Empty;
                                                PinnedMessage.Tag = null;
                                                PinnedGrid.Height = new GridLength(0);
                                                _currentPinnedMessageId = null;
                                            }
                                        }
                                    }
                                }
                            });

                            break;

                        case "url":
                            // Link bubbles open through Message_WebLinkClick. A link id that is
                            // already known is left as it was drawn.
                            Dispatcher.Invoke(() =>
                            {
                                if (!Already_Added_Messages.Any(x => x == message.message_id))
                                {
                                    Chats_weblink_displayer Message_Displayer = new Chats_weblink_displayer(message.UserName, message.date, message.Message, message.Self_Message, message.Name, message.pin, message.UserID, message)
                                    {
                                        HorizontalAlignment = message.Self_Message ? HorizontalAlignment.Right : HorizontalAlignment.Left,
                                        Margin = new Thickness(10, 0, 10, 0)
                                    };
                                    Message_Displayer.openWebViewURL += Message_WebLinkClick;

                                    Grid chat_Grid = new Grid();
                                    {
                                        chat_Grid.Margin = new Thickness(0, 5, 0, 5);
                                        chat_Grid.Children.Add(Message_Displayer);
                                    }

                                    Already_Added_Messages.Add(message.message_id);

                                    if (isLoadingOldMessages)
                                    {
                                        Chat_Holder.Children.Insert(insertAt++, chat_Grid);
                                        Chat_Holder_Scroll.ScrollToVerticalOffset(700);
                                    }
                                    else
                                    {
                                        Chat_Holder.Children.Add(chat_Grid);
                                        Chat_Holder_Scroll.ScrollToEnd();
                                    }
                                }

                            });
                            break;

                        case "reply":
                            Dispatcher.Invoke(() =>
                            {
                                // A reply quotes the message it answers; its bubble is drawn once.
                                if (!Already_Added_Messages.Any(x => x == message.message_id))
                                {
                                    MessageReply_UserControl Reply_Displayer = new MessageReply_UserControl(message.UserName, message.date, message.Message, message.Self_Message, message.Name, message.pin, message.UserID, message)
                                    {
                                        HorizontalAlignment = message.Self_Message ? HorizontalAlignment.Right : HorizontalAlignment.Left,
                                        Margin = new Thickness(10, 0, 10, 0)
                                    };
                                    // Reply_Click starts a reply to this reply;
                                    // Reply_Message_Click scrolls to the message it quotes.
                                    Reply_Displayer.Reply_Click += Message_Displayer_Reply_Click;
                                    Reply_Displayer.Reply_Message_Click += Message_Displayer_Reply_Message_Click;

                                    Grid chat_Grid = new Grid();
                                    {
                                        chat_Grid.Margin = new Thickness(0, 5, 0, 5);
                                        chat_Grid.Children.Add(Reply_Displayer);
                                    }

                                    Already_Added_Messages.Add(message.message_id);

                                    if (isLoadingOldMessages)
                                    {
                                        Chat_Holder.Children.Insert(0, chat_Grid);
                                        Chat_Holder_Scroll.ScrollToVerticalOffset(700);
                                    }
                                    else
                                    {
                                        Chat_Holder.Children.Add(chat_Grid);
                                        Chat_Holder_Scroll.ScrollToEnd();
                                    }
                                }
                            });
                            break;

                        default:
                            // Text, and any type not listed above, gets a Chat_message_displayer
                            // with edit, delete and reply events.
                            Dispatcher.Invoke(() =>
                            {
                                if (!Already_Added_Messages.Any(x => x == message.message_id))
                                {
                                    Chat_message_displayer Message_Displayer = new Chat_message_displayer(message.UserName, message.date, message.Message, message.Self_Message, message.Name, message.pin, message.UserID, message);
                                    {
                                        Message_Displayer.Editclick += Message_Displayer_Editclick;
                                        Message_Displayer.Deleteclick += Message_Displayer_Deleteclick;
                                        Message_Displayer.Replyclick += Message_Displayer_Replyclick;
                                    }

                                    Message_Displayer.HorizontalAlignment = message.Self_Message ? HorizontalAlignment.Right : HorizontalAlignment.Left;
                                    Message_Displayer.Margin = new Thickness(10, 0, 10, 0);
                                    messageDisplayerDictionary[message.message_id] = Message_Displayer;

                                    Grid chat_Grid = new Grid();
                                    {
                                        chat_Grid.Margin = new Thickness(0, 5, 0, 5);
                                        chat_Grid.Children.Add(Message_Displayer);
                                    }

                                    Already_Added_Messages.Add(message.message_id);

                                    if (Message_Displayer.pin_picture.Visibility == Visibility.Visible)
                                    {
                                        PinnedMessage.Content = message.Message;
                                        PinnedGrid.Height = new GridLength(40);
                                    }

                                    if (isLoadingOldMessages)
                                    {
                                        Chat_Holder.Children.Insert(insertAt++, chat_Grid);
                                        Chat_Holder_Scroll.ScrollToVerticalOffset(700);
                                    }
                                    else
                                    {
                                        Chat_Holder.Children.Add(chat_Grid);
                                        Chat_Holder_Scroll.ScrollToEnd();
                                    }
                                }
                                else
                                {
                                    // Known text id: the bubble's text and Tag are replaced with
                                    // the current entry, and the edited mark follows is_edited.
                                    // Pinning shows at most the first 100 characters plus "..." in
                                    // the banner. Unpinning clears the banner only when this id is
                                    // the one it shows.
                                    if (messageDisplayerDictionary.ContainsKey(message.message_id))
                                    {
                                        var Message_Displayer = messageDisplayerDictionary[message.message_id];
                                        Message_Displayer.Message.Text = message.Message;
                                        Message_Displayer.Tag = message;

                                        if (message.is_edited == "1")
                                        {
                                            Message_Displayer.IsEdited.Visibility = Visibility.Visible;
                                        }
                                        else
                                        {
                                            Message_Displayer.IsEdited.Visibility = Visibility.Hidden;
                                        }
                                        if (message.pin == "1")
                                        {
                                            Message_Displayer.pin_picture.Visibility = Visibility.Visible;
                                            string shortMessage = message.Message.Length > 100
                                            ? message.Message.Substring(0, 100) + "..."
                                            : message.Message;

                                            PinnedMessage.Content = shortMessage;
                                            PinnedMessage.Tag = message;
                                            PinnedGrid.Height = GridLength.Auto;
                                            _currentPinnedMessageId = message.message_id;
                                        }
                                        else
                                        {
                                            Message_Displayer.pin_picture.Visibility = Visibility.Hidden;
                                            if (_currentPinnedMessageId == message.message_id)
                                            {
                                                PinnedMessage.Content = string.Empty;
                                                PinnedMessage.Tag = null;
                                                PinnedGrid.Height = new GridLength(0);
                                                _currentPinnedMessageId = null;
                                            }
                                        }
                                    }
                                }
                            });
                            break;
                    }
                }
            }
            else
                No_messages.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Asks the server to delete this pdf message. The bubble is removed only when the server's
        /// deleteChat event reaches DeleteChatMessage. The payload is {"roomId":"..",
        /// "chatId":".."}, and the emit is not awaited.
        /// </summary>
        private void pdf_Displayer_Deleteclick(object sender, EventArgs e)
        {
            var deleteMessage = sender as Chat_pdf_displayer;

            if (deleteMessage != null)
            {
                var deleteMessageInfo = deleteMessage.Tag as MessageDisplayerInfo;

                if (deleteMessageInfo != null)
                {
                    DeleteMessageID = deleteMessageInfo.message_id;
                    Message_Composer.Text = "";
                    string msg = $"{{\"roomId\":\"{Group_Id}\", \"chatId\":\"{DeleteMessageID}\"}}";
                    socket.EmitAsync("deleteChat", msg);
                }
            }
        }

        /// <summary>
        /// Returns the text after the last '/', so ".../a/b.pdf" gives "b.pdf". A string with no
        /// '/' comes back whole, because LastIndexOf gives -1 and Substring starts at 0. A null url
        /// throws.
        /// </summary>
        private static string GetImageNameFromUrl(string url)
        {
            string decodedUrl = (url);

            string imageFileName = decodedUrl.Substring(decodedUrl.LastIndexOf('/') + 1);

            return imageFileName;
        }

        /// <summary>
        /// Same delete request as pdf_Displayer_Deleteclick, for an image bubble.
        /// </summary>
        private void image_Displayer_Deleteclick(object sender, EventArgs e)
        {
            var deleteMessage = sender as Chat_image_displayer;

            if (deleteMessage != null)
            {
                var deleteMessageInfo = deleteMessage.Tag as MessageDisplayerInfo;

                if (deleteMessageInfo != null)
                {
                    DeleteMessageID = deleteMessageInfo.message_id;
                    Message_Composer.Text = "";
                    string msg = $"{{\"roomId\":\"{Group_Id}\", \"chatId\":\"{DeleteMessageID}\"}}";
                    socket.EmitAsync("deleteChat", msg);
                }
            }
        }

        /// <summary>
        /// Same delete request as pdf_Displayer_Deleteclick, for an audio bubble.
        /// </summary>
        private void audio_Displayer_Deleteclick(object sender, EventArgs e)
        {
            var deleteMessage = sender as Chat_audio_displayer;

            if (deleteMessage != null)
            {
                var deleteMessageInfo = deleteMessage.Tag as MessageDisplayerInfo;

                if (deleteMessageInfo != null)
                {
                    DeleteMessageID = deleteMessageInfo.message_id;
                    Message_Composer.Text = "";
                    string msg = $"{{\"roomId\":\"{Group_Id}\", \"chatId\":\"{DeleteMessageID}\"}}";
                    socket.EmitAsync("deleteChat", msg);
                }
            }
        }

        /// <summary>
        /// Same delete request as pdf_Displayer_Deleteclick, for a text bubble.
        /// </summary>
        private void Message_Displayer_Deleteclick(object sender, EventArgs e)
        {
            var deleteMessage = sender as Chat_message_displayer;

            if (deleteMessage != null)
            {
                var deleteMessageInfo = deleteMessage.Tag as MessageDisplayerInfo;

                if (deleteMessageInfo != null)
                {
                    DeleteMessageID = deleteMessageInfo.message_id;
                    Message_Composer.Text = "" ;
                    string msg = $"{{\"roomId\":\"{Group_Id}\", \"chatId\":\"{DeleteMessageID}\"}}";
                    socket.EmitAsync("deleteChat", msg);
                }
            }
        }

        /// <summary>
        /// Copies the bubble's text into the composer and sets EditMessageID, which turns the next
        /// send into an editChat for this id. deleteMessage here is the bubble being edited. The
        /// attach button and the reply image preview are hidden while editing.
        /// </summary>
        private void Message_Displayer_Editclick(object sender, EventArgs e)
        {
            var deleteMessage = sender as Chat_message_displayer;

            if (deleteMessage != null)
            {
                var deleteMessageInfo = deleteMessage.Tag as MessageDisplayerInfo;

                if (deleteMessageInfo != null)
                {
                    EditMessageID = deleteMessageInfo.message_id;
                    Message_Composer.Text =  deleteMessageInfo.Message;
                }
                attached_image.Visibility = Visibility.Hidden;
                imagerply.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Reply and edit state shared by the bubble click handlers and the send path. rep_Id and
        /// rep_Image go into the next reply, EditMessageID marks the next send as an edit, and
        /// image_url names the file that FileName caches.
        /// </summary>
        string rep_Id;
        string EditMessageID;
        string DeleteMessageID;
        string image_url;
        string rep_Image;
        /// <summary>
        /// Starts a reply to an image. rep_Id and rep_Image take the message's id and URL, the
        /// reply bar shows the file name from the URL path, and a preview is loaded. image_url has
        /// to be assigned before LoadImageFromURL, because FileName builds the cache path from it.
        /// </summary>
        private void Message_Displayer_image_rply(object sender, EventArgs e)
        {
            var ReplyMessage = sender as Chat_image_displayer;

            if (ReplyMessage != null)
            {
                var ReplyMessageinfo = ReplyMessage.Tag as MessageDisplayerInfo;

                if (ReplyMessageinfo != null)
                {
                    rep_Id = ReplyMessageinfo.message_id;
                    image_url = ReplyMessageinfo.Message;
                    Uri uri = new Uri(ReplyMessageinfo.Message);
                    replyMess.Text = System.IO.Path.GetFileName(uri.LocalPath);
                    rep_Image = ReplyMessageinfo.Message;
                }
                attached_image.Visibility = Visibility.Hidden;
                imagerply.Visibility = Visibility.Visible;
                imagerply.Source = LoadImageFromURL(image_url);
                replyTime.Text = ReplyMessageinfo.date;
            }
            replies.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Starts a reply to a reply bubble. Its id becomes rep_Id, and rep_Image is emptied so the
        /// new reply carries no image; the bar shows the quoted text and date.
        /// </summary>
        private void Message_Displayer_Reply_Click(object sender, EventArgs e)
        {
            var ReplyMessage = sender as MessageReply_UserControl;

            if (ReplyMessage != null)
            {
                var Originalinfo = ReplyMessage.Tag as MessageDisplayerInfo;
                if (Originalinfo != null)
                {
                    rep_Id = Originalinfo.message_id;
                    rep_Image = "";
                }
                attached_image.Visibility = Visibility.Hidden;
                imagerply.Visibility = Visibility.Hidden;
                replyMess.Text = Originalinfo.Message;
                replyTime.Text = Originalinfo.date;
            }
            replies.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// Scrolls to the message a reply quotes by treating reply_Id as a row index in
        /// Chat_Holder. A non-numeric id or an index out of range throws and is swallowed, and the
        /// view does not move.
        /// </summary>
        private void Message_Displayer_Reply_Message_Click(object sender, EventArgs e)
        {
            var reply_message = sender as MessageReply_UserControl;
            if (reply_message != null)
            {
                var reply_messageinfo = reply_message.Tag as MessageDisplayerInfo;
                try
                {
                    string index = reply_messageinfo.reply_Id;
                    var desiredElement = Chat_Holder.Children[Convert.ToInt32(index)];
                    double yOffset = offsetCalc(desiredElement);
                    scrolltosearchresult(Convert.ToInt32(yOffset));
                }
                catch { }
            }
        }

        /// <summary>
        /// Gives the element's row index in Chat_Holder; the caller passes it on to
        /// scrolltosearchresult as the row to scroll to.
        /// </summary>
        private double offsetCalc(UIElement desiredElement)
        {
            for (int i = 0; i <= Chat_Holder.Children.Count; i++)
            {
                if (Chat_Holder.Children[i] == desiredElement)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Starts a reply to a text bubble and sets up the same state as
        /// Message_Displayer_Reply_Click.
        /// </summary>
        private void Message_Displayer_Replyclick(object sender, EventArgs e)
        {
            var ReplyMessage = sender as Chat_message_displayer;

            if (ReplyMessage != null)
            {
                var ReplyMessageinfo = ReplyMessage.Tag as MessageDisplayerInfo;
                if (ReplyMessageinfo != null)
                {
                    rep_Id = ReplyMessageinfo.message_id;
                    rep_Image = "";
                }
                attached_image.Visibility = Visibility.Hidden;
                imagerply.Visibility = Visibility.Hidden;
                replyMess.Text = ReplyMessageinfo.Message;
                replyTime.Text = ReplyMessageinfo.date;
            }
            replies.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Local cache path for a reply image, built from image_url and not from any URL passed to
        /// LoadImageFromURL. The last URL segment gets ".jpg" appended, so ".../x.png" is cached as
        /// "x.png.jpg" under LocalApplicationData\WelneNia.
        /// </summary>
        private string FileName
        {
            get
            {
                string folder = Path.GetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WelneNia"));
                string name = Path.GetFileName(image_url.Split('/').Last()) + ".jpg";
                string path = Path.GetFullPath(Path.Combine(folder, name));
                // Throws when the combined path does not lie inside the cache folder.
                // LoadImageFromURL catches that and returns null.
                if (!path.StartsWith(folder + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                    throw new InvalidOperationException("Invalid image file name.");
                return path;
            }
        }

        /// <summary>
        /// Downloads URL into the cache file named by FileName unless that file already exists,
        /// then loads a BitmapImage from the local file. The cache name comes from image_url, not
        /// from URL, so both have to refer to the same image. Any failure returns null, which
        /// leaves imagerply empty.
        /// </summary>
        private BitmapImage LoadImageFromURL(string URL)
        {
            try
            {
                using (WebClient webClient = new WebClient())
                {
                    if (!System.IO.File.Exists(FileName))
                    {
                        System.IO.FileInfo fileInfo = new System.IO.FileInfo(FileName);

                        // The folder is created on first use, before DownloadFile writes into it.
                        if (!fileInfo.Directory.Exists)
                            fileInfo.Directory.Create();

                        webClient.DownloadFile(URL, FileName);
                    }

                    BitmapImage bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.UriSource = new Uri(FileName);
                    bitmap.EndInit();

                    return bitmap;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Raised after App.link_Name and App.chat_message_Link_URL are set, so a handler can read
        /// the link from them.
        /// </summary>
        public event EventHandler On_openWebViewLink;
        private void Message_WebLinkClick(object sender, EventArgs e)
        {
            // Link bubbles of the group chat are Chats_weblink_displayer; the name shown is the
            // sender's, as msgInfo.Name holds it. The link opens here like a pinned PDF.
            string link_URL = (sender as Chats_weblink_displayer).Message.Text;
            App.link_Name = (sender as Chats_weblink_displayer).User_Name.Text;
            App.chat_message_Link_URL = link_URL;
            On_openWebViewLink?.Invoke(this, e);
            // ShowDialog is modal, so this handler returns only after the viewer is closed.
            new Web_Link_Viewer(App.link_Name, link_URL, false) { Topmost = true }.ShowDialog();
        }

        public event EventHandler On_savepdf;
        private void Send_btn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Send_Message();
        }

        private void openpdf_file(object sender, EventArgs e)
        {
            // Opens like a pinned PDF, with the viewer's toolbar hidden.
            var pdf_message = (sender as Chat_pdf_displayer)?.Tag as MessageDisplayerInfo;
            // A sender that is not a pdf bubble, or whose Tag is not a MessageDisplayerInfo, opens
            // nothing.
            if (pdf_message != null)
                new Web_Link_Viewer(pdf_message.Name, pdf_message.Message + "#toolbar=0", false) { Topmost = true }.ShowDialog();
        }

        public bool Is_Typing = false;
        /// <summary>
        /// Sets the typing flag on every key down, including Enter, which also sends; key up clears
        /// it.
        /// </summary>
        private void Message_Composer_PreviewKeyDown_1(object sender, KeyEventArgs e)
        {
            Is_Typing = true;
            if (e.Key == Key.Enter)
                Send_Message();
        }

        private void Message_Composer_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            Is_Typing = false;
        }
        private string newUrl;

        /// <summary>
        /// Sends whatever the composer holds. If a file is attached (selectedImagePath set), it is
        /// uploaded and sent as its URL, and the composer text, which shows the file name, is not
        /// sent. Plain text goes to the worker, and the composer is cleared at once, before the
        /// emit runs. An empty or whitespace-only composer sends nothing, even with a file
        /// attached.
        /// </summary>
        private async void Send_Message()
        {
            if (string.IsNullOrWhiteSpace(Message_Composer.Text.Trim()))
            {
                return;
            }

            if (!string.IsNullOrEmpty(selectedImagePath))
            {
                string fileType = System.IO.Path.GetExtension(selectedImagePath).ToLower();

                // UploadFileToS3 sends the message itself; the returned URL is not used here. The
                // path is cleared afterwards whether the upload succeeded or not.
                string url = await UploadFileToS3(selectedImagePath, fileType);

                selectedImagePath = null;
            }
            else
            {
                var message = Message_Composer.Text;
                Message_Sending_Worker.RunWorkerAsync(message);
                Message_Composer.Text = "";
            }
        }

        public Attached_Menu attached_menu_control;

        /// <summary>
        /// Uploads the chosen file to S3 with Cognito identity-pool credentials, then sends a pdf
        /// or image message whose text is the CloudFront URL of the uploaded object. Returns that
        /// URL, or null after showing a message box when there is no connection, the file is
        /// missing, the status is not OK, or an exception occurs. The object key uses the file_Name
        /// field, not the selectedImagePath parameter.
        /// </summary>
        private async Task<string> UploadFileToS3(string selectedImagePath, string fileType)
        {
            if (!Helper.Check_Internet_Connection())
            {
                MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information");
                return null;
            }

            if (!File.Exists(selectedImagePath))
            {
                MessageBox.Show("The selected file does not exist. Please check the file path and try again.", "Error");
                return null;
            }

            var bucketRegion = App.clientdetails.S3_Region;
            var bucketName = App.clientdetails.Bucket_Name;
            var identityPoolId = App.clientdetails.Cognito_ID;
            // Key layout is appid/Upload_Image_To_Firebase/ID/file_Name, so two files with the
            // same name from the same user get the same key.
            var fileName = App.clientdetails.appid + "/" + "Upload_Image_To_Firebase/" + ID + "/" + file_Name;

            try
            {
                var credentials = new CognitoAWSCredentials(identityPoolId, bucketRegion);

                using (var s3Client = new AmazonS3Client(credentials, bucketRegion))
                {
                    var uploadRequest = new PutObjectRequest
                    {
                        BucketName = bucketName,
                        Key = fileName,
                        FilePath = selectedImagePath,
                        ContentType = fileType == ".pdf" ? "application/pdf" : "image/jpeg"
                    };

                    var response = await s3Client.PutObjectAsync(uploadRequest);

                    if (response.HttpStatusCode == HttpStatusCode.OK)
                    {
                        string cloudfrontbasepath = App.clientdetails.CloudFront_URL;
                        // The public URL is the configured CloudFront host followed by the same
                        // object key.
                        string cloudFrontUrl = $"https://{cloudfrontbasepath}/{fileName}";

                        var message = new GroupChatModel.SendMessage();
                        {
                            message.roomId = Group_Id;
                            message.message = new GroupChatModel.MessageModel
                            {
                                type = fileType == ".pdf" ? "pdf" : "image",
                                date = App.Server_Time.AddHours(-5).AddMinutes(-30).ToUnixTimeMilliseconds(),
                                is_active = "1",
                                name = Name,
                                pin = "0",
                                id = 0,
                                userId = ID,
                                platform = "3",
                                message = cloudFrontUrl,
                                group_id = Group_Id,
                                is_edited = "0"
                            };
                        };

                        // Sent with id 0 and is_edited "0". SendMessage still turns it into an
                        // editChat if an edit is pending.
                        SendMessage(message);

                        selectedImagePath = null;

                        Message_Composer.Text = "";

                        return cloudFrontUrl;
                    }
                    else
                    {
                        MessageBox.Show("Failed to upload the file. Please try again.", "Upload Error");
                        return null;
                    }
                }
            }
            catch (AmazonS3Exception s3Ex)
            {
                MessageBox.Show($"AWS S3 Upload Error: {s3Ex.Message}. Please check your AWS configuration or try again later.", "S3 Upload Error");
                // upload_check is cleared for S3 errors and unexpected errors, but not for file or
                // directory errors.
                App.upload_check = false;
                return null;
            }
            catch (FileNotFoundException fnfEx)
            {
                MessageBox.Show($"File not found: {fnfEx.Message}. Please check the file path and try again.", "File Error");
                return null;
            }
            catch (DirectoryNotFoundException dnfEx)
            {
                MessageBox.Show($"Directory error: {dnfEx.Message}. Please check the local directory and try again.", "Directory Error");
                return null;
            }
            catch (Exception ex)
            {
                MessageBox.Show($"An unexpected error occurred: {ex.Message}. Please try again.", "Error");
                App.upload_check = false;
                return null;
            }
        }



        private void Button_Click(object sender, RoutedEventArgs e)
        {
           
        }

        /// <summary>
        /// Reuses the attach menu's handler, so the same isDialogOpen guard applies.
        /// </summary>
        private void Upload_PDF_Click(object sender, RoutedEventArgs e)
        {
            Attached_menu_control_Pdf_upload_Click(sender, e);
        }

        private void Upload_Audio_Click(object sender, RoutedEventArgs e)
        {
           
        }

        private void Upload_Image_Click(object sender, RoutedEventArgs e)
        {
            Attached_menu_control_Image_upload_Click(sender, e);
        }

        /// <summary>
        /// Opens the upload popup. UserControl_MouseDown_1 closes it on any press that does not
        /// come from attached_image.
        /// </summary>
        private void attached_image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            UploadOptionsPopup.IsOpen = true;
        }
    
        private void UserControl_MouseDown_1(object sender, MouseButtonEventArgs e)
        {
            if (UploadOptionsPopup.IsOpen && e.OriginalSource != attached_image)
            {
                UploadOptionsPopup.IsOpen = false;
            }
        }

        /// <summary>
        /// Opens the clicked image's context menu and hands it the image's DataContext explicitly.
        /// A missing ContextMenu throws, and the exception is swallowed.
        /// </summary>
        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var clickedImage = sender as Image;
                if (clickedImage != null)
                {
                    // Get the context menu of the clicked image
                    var contextMenu = clickedImage.ContextMenu;

                    // Open the context menu
                    contextMenu.DataContext = clickedImage.DataContext;

                    contextMenu.IsOpen = true;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Looks up the Attached_Menu inside the context menu's template each time the menu loads.
        /// Each handler is removed before it is added, so repeated loads leave one subscription and
        /// one click opens one dialog.
        /// </summary>
        private void Attached_Context_Menu_Loaded(object sender, RoutedEventArgs e)
        {
            var template = Attached_Context_Menu.Template;
            attached_menu_control = (Attached_Menu)template.FindName("Attached_Menu", Attached_Context_Menu);

            if (attached_menu_control != null)
            {
                attached_menu_control.Visibility = Visibility.Visible;
                attached_menu_control.Image_upload_Click -= Attached_menu_control_Image_upload_Click;
                attached_menu_control.Image_upload_Click += Attached_menu_control_Image_upload_Click;

                attached_menu_control.Pdf_upload_Click -= Attached_menu_control_Pdf_upload_Click;
                attached_menu_control.Pdf_upload_Click += Attached_menu_control_Pdf_upload_Click;
            }
        }

        /// <summary>
        /// Lets the user pick a PDF. The path goes to selectedImagePath and the name to file_Name
        /// and the composer, so the next Send_Message uploads it. isDialogOpen blocks a second
        /// dialog while one is open, and finally resets it even on error.
        /// </summary>
        private void Attached_menu_control_Pdf_upload_Click(object sender, EventArgs e)
        {
            if (isDialogOpen) return;

            try
            {
                isDialogOpen = true;

                OpenFileDialog openFileDialog = new OpenFileDialog
                {
                    Filter = "PDF Files (*.pdf)|*.pdf"
                };
                if (openFileDialog.ShowDialog() == true)
                {
                    selectedImagePath = openFileDialog.FileName;
                    file_Name = Path.GetFileName(selectedImagePath);
                    Message_Composer.Text = file_Name;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show($"Error: {ex.Message}");
            }
            finally
            {
                isDialogOpen = false;
            }

        }
        bool isDialogOpen = false;
        string selectedImagePath = null;
        string file_Name;
        /// <summary>
        /// Same as the PDF picker but with a .jpg/.png filter. A cancelled dialog keeps any earlier
        /// selection.
        /// </summary>
        private async void Attached_menu_control_Image_upload_Click(object sender, EventArgs e)
        {

            if (isDialogOpen) return;

            try
            {
                isDialogOpen = true;

                OpenFileDialog openFileDialog = new OpenFileDialog
                {
                    Filter = "Image Files (*.jpg;*.png)|*.jpg;*.png"
                };

                if (openFileDialog.ShowDialog() == true)
                {
                    selectedImagePath = openFileDialog.FileName;
                    file_Name = Path.GetFileName(selectedImagePath);
                    Message_Composer.Text = file_Name;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show($"Error: {ex.Message}");
            }
            finally
            {
                isDialogOpen = false;
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
           
        }

        
        /// <summary>
        /// Ends reply mode. Clearing replyMess makes the next send a plain "text" message, because
        /// the worker chooses "reply" only when it has text. rep_Id and rep_Image are left as they
        /// are and are overwritten by the next reply click.
        /// </summary>
        private void cross_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            replies.Visibility = Visibility.Hidden;
            replyMess.Text = "";
            replyTime.Text = "";
            attached_image.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Scrolls so that the row at index sits at the top. It adds up the rendered height of each
        /// earlier row plus 10, which matches the 5 + 5 vertical margin of each Grid wrapper. Rows
        /// of 40 and 60 before index 2 give 40 + 10 + 60 + 10 = 120. An index out of range does
        /// nothing.
        /// </summary>
        private void scrolltosearchresult(int index)
        {
            double totalheight = 0;
            if (index >= 0 && index < Chat_Holder.Children.Count)
            {
                UIElement desiredElement = Chat_Holder.Children[index];
                for (int i = 0; i < Chat_Holder.Children.Count; i++)
                {
                    if (Chat_Holder.Children[i] == desiredElement)
                    {
                        if (index == 0)
                        {
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                    totalheight += Chat_Holder.Children[i].RenderSize.Height + 10;
                }

                Chat_Holder_Scroll.ScrollToVerticalOffset(totalheight);
            }
        }
        /// <summary>
        /// Disconnects and then disposes the socket. Any error, including a socket that was never
        /// created, is swallowed.
        /// </summary>
        public async void Dispose_Objects()
        {
            try
            {
                await socket.DisconnectAsync();
                socket.Dispose();
            }
            catch { }
        }

        /// <summary>
        /// Opens the pinned message stored in the banner's Tag. Image, audio and text open a
        /// resources window; pdf opens the web viewer with the toolbar fragment appended. An empty
        /// Tag, as after an unpin, does nothing, and url or reply types open nothing.
        /// </summary>
        private void PinnedMessage_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var value = (sender as System.Windows.Controls.Label);
            var value1 = value.Tag as MessageDisplayerInfo;

            if (value1 == null)
                return;

            switch (value1.type)
            {
                case "image":
                    new GroupChatResourcesWindows(value1) { Topmost = true }.ShowDialog();
                    break;
                case "audio":
                    new GroupChatResourcesWindows(value1) { Topmost = true }.ShowDialog();
                    break;
                case "text":
                    new GroupChatResourcesWindows(value1) { Topmost = true }.ShowDialog();
                    break;
                case "pdf":
                    new Web_Link_Viewer(value1.Name, value1.Message + "#toolbar=0", false) { Topmost = true }.ShowDialog();
                    break;
            }
        }

        public void Image_click()
        {

        }

        /// <summary>
        /// Set true by scrolling to the top with enough rows. Set false by sending, by live
        /// messages and by scrolls to the top with too few rows. The tick reads it to choose
        /// between inserting at the top and appending.
        /// </summary>
        bool isLoadingOldMessages = false; // Flag to prevent repeated loading
        private SocketIO socket;
        /// <summary>
        /// Id of the message currently in the pinned banner, or null. An unpin clears the banner
        /// only when its id matches this one.
        /// </summary>
        private string _currentPinnedMessageId;
    }
}
