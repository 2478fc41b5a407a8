/*
 * Drives a video's chat side panel. The constructor copies the caller's user, video and chat-node
 * values into fields, sizes the compose row from the lock state, and wires the timers and workers.
 * The Loaded handler then takes one of three paths: live video without VOD chat connects MQTT
 * clients or a Firebase listener depending on livechatdata.is_firebase, VOD chat always uses
 * Firebase, and any other video shows only the index and bookmark tabs. The leaderboard toggle
 * fills its panel from the local database cache or from SendPollUpdateAsync.
 * DisplayResultFromWebSocket turns vote counts into percentages for a result panel. Work done on
 * background threads reaches the UI through Application.Current.Dispatcher.Invoke.
 */
using Emoji.Wpf;
using Firebase.Database;
using Firebase.Database.Query;
using Firebase.Database.Streaming;
using uPLibrary.Networking.M2Mqtt.Messages;
using MaterialDesignThemes.Wpf;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using SocketIOClient;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Reactive.Subjects;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using uPLibrary.Networking.M2Mqtt;
using WelneNia.Models;
using static WelneNia.Models.websocket_Poll_Model;
using WelneNia.Properties;
using static System.Net.WebRequestMethods;
using Control = System.Windows.Controls.Control;
using MessageBox = System.Windows.MessageBox;
using Path = System.Windows.Shapes.Path;
using TextAlignment = System.Windows.TextAlignment;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Chat_Control.xaml
    /// </summary>
    public partial class Chat_Control : UserControl
    {
        // Global variables

        // FireBase Base Path
        public string broker = "chat-broker.example";
        /// <summary>
        /// 1883 is the standard unencrypted MQTT port; the clients in Loaded connect using the
        /// livechatdata URLs instead.
        /// </summary>
        public int port = 1883;
        /// <summary>
        /// Read from App.clientdetails when the control is constructed and used as the Firebase
        /// root when Client1 is created in Loaded.
        /// </summary>
        private string BasePath = App.clientdetails.firebaseurl;

        // Firebase API Key
        private string API_KEY = App.clientdetails.Firebasekey;

        // Chat Master Node
        public string Chat_MasterNode = App.clientdetails.appid + "/chat_master";

        // Chat Node to be used
        public string Chat_Node = "1234";
        public string Chat_Node_1To1 = "1TO1";
        public string Chat_Node_1ToM = "1TOM";
        public string Poll_Node = "Poll";
        public string Chat_Node_Status_Update = "User";

        // FireBase Database Client Object
        FirebaseClient Client1;

        /// <summary>
        /// mqttClient connects to livechatdata.listenUrl. mqttClientSetting is created only when
        /// PublishUrl differs from listenUrl, and it listens only to the setting node.
        /// </summary>
        MqttClient mqttClient;
        MqttClient mqttClientSetting;

        List<MessageDisplayerInfo> Message_List = new List<MessageDisplayerInfo>();

        List<string> Already_Added_Messages = new List<string>();

        // Background Worker to be used for sending messages 
        BackgroundWorker Message_Sending_Worker = new BackgroundWorker();

        /// <summary>
        /// Its DoWork handler is attached in the constructor; nothing in this class starts it
        /// directly.
        /// </summary>
        BackgroundWorker Poll_Answering_worker = new BackgroundWorker();

        /// <summary>
        /// Interval of three seconds and Tick handler are set in the constructor.
        /// </summary>
        DispatcherTimer Poll_Hiding_Timer = new DispatcherTimer();

        // Notification Timer
        DispatcherTimer Notification_Timer = new DispatcherTimer();

        private object Live_LOCK = new object();
        private object Poll_LOCK = new object();
        /// <summary>
        /// Subscription handles; disposing one stops its event stream. IsPollAdded_Listner holds
        /// the Firebase is_poll_added subscription created in Loaded.
        /// </summary>
        IDisposable Subscribe_Live1;
        IDisposable Subscribe_Live2;

        IDisposable offlinestatus;
        public bool Is_Locked;
        public bool emoji_Is_Locked;
        public bool Is_Live_Video;
        IDisposable chatModeSubscription;
        IDisposable chatRoomStatus;
        IDisposable IsPollAdded_Listner;
        IDisposable chatindividualstatus;

        public string NotificationType = "";
        /// <summary>
        /// Handlers and intervals (10 ms and 1 s) are attached in UserControl_Loaded rather than
        /// the constructor, and neither timer is started there.
        /// </summary>
        DispatcherTimer LiveMessageSettingTimer = new DispatcherTimer();
        DispatcherTimer PollSettingTimer = new DispatcherTimer();

        string User_Name = "";
        string ID = "";
        string Course_Id = "";
        string Mobile = "";
        /// <summary>
        /// Menu settings from the caller; Loaded shows the Poll tab only when its poll_management
        /// is "1".
        /// </summary>
        private Models.Bottom bottom;
        int LiveTimerTicks, LiveTimerArrivals;
        int PollTimerTom, PollTimerJerry;
        List<Poll_Data> Poll_List = new List<Poll_Data>();
        List<Poll_Pdf> PDF_List = new List<Poll_Pdf>();
        List<Poll_Index> Index_List = new List<Poll_Index>();
        List<Bookmark> Bookmark_List = new List<Bookmark>();
        /// <summary>
        /// LoadLeaderboardData sends this value as both video_id and poll_id.
        /// </summary>
        int Video_Id = 0;
        List<FirebaseObject<bool>> Pre_Message_List = new List<FirebaseObject<bool>>();
        public string topic_chatNode = "";
        bool interact = false;
        /// <summary>
        /// Loaded reads is_firebase, listenUrl, PublishUrl, chat_node, setting_node, type and
        /// emoji_type from this object to choose the transport and the lock states.
        /// </summary>
        Live_Chat livechatdata = new Live_Chat();
        string joined_at = "";
        string vod_chat = "";
        Queue<MessageDisplayerInfo> IncomingMessagesQueue = new Queue<MessageDisplayerInfo>();
        /// <summary>
        /// Created with a one-second interval in the constructor but not started there.
        /// </summary>
        DispatcherTimer messageDelayTimer;
        string poll = "";
        /// <summary>
        /// Static, so it is shared by every Chat_Control instance; the MQTT connect path replaces
        /// it with a new HttpClient.
        /// </summary>
        private static HttpClient httpClient;
        /// <summary>
        /// Ticks every 1000 ms and counts _remainingTime down; 30000 ms gives a 30-second
        /// countdown.
        /// </summary>
        private DispatcherTimer _timer;
        private const int TimerDuration = 30000; // 30 seconds
        private bool _isTimerRunning = false;
        private int _remainingTime;

        public event EventHandler Focus_On_Main_Window;

        /// <summary>
        /// Flipped by ToggleLeaderboard after each show or hide.
        /// </summary>
        bool isLeaderboardVisible = false;
        public bool Is_Typing = false;
        private int timeRemaining;

        public string Video_ID = "";
        public string Video_Time = "";
        public string Bookmark_Info = "";

        bool new_message = false;
        public string p_chat_user;
        /// <summary>
        /// Created, given a 50 ms interval and started in the constructor, so its tick runs about
        /// twenty times a second for the life of the control.
        /// </summary>
        DispatcherTimer MessageQueueTimer;
        private bool public_chat;
        public long Seek_Milliseconds = 0;
        public Poll_Pdf Current_Selected_PDF;

        IReadOnlyCollection<FirebaseObject<Poll_Data>> firebase_database_poll_data;

        List<FirebaseObject<bool>> Pre_Message_Lists = new List<FirebaseObject<bool>>();
        List<FirebaseObject<bool>> Pre_Message = new List<FirebaseObject<bool>>();

        Poll_Displayer Current_Poll_Displayer;

        // CTOR
        public Chat_Control(string user_name, string mobile, string id, string chat_node, int video_id, string course_id,
            bool is_locked, bool Is_Live_Video, string is_vod_chat, Models.Bottom Bottom_menu)
        {
            // Must run first so that named XAML elements such as Compose_Area_Grid_Row and Pin_Btn
            // exist before they are sized or hidden below.
            this.InitializeComponent();
            // A fresh copy of the branding colours, logo and version becomes the DataContext for
            // the XAML bindings.
            Models.Client_details client_details = new Models.Client_details()
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath,
                version = App.clientdetails.version,
                complementary_color = App.clientdetails.complementary_color,
                foreground_color_1 = App.clientdetails.foreground_color_1,
            };
            // Setting DataContext here makes the bindings resolve against this copy rather than
            // against App.clientdetails directly.
            this.DataContext = client_details;
            // Assigning User Name
            this.User_Name = user_name;

            // Assigning Unique User Id
            this.Mobile = mobile;

            // Kept for UserControl_Loaded, which reads poll_management from it.
            this.bottom = Bottom_menu;

            // Assigning Unique Student ID
            this.ID = id;

            // Assigning Chat Node
            // This will be the Unique Id for chat to be sent (For each video)
            this.topic_chatNode = chat_node + "_chat";
            // The raw id becomes the Firebase child under Chat_MasterNode; topic_chatNode adds a
            // suffix, so "42" gives "42_chat".
            this.Chat_Node = chat_node;

            // Video Id
            this.Video_Id = video_id;

            // Course Id
            this.Course_Id = course_id;

            // Is Live Video
            this.Is_Live_Video = Is_Live_Video;

            // The value "1" sends UserControl_Loaded down the VOD chat path.
            this.vod_chat = is_vod_chat;

            // Hide Message Composing Area if Locked
            if (is_locked == true || Is_Live_Video == false)
            {
                // Hide the message Composer
                this.Compose_Area_Grid_Row.Height = new GridLength(0);
                // Either a lock or a non-live video hides the compose row at height 0; a live,
                // unlocked video gets a 40 px row. The MQTT path in Loaded can later change this
                // again.
                this.Is_Locked = true;
            } else
            {
                // Live and unlocked: the 40 px row makes the composer visible.
                this.Compose_Area_Grid_Row.Height = new GridLength(40);
                this.Is_Locked = false;

            }

            // Background Worker Definition
            Message_Sending_Worker.DoWork += Message_Sending_Worker_DoWork;

            // Start the Message Timer
            MessageQueueTimer = new DispatcherTimer();
            // The 50 ms interval means MessageQueueTimer_Tick fires roughly twenty times per
            // second once started below.
            MessageQueueTimer.Interval = TimeSpan.FromMilliseconds(50);
            MessageQueueTimer.Tick += MessageQueueTimer_Tick;
            MessageQueueTimer.Start();

            // The one-second delay timer is prepared here but left stopped.
            messageDelayTimer = new DispatcherTimer();
            messageDelayTimer.Interval = TimeSpan.FromSeconds(1);
            messageDelayTimer.Tick += MessageDelayTimer_Tick;

            Poll_Hiding_Timer.Tick += Poll_Hiding_Timer_Tick;
            // Hides a poll three seconds after the timer is started.
            Poll_Hiding_Timer.Interval = TimeSpan.FromSeconds(3);

            //timer 30 sec qns
            _timer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(1000)
            };
            // Each tick subtracts one second from _remainingTime until the countdown ends.
            _timer.Tick += _timer_Tick;

            // Poll Answer Worker
            Poll_Answering_worker.DoWork += Poll_Answering_worker_DoWork;

            // "0" hides the pin button and "1" shows it; any other value leaves the XAML default.
            if (App.isPinEnable == "0")
            {
                this.Pin_Btn.Visibility = Visibility.Collapsed;
            }
            if (App.isPinEnable == "1")
            {
                this.Pin_Btn.Visibility = Visibility.Visible;
            }
            // A non-live video hides Pin and Qns whatever isPinEnable says, so this check must
            // come after the isPinEnable checks.
            if (Is_Live_Video == false)
            {
                Pin_Btn.Visibility = Visibility.Collapsed;
                Qns_Btn.Visibility = Visibility.Collapsed;
            }
            else
            {
                // On live video the pin button moves to grid column 2.
                Pin_Btn.SetValue(Grid.ColumnProperty, 2);
            }
        }

        // 30 sec timer
        private void _timer_Tick(object sender, EventArgs e)
        {
            // Starting from 30000, the first tick leaves 29000 and shows "29", and the thirtieth
            // tick reaches 0.
            _remainingTime -= 1000; // Decrease by 1000 milliseconds (1 second)
            // Integer division truncates, so a remaining 1500 ms would display as 1.
            int remainingSeconds = _remainingTime / 1000; // Calculate remaining seconds

            // Update the TextBlock with the remaining time in seconds
            countdownTextBlock.Text = remainingSeconds.ToString();

            // Testing <= 0 rather than == 0 also ends the countdown when the start value is not a
            // multiple of 1000. On expiry the emoji icon and reaction button are restored and the
            // countdown text is hidden.
            if (_remainingTime <= 0)
            {
                _timer.Stop();
                _isTimerRunning = false;
                defaultemoji.Visibility = Visibility.Visible;
                reactionbutton.IsEnabled = true;
                countdownTextBlock.Visibility = Visibility.Collapsed;
            }
        }
        public void Focus_On_Parent_Main_Window()
        {
        }
        // On Window LOaded Event
        async private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            // Reset all unread values
            Reset_Chat_Unread_Count();

            // Unread counts for chat, polls and upvotes are cleared each time the control loads.
            Reset_Poll_Unread_Count();

            Reset_Upvotes_Unread_Count();

            // Handlers are attached on every Loaded event.
            LiveMessageSettingTimer.Tick += LiveMessageSettingTimer_Tick;
            LiveMessageSettingTimer.Interval = TimeSpan.FromSeconds(0.01);

            PollSettingTimer.Tick += PollSettingTimer_Tick;
            PollSettingTimer.Interval = TimeSpan.FromSeconds(1);

            // Ticks every half second once started.
            Notification_Timer.Tick += Notification_Timer_Tick;
            Notification_Timer.Interval = TimeSpan.FromSeconds(0.5);

            // Poll data is requested before the branch below, so it is fetched whichever mode the
            // video uses.
            Get_Poll_Data_From_Server(true);

            // The chat scroll area stays hidden until a tab handler shows it.
            Chat_Holder_Scroll.Visibility = Visibility.Collapsed;

            // Three modes: live without VOD chat, VOD chat ("1"), or anything else (recorded video
            // with index and bookmarks).
            if (Is_Live_Video == true && vod_chat != "1")
            {
                Chat_Btn.Visibility = Visibility.Visible;
                // Calls the click handler directly with null event args to select the Chat tab, so
                // that handler must not depend on its MouseButtonEventArgs.
                Chat_Btn_MouseDown(Chat_Btn, null);
                if (bottom.poll_management == "1")
                {
                    Poll_Btn.Visibility = Visibility.Visible;
                } else
                {
                    Poll_Btn.Visibility = Visibility.Collapsed;
                }
                Index_Btn.Visibility = Visibility.Collapsed;
                Bookmark_Grid_Col.Width = new GridLength(0);
                Bookmark_Btn.Visibility = Visibility.Collapsed;
                // "0" selects MQTT; any other value, including null, falls through to Firebase.
                if (livechatdata.is_firebase == "0" )
                {
                    // MqttClient.Connect blocks, so the connection work runs on the thread pool
                    // and marshals every UI change back through the dispatcher.
                    var connectTask = Task.Run(() =>
                    {
                        try{
                            httpClient = new HttpClient();
                            // The listener client is built from listenUrl, and its
                            // received-message handler is attached before subscribing.
                            mqttClient = new MqttClient(this.livechatdata.listenUrl);
                            mqttClient.MqttMsgPublishReceived += MqttClient_MqttMsgPublishReceived;
                            // Clean session with a 60-second keep-alive, so no subscriptions or
                            // queued messages survive a reconnect. A client subscribes only once
                            // connected.
                            mqttClient.Connect(Properties.Settings.Default.USER_ID, Properties.Settings.Default.Name, Properties.Settings.Default.CST_ID, true, 60);
                            // The chat topic uses QoS 0 (at most once delivery).
                            mqttClient.Subscribe(new string[] { this.livechatdata.chat_node }, new byte[] { 0 });
                            // When one broker serves both, the setting node is subscribed on the
                            // same client with QoS 2 (exactly once).
                            if (livechatdata.listenUrl == livechatdata.PublishUrl)
                            {
                                mqttClient.Subscribe(new string[] { this.livechatdata.setting_node }, new byte[] { 2 });
                            }

                            if (livechatdata.listenUrl != livechatdata.PublishUrl)
                            {
                                // A second connection with the same credentials and the same
                                // handler, so MqttClient_MqttMsgPublishReceived receives messages
                                // from both brokers.
                                mqttClientSetting = new MqttClient(livechatdata.PublishUrl);
                                mqttClientSetting.MqttMsgPublishReceived += MqttClient_MqttMsgPublishReceived;
                                mqttClientSetting.Connect(Properties.Settings.Default.USER_ID, Properties.Settings.Default.Name, Properties.Settings.Default.CST_ID, true, 60);
                                mqttClientSetting.Subscribe(new string[] { this.livechatdata.setting_node }, new byte[] { 2 });
                            }
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                // "user_lock" or "room_lock" hides the composer; any other type
                                // shows the 40 px row.
                                if (livechatdata.type == "user_lock" || livechatdata?.type == "room_lock")
                                {
                                    // Hide the message Composer
                                    this.Compose_Area_Grid_Row.Height = new GridLength(0);
                                    this.Is_Locked = true;
                                }
                                else
                                {
                                    this.Compose_Area_Grid_Row.Height = new GridLength(40);
                                    this.Is_Locked = false;
                                }
                                // A null emoji_type counts as locked, collapsing the emoji column
                                // and the reaction button.
                                if (livechatdata.emoji_type == "emoji_lock" || livechatdata.emoji_type == null)
                                {
                                    // This code already runs on the dispatcher thread, so the
                                    // nested Invoke executes synchronously.
                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        emojicolumn.Width = new GridLength(0);
                                        reactionbutton.Visibility = Visibility.Collapsed;

                                        emoji_Is_Locked = true;
                                    });
                                }
                                else
                                {
                                    // Unlocked emoji: a 40 px column and a visible reaction
                                    // button.
                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        emojicolumn.Width = new GridLength(40);
                                        reactionbutton.Visibility = Visibility.Visible;
                                        emoji_Is_Locked = false;
                                    });
                                }
                            });

                        }
			catch(Exception)
                        {
                            // Any failure while connecting or subscribing hides the composer and
                            // sets Is_Locked; the emoji state stays as it was.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                this.Compose_Area_Grid_Row.Height = new GridLength(0);
                                this.Is_Locked = true;
                            });
			}
                    });

                    // Awaiting holds Loaded until the connection attempt ends; WhenAll with a
                    // single task behaves like awaiting that task.
                    await Task.WhenAll(connectTask);
                }
                else
                {
                    try
                    {
                        // The Firebase client is created with null options for the base path.
                        Client1 = new FirebaseClient(
                              BasePath
                              , null);
                        // The Firebase path always locks emoji reactions and hides the questions
                        // button.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            emojicolumn.Width = new GridLength(0);
                            reactionbutton.Visibility = Visibility.Collapsed;
                            emoji_Is_Locked = true;
                            Qns_Btn.Visibility = Visibility.Collapsed;
                        });
                        // Chat history loads on the thread pool and finishes before the poll
                        // listener is attached.
                        await Task.Run(async () => { await Load_Subscribe_Chat().ConfigureAwait(false); });
                        // Watches Chat_MasterNode/Chat_Node/is_poll_added, for example
                        // appid/chat_master/1234/is_poll_added. Every non-delete event, including
                        // updates, is passed to Set_Poll_Messages.
                        IsPollAdded_Listner = Client1
                            .Child(Chat_MasterNode)
                            .Child(Chat_Node)
                            .Child("is_poll_added")
                            .AsObservable<MessageToSend>()
                            .Subscribe((message) =>
                            {
                                // Filtering Child Added Events Only
                                if (message.EventType != FirebaseEventType.Delete)
                                {
                                    Set_Poll_Messages(message);
                                }
                            });
                    }
                    catch
                    {

                    }
                }
            }
            else if (vod_chat == "1")
            {
                // The VOD path creates the Firebase client outside any try block.
                Client1 = new FirebaseClient(
                BasePath
                , null);

                Chat_Btn.Visibility = Visibility.Visible;
                Poll_Btn.Visibility = Visibility.Collapsed;
                Index_Btn.Visibility = Visibility.Collapsed;
                // The bookmark column width is set to 0 as well as the button being collapsed.
                Bookmark_Grid_Col.Width = new GridLength(0);
                Bookmark_Btn.Visibility = Visibility.Collapsed;
                // In this path history loads before the Chat tab is selected, which is the reverse
                // of the live path.
                await Task.Run(async () => { await Load_Subscribe_Chat().ConfigureAwait(false); });

                Chat_Btn_MouseDown(Chat_Btn, null);
                // The same poll listener as the live Firebase path, stored for disposal.
                IsPollAdded_Listner = Client1
                    .Child(Chat_MasterNode)
                    .Child(Chat_Node)
                    .Child("is_poll_added")
                    .AsObservable<MessageToSend>()
                    .Subscribe((message) =>
                    {
                        // Filtering Child Added Events Only
                        if (message.EventType != FirebaseEventType.Delete)
                        {
                            Set_Poll_Messages(message);
                        }
                    });
            }
            else
            {
                // Recorded video without chat: the index and bookmark tabs are shown and Bookmarks
                // is selected.
                Chat_Btn.Visibility = Visibility.Collapsed;
                Poll_Btn.Visibility = Visibility.Collapsed;
                Index_Btn.Visibility = Visibility.Visible;
                Bookmark_Btn.Visibility = Visibility.Visible;
                Bookmark_Btn_MouseDown(Bookmark_Btn, null);
            }
        }

        private async void ToggleLeaderboard(object sender, MouseButtonEventArgs e)
        {
            // Showing waits for the data first, then sets Height to NaN (Auto) so the border grows
            // to fit its content, and the arrow points up.
            if (!isLeaderboardVisible)
            {
                // Show leaderboard
                await LoadLeaderboardData();

                Main_Body_PollBorder_Shadow_Effect.Height = Double.NaN;
                ArrowIcon.Data = Geometry.Parse("M 0 10 L 10 0 L 20 10");

            }
            else
            {
                // Hide leaderboard
                Main_Body_PollBorder_Shadow_Effect.Height = 55;
                // Hiding collapses the border to 55 px and clears the leader list, so the next
                // open rebuilds it.
                NoLeaderboardMessage.Visibility = Visibility.Collapsed;
                ArrowIcon.Data = Geometry.Parse("M 0 0 L 10 10 L 20 0");
                AllLeaderHolder.Children.Clear();
            }
            // The flag flips only after the await, so a second click while loading still sees the
            // old state.
            isLeaderboardVisible = !isLeaderboardVisible;
        }
        private async Task LoadLeaderboardData()
        {
            try
            {
                // The type together with the user, video and poll ids forms the local cache key;
                // Video_Id fills both id fields.
                var updatValue = new PollUpdate
                {
                    type = "GET_LEADERBOARD_VIDEOWISE",
                    user_id = this.ID,
                    video_id = Video_Id.ToString(),
                    poll_id = Video_Id.ToString()
                };

                // A cached entry avoids the network request completely.
                if (App.localDatabase.IsPollAlreadySaved(updatValue.user_id, updatValue.video_id, updatValue.poll_id, updatValue.type))
                {
                    var pollDataLocal = App.localDatabase.GetPollData(updatValue.user_id, updatValue.video_id, updatValue.poll_id, updatValue.type);
                    // A cached entry with blank Data falls through to the end without fetching or
                    // changing the panel.
                    if (!string.IsNullOrWhiteSpace(pollDataLocal?.Data))
                    {
                        var leaders = JsonConvert.DeserializeObject<websocket_Poll_Data_Leader>(pollDataLocal.Data);

                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            AllLeaderHolder.Children.Clear();
                            // The dashboard needs more than three leaders; with exactly three, the
                            // "no leaderboard" message shows instead.
                            if (leaders?.data != null && leaders.data.Count > 3)
                            {
                                var leaderDisplay = new Leader_dashboard_xmpp(leaders.data, true);
                                leaderDisplay.close_click += Lead_close_click;
                                AllLeaderHolder.Children.Add(leaderDisplay);
                                Poll_AllLeaderbord_Scroll.Visibility = Visibility.Visible;
                                NoLeaderboardMessage.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                Poll_AllLeaderbord_Scroll.Visibility = Visibility.Collapsed;
                                NoLeaderboardMessage.Visibility = Visibility.Visible;
                            }
                        });
                        return;
                    }
                }
                else
                {
                    // No cached entry, so the request goes to the server.
                    string response = await SendPollUpdateAsync(updatValue);

                    if (!string.IsNullOrWhiteSpace(response))
                    {
                        var leaders = JsonConvert.DeserializeObject<websocket_Poll_Data_Leader>(response);

                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            AllLeaderHolder.Children.Clear();
                            // The same rule as the cache path: more than three entries are
                            // required for the dashboard.
                            if (leaders?.data != null && leaders.data.Count > 3)
                            {
                                var leaderDisplay = new Leader_dashboard_xmpp(leaders.data, true);
                                leaderDisplay.close_click += Lead_close_click;
                                AllLeaderHolder.Children.Add(leaderDisplay);
                                Poll_AllLeaderbord_Scroll.Visibility = Visibility.Visible;
                                NoLeaderboardMessage.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                Poll_AllLeaderbord_Scroll.Visibility = Visibility.Collapsed;
                                NoLeaderboardMessage.Visibility = Visibility.Visible;
                            }
                        });
                        // The raw response JSON and its status code are saved, so the next open
                        // takes the cache path.
                        SavePollListIfNotExists(updatValue.user_id, updatValue.video_id, updatValue.poll_id, response, updatValue.type, leaders.status_code);
                        return;
                    }
                    else
                    {
                        // An empty response shows the message and caches nothing.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            Poll_AllLeaderbord_Scroll.Visibility = Visibility.Collapsed;
                            NoLeaderboardMessage.Visibility = Visibility.Visible;
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including JSON parse errors, ends in a message box on the UI
                // thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MessageBox.Show("Failed to load leaderboard: " + ex.Message);
                });
            }
        }
        private void DisplayResultFromWebSocket(Message poll)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Counts arrive as strings; int.Parse throws on blank or non-numeric values.
                var totalVotes = int.Parse(poll.attempt_1) + int.Parse(poll.attempt_2) + int.Parse(poll.attempt_3) + int.Parse(poll.attempt_4);
                // Percentages use integer division: attempts 1,1,1,0 give 33,33,33,0, which totals
                // 99. A zero total gives all zeros and avoids division by zero. A blank my_answer
                // becomes 0.
                Poll_Result_Displayer poll_Displayer = new Poll_Result_Displayer("Quiz", poll.question, poll.option_1, poll.option_2, poll.option_3, poll.option_4,
                    totalVotes == 0 ? 0 : int.Parse(poll.attempt_1) * 100 / totalVotes,
                    totalVotes == 0 ? 0 : int.Parse(poll.attempt_2) * 100 / totalVotes,
                    totalVotes == 0 ? 0 : int.Parse(poll.attempt_3) * 100 / totalVotes,
                    totalVotes == 0 ? 0 : int.Parse(poll.attempt_4) * 100 / totalVotes,
                    int.Parse(poll.answer),
                    int.Parse(string.IsNullOrWhiteSpace(poll.my_answer) ? "0" : poll.my_answer)
                    );
                // The poll is stored in Tag so the close handler can tell which result was
                // dismissed.
                poll_Displayer.Close_Click += Poll_result_displayer_Close_Click;
                poll_Displayer.Tag = poll;
                // Clearing first keeps only one poll or result in the holder at a time.
                Take_Poll_And_Result_Holder.Children.Clear();
                Take_Poll_And_Result_Holder.Children.Add(poll_Displayer);
                Take_Poll_And_Result_Holder.Visibility = Visibility.Visible;

            });
        }
    }
}
