/*
 * Hosts a chat panel for a video. The constructor copies the app's client colours into the data
 * context, stores the viewer and video identifiers, and hides the 40-pixel compose row when chat
 * is locked or the video is not live. On load, the poll, PDF, index, bookmark and live-chat data
 * are fetched for Video_Id. That live-chat data then supplies the MQTT broker address, the two
 * subscribed topics and a type that can override the lock state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using WelneNia.Models;
using Newtonsoft.Json;
using System.Net.WebSockets;
using uPLibrary.Networking.M2Mqtt;
using System.Security.Cryptography.X509Certificates;
using uPLibrary.Networking.M2Mqtt.Messages;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Chat_Contorl_xmpp.xaml
    /// </summary>
    public partial class Chat_Contorl_xmpp : UserControl
    {
        private MqttClient mqttClient;
        private string User_Name = "", ID = "", Course_Id = "", Mobile = "";
        public string broker = "chat-broker.example";
        public int port = 1883;
        private int Video_Id;

        private List<MessageDisplayerInfo> Message_List = new List<MessageDisplayerInfo>();
        private List<string> Already_Added_Messages = new List<string>();
        private string vod_chat = "";
        private List<Poll_Data> Poll_List = new List<Poll_Data>();
        private List<Poll_Pdf> PDF_List = new List<Poll_Pdf>();
        private List<Poll_Index> Index_List = new List<Poll_Index>();
        private List<Bookmark> Bookmark_List = new List<Bookmark>();
        private Bottom bottom;
        /// <summary>
        /// Starts as an empty instance and is replaced by the server's live_chat value when the
        /// poll fetch succeeds.
        /// </summary>
        private Live_Chat livechatdata = new Live_Chat();
        public bool Is_Live_Video;
        public bool Is_Locked;
        private bool public_chat = false;

        public Chat_Contorl_xmpp(string user_name, string mobile, string id, string chat_node, int video_id, string course_id, bool is_locked, bool Is_Live_Video, string is_vod_chat, Bottom Bottom_menu)
        {
            InitializeComponent();
            WelneNia.Models.Client_details clientp = new WelneNia.Models.Client_details
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath,
                version = App.clientdetails.version,
                complementary_color = App.clientdetails.complementary_color,
                foreground_color_1 = App.clientdetails.foreground_color_1
            };
            this.DataContext = clientp;
            User_Name = user_name;
            Mobile = mobile;
            bottom = Bottom_menu;
            ID = id;
            Video_Id = video_id;
            Course_Id = course_id;
            this.Is_Live_Video = Is_Live_Video;
            this.vod_chat = is_vod_chat;
            // The composer shows only for a live, unlocked video; for example, a live but locked
            // video gets height 0 and Is_Locked true.
            if (is_locked || !Is_Live_Video)
            {
                Compose_Area_Grid_Row.Height = new GridLength(0);
                Is_Locked = true;
            }
            else
            {
                Compose_Area_Grid_Row.Height = new GridLength(40);
                Is_Locked = false;
            }
        }

        private async void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Runs synchronously before the MQTT setup, so livechatdata already holds the
                // fetched broker URL and topic names when the task below reads them.
                Get_Poll_Data_From_Server(true);

                // Connecting and subscribing run on a worker thread, and row changes go back
                // through the dispatcher; an exception inside the task is rethrown at this await
                // and reaches the catch below.
                await Task.Run(() =>
                {
                    mqttClient = new MqttClient(livechatdata.PublishUrl);
                    mqttClient.MqttMsgPublishReceived += MqttClient_MqttMsgPublishReceived;
                    mqttClient.Connect(WelneNia.Properties.Settings.Default.USER_ID, WelneNia.Properties.Settings.Default.Name, WelneNia.Properties.Settings.Default.CST_ID);
                    // The chat topic and the settings topic are both subscribed with QoS 2,
                    // exactly-once delivery.
                    mqttClient.Subscribe(new string[] { livechatdata.chat_node }, new byte[] { MqttMsgBase.QOS_LEVEL_EXACTLY_ONCE });
                    mqttClient.Subscribe(new string[] { livechatdata.setting_node }, new byte[] { MqttMsgBase.QOS_LEVEL_EXACTLY_ONCE });

                    // The live-chat type overrides the constructor's decision: lock types hide the
                    // composer, unlock types show it at 40 pixels, and any other type keeps the
                    // earlier state.
                    if (livechatdata.type == "user_lock" || livechatdata?.type == "room_lock")
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(delegate
                        {
                            Compose_Area_Grid_Row.Height = new GridLength(0);
                            Is_Locked = true;
                        });
                    }
                    else if (livechatdata?.type == "user_unlock" || livechatdata?.type == "room_unlock")
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(delegate
                        {
                            Compose_Area_Grid_Row.Height = new GridLength(40);
                            Is_Locked = false;
                        });
                    }
                });

                await Connect_WebSocketAsync();
            }
            catch (Exception)
            {
                // A broker that cannot be reached leaves the composer hidden and locked, as in
                // Chat_Control.
                Compose_Area_Grid_Row.Height = new GridLength(0);
                Is_Locked = true;
            }
        }

        private async Task Connect_WebSocketAsync()
        {
        }

        private void MqttClient_MqttMsgPublishReceived(object sender, MqttMsgPublishEventArgs e)
        {
        }

        private void Get_Poll_Data_From_Server(bool v)
        {
            // Any exception, including a null from the Get_Video_Data cast, is swallowed, so
            // fields assigned before the failure keep their new values and the rest keep their old
            // ones.
            try
            {
                API_Response res = API_Manager.Get_Poll(Video_Id);
                // On a false status, every list and livechatdata keep their previous values.
                if (res.status)
                {
                    Get_Video_Data data = res.data as Get_Video_Data;
                    Poll_List = data.poll;
                    PDF_List = data.pdf;
                    Index_List = data.index;
                    Bookmark_List = data.bookmark;
                    livechatdata = data.live_chat as Live_Chat;
                    // Only the exact string "1" turns public chat on, and any other value turns it
                    // off.
                    if (data.video.extra_params.public_chat == "1")
                    {
                        public_chat = true;

                    }
                    else
                    {
                        public_chat = false;
                    }
                    // Reverses the received list in place, so polls end up in the opposite order
                    // to the server's.
                    Poll_List.Reverse();
                }
            }
            catch
            {

            }
        }
    }
}
