/*
 * Handles the chat side of a live session: it reacts to MQTT control and chat payloads, sends the
 * user's messages, shows incoming messages and publishes the user's presence. Incoming "text"
 * payloads go through setMessageForEMQX, which filters them and adds them to IncomingMessagesQueue
 * under a lock. MessageQueueTimer_Tick then drains that queue in small batches onto Chat_Holder on
 * the UI thread. Outgoing text goes from Message_Sending_Worker_DoWork to SendMessage, which
 * publishes over MQTT when livechatdata.is_firebase is "0" and writes to Firebase otherwise. Flags
 * set by MQTT payloads, such as public_chat, Is_Locked and emoji_Is_Locked, are shared state that
 * later messages and sends depend on, and interact links SendMessage with Update_Status.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Web;
using System.Timers;
using Emoji.Wpf;
using MaterialDesignThemes.Wpf;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SocketIOClient;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using ColorConverter = System.Windows.Media.ColorConverter;
using Image = System.Drawing.Image;
using MessageBox = System.Windows.MessageBox;
using System.Windows.Controls;
using Dispatcher = System.Windows.Threading.Dispatcher;
using DispatcherTimer = System.Windows.Threading.DispatcherTimer;
using System.Windows;
using Firebase.Database;
using Firebase.Database.Query;
using uPLibrary.Networking.M2Mqtt;
using uPLibrary.Networking.M2Mqtt.Messages;
using WelneNia.Models;
using Microsoft.Web.WebView2.Wpf;
using Microsoft.Web.WebView2.Core;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Timer = System.Threading.Timer;
using TextBlock = Emoji.Wpf.TextBlock;
using Prop = WelneNia.Properties;
using static WelneNia.Models.websocket_Poll_Model;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Chat_Control.xaml
    /// </summary>
    public partial class Chat_Control : UserControl
    {
        /// <summary>
        /// Handles every MQTT publish. The payload is UTF-8 JSON, and its "type" field picks the
        /// action. This runs off the UI thread, so UI changes go through the dispatcher. A payload
        /// that is not JSON is ignored, before the switch. A missing or unknown type does nothing.
        /// </summary>
        private async void MqttClient_MqttMsgPublishReceived(object sender, MqttMsgPublishEventArgs e)
        {
            string message = Encoding.UTF8.GetString(e.Message);
            JObject jsonObject;
            try
            {
                // JObject.Parse throws JsonException on malformed text, and also when the text is
                // valid JSON but not an object, such as an array; both cases end the handler here.
                jsonObject = JObject.Parse(message);
            }
            catch (JsonException)
            {
                return;
            }
            
            // A missing "type" gives null, which matches no case, so the switch does nothing.
            string type = jsonObject["type"]?.ToString();
            switch (type)
            {
                case "poll":
                    try
                    {
                        // The whole message is deserialized again into the typed poll model. If
                        // data is null, dereferencing it throws, and the catch below shows the
                        // error text.
                        var data = JsonConvert.DeserializeObject<websocket_Poll_DataNew>(message);
                        if (data.message != null)
                        {
                            var msgs = data.message;
                            if (msgs != null)
                            {
                                // Attempt counts become strings. firebase_key reuses the poll id,
                                // and a null valid_till is replaced by a fixed string.
                                var newpoll = new Poll_Data
                                {
                                    attempt_1 = msgs.attempt_1.ToString(),
                                    attempt_2 = msgs.attempt_2.ToString(),
                                    attempt_3 = msgs.attempt_3.ToString(),
                                    attempt_4 = msgs.attempt_4.ToString(),
                                    video_id = msgs.video_id,
                                    option_1 = msgs.option_1,
                                    option_2 = msgs.option_2,
                                    option_3 = msgs.option_3,
                                    option_4 = msgs.option_4,
                                    answer = msgs.answer,
                                    delay = msgs.delay,
                                    id = msgs.id,
                                    firebase_key = msgs.id,
                                    status = msgs.status,
                                    question = msgs.question,
                                    valid_till = msgs.valid_till?.ToString() ?? "1715793614",
                                    disable_result = msgs.disable_result
                                };

                                // Inserting at index 0 keeps the newest poll first. This runs on
                                // the MQTT thread, not through the dispatcher.
                                Poll_List.Insert(0, newpoll);
                                // Start is called only when the timer is stopped, so a burst of
                                // polls doesn't restart it.
                                if (!PollSettingTimer.IsEnabled)
                                {
                                    PollSettingTimer.Start();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Application.Current.Dispatcher.Invoke(() => {
                            MessageBox.Show(ex.Message + " Error113", "", MessageBoxButton.OK);
                        });
                    }
                    break;
                case "publishDoubt":
                    this.Increase_Upvotes_Unread_Count();
                    break;
                case "emojiReaction":
                    Application.Current.Dispatcher.Invoke(() =>
                    {

                        // The reaction payload's message field holds the emoji text that is shown.
                        ReactionMessage emojibackfrommqtt = JsonConvert.DeserializeObject<ReactionMessage>(message);
                        // Get the position of the button relative to this control
                        System.Windows.Point buttonPosition = Send_Btn.TransformToAncestor(this).Transform(new System.Windows.Point(-1, 0));

                        // Calculate random position within the button
                        double buttonWidth = Send_Btn.ActualWidth;
                        double buttonHeight = Send_Btn.ActualHeight;
                        Random random = new Random();
                        double randomX = random.NextDouble() * buttonWidth;
                        double randomY = random.NextDouble() * buttonHeight;
                        // Example: origin (99, 200) on a 40×30 button, with random values 0.5 and
                        // 0.25, gives (119, 207.5). The bubble's top-left corner can therefore
                        // land anywhere over the button's area.
                        System.Windows.Point randomPosition = new System.Windows.Point(buttonPosition.X + randomX, buttonPosition.Y + randomY);


                        // The 40×40 transparent border is the element that gets placed and
                        // animated, with the emoji centred inside it.
                        Border border = new Border
                        {
                            Background = Brushes.Transparent,
                            CornerRadius = new CornerRadius(30),
                            Padding = new Thickness(5),
                            Width = 40,
                            Height = 40,
                            Visibility = Visibility.Visible,
                        };

                        Emoji.Wpf.TextBlock emojiTextBlock = new TextBlock
                        {
                            Text = emojibackfrommqtt.message,
                            FontSize = 20,
                            HorizontalAlignment =  System.Windows.HorizontalAlignment.Center,
                            VerticalAlignment =  System.Windows.VerticalAlignment.Center
                        };
                        border.Child = emojiTextBlock;

                        Canvas.SetLeft(border, randomPosition.X);
                        Canvas.SetTop(border, randomPosition.Y);

                        // The bubble has to be added to ReactionCanvas before
                        // StartReactionAnimation runs, because Canvas.Left and Canvas.Top only
                        // take effect on children of a Canvas.
                        ReactionCanvas.Children.Add(border);

                        StartReactionAnimation(border, randomPosition);
                    });
                    // Because the handler is async void, the caller gets control back at this
                    // await and does not wait for the 200 ms.
                    await Task.Delay(200);
                    break;
                case "room_lock":
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // A row height of 0 hides the compose area. room_unlock and user_unlock
                        // restore it to 40.
                        Compose_Area_Grid_Row.Height = new GridLength(0);
                        this.Is_Locked = true;
                    });
                    break;

                case "room_unlock":
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        Compose_Area_Grid_Row.Height = new GridLength(40);
                        this.Is_Locked = false;
                    });
                    break;
                case "emoji_lock":
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Locking collapses the emoji column, the reaction button and EmojiPanel.
                        // emoji_unlock restores the column and the button, but leaves EmojiPanel's
                        // visibility as it is.
                        emojicolumn.Width = new GridLength(0);
                        reactionbutton.Visibility = Visibility.Collapsed;
                        EmojiPanel.Visibility = Visibility.Collapsed;
                        this.emoji_Is_Locked = true;
                    });
                    break;

                case "emoji_unlock":
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        emojicolumn.Width = new GridLength(40);
                        reactionbutton.Visibility = Visibility.Visible;
                        this.emoji_Is_Locked = false;
                    });
                    break;

                case "user_lock":
                    var locked_user_id = jsonObject["locked_user_id"]?.ToString();

                    // A user lock applies only when the payload's locked_user_id equals the stored
                    // USER_ID. Locks aimed at other users are ignored.
                    if (locked_user_id == Prop.Settings.Default.USER_ID)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            Compose_Area_Grid_Row.Height = new GridLength(0);
                            this.Is_Locked = true;
                        });
                    }
                    break;

                case "user_unlock":
                    var locked_user_id_unlock = jsonObject["locked_user_id"]?.ToString();

                    if (locked_user_id_unlock == Prop.Settings.Default.USER_ID)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            Compose_Area_Grid_Row.Height = new GridLength(40);
                            this.Is_Locked = false;
                        });
                    }
                    break;
                case "public_chat":
                        // public_chat is read by setMessageForEMQX to decide whether other
                        // students' messages are shown.
                        public_chat = true;
                    break;

                case "private_chat":
                        public_chat = false;
                    break;

                case "text":
                    var chatmessage = Newtonsoft.Json.JsonConvert.DeserializeObject<MessageToSend>(message);
                    // Chat text is not drawn here. It is filtered and queued, and
                    // MessageQueueTimer_Tick draws it later.
                    setMessageForEMQX(chatmessage);
                    break;

                case "videoCompleted":
                    // End_session is raised with null event args. With no subscribers, the
                    // null-conditional call does nothing.
                    End_session?.Invoke(this, null);
                    break;

                case "GET_LEADERBOARD_VIDEOWISE":
                    // This case is skipped only when is_firebase is exactly "1". SendMessage, by
                    // contrast, takes its MQTT path only when the value is "0".
                    if (livechatdata.is_firebase != "1")
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            Main_Body_PollBorder_Shadow_Effect.Visibility = Visibility.Visible;
                        });
                        var msg = JsonConvert.DeserializeObject<websocket_Poll_Data_Leader>(message);
                        // The raw payload is stored with the video id passed as both the video key
                        // and the poll key, so each video keeps one video-wide leaderboard entry.
                        App.localDatabase.SaveOrUpdatePollData(ID, Video_Id.ToString(), Video_Id.ToString(), message, "GET_LEADERBOARD_VIDEOWISE", msg.status_code); // save to wise poll
                    }
                    break;

                case "GET_LEADERBOARD":
                    var leaderboard = JsonConvert.DeserializeObject<websocket_Poll_Data_Leader>(message);
                    // The per-poll leaderboard is stored under its own poll_id, so each poll keeps
                    // a separate entry.
                    App.localDatabase.SaveOrUpdatePollData(ID, Video_Id.ToString(), leaderboard.poll_id.ToString(), message, "GET_LEADERBOARD", leaderboard.status_code); // save to wise poll
                    break;
            }
        }

        /// <summary>
        /// BackgroundWorker DoWork handler that takes the message text from e.Argument. Because it
        /// is async void, the worker treats the work as finished at the first await. The outer
        /// catch swallows errors from the dispatch itself.
        /// </summary>
        private async void Message_Sending_Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            var message = e.Argument as string;
            try
            {
                // Awaiting InvokeAsync with an async lambda waits for the lambda to be dispatched,
                // not for SendMessage to finish. Send failures are reported by the inner catch.
                await Dispatcher.InvokeAsync(async () =>
                {
                    try
                    {
                        var messageToSend = new MessageToSend
                        {
                            id = ID,
                            message = message,
                            is_active = "1",
                            name = User_Name,
                            type = "text",
                            date = App.Server_Time.AddHours(-5).AddMinutes(-30).ToUnixTimeMilliseconds(),
                            profile_picture = Prop.Settings.Default.User_Profile,
                            platform = "3",
                            course_id = Course_Id,
                            isplaying = false,
                            UserName = User_Name
                        };


                        await SendMessage(messageToSend);
                    }
                    catch (Exception ex)
                    {
                        Application.Current.Dispatcher.Invoke(() => MessageBox.Show(ex.ToString() + "Error114", "", MessageBoxButton.OK));
                    }
                });
            }
            catch
            {

            }
        }
        public async Task SendMessage(MessageToSend message)
        {
            // Any value other than "0", null included, takes the Firebase branch.
            if (livechatdata.is_firebase == "0")
            {
                // The MQTT copy leaves out profile_picture, is_active and UserName.
                var msg = new MessageToSend
                {
                    id = message.id,
                    course_id = message.course_id,
                    date = message.date,
                    isplaying = message.isplaying,
                    message = message.message,
                    name = message.name,
                    platform = message.platform,
                    type = message.type
                };
                // With these settings, nulls and default values are omitted from the JSON. For
                // example, isplaying = false does not appear in the payload.
                JsonSerializerSettings settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    DefaultValueHandling = DefaultValueHandling.Ignore
                };
                string resp_Data = Newtonsoft.Json.JsonConvert.SerializeObject(msg, settings);

                mqttClient.Publish(topic_chatNode, Encoding.UTF8.GetBytes(resp_Data));
            }
            else
            {

                try
                {
                    // Each message is posted twice: once under the sender's own ID in the
                    // one-to-one node, and once in the shared one-to-many node. Both posts start
                    // before either is awaited.
                    var messagepush1 = Client1.Child(Chat_MasterNode).Child(Chat_Node).Child(Chat_Node_1To1).Child(ID).PostAsync(message, true);
                    var messagepush2 = Client1.Child(Chat_MasterNode).Child(Chat_Node).Child(Chat_Node_1ToM).PostAsync(message, true);
                    // Wait for all tasks to complete
                    await Task.WhenAll(messagepush1, messagepush2).ConfigureAwait(false);

                    // The interact flag is written to Firebase only on the first successful send.
                    // Update_Status then copies "1" into its presence records.
                    if (!interact)
                    {
                        interact = true;
                        await Client1.Child(Chat_MasterNode)
                            .Child(Chat_Node)
                            .Child(Chat_Node_Status_Update)
                            .Child(ID)
                            .Child("interact")
                            .PutAsync("1").ConfigureAwait(false);
                    }

                }
                catch (Exception ex)
                {
                    Application.Current.Dispatcher.Invoke(() => MessageBox.Show(ex.Message, "", MessageBoxButton.OK));
                }

                // Runs even when the posts above failed, since their errors are only reported. After
                // ConfigureAwait(false) it may run off the UI thread.
                await Load_Subscribe_Chat().ConfigureAwait(false);
            }
        }

        private void setMessageForEMQX(MessageToSend message)
        {
            // The date is converted back from the number stored in the message. It is shown with
            // an abbreviated month, day, year and 12-hour time with AM/PM.
            DateTimeOffset time = Parse_Date_Time(message.date.ToString());

            MessageDisplayerInfo the_Info = new MessageDisplayerInfo()
            {
                UserID = message.id,
                UserName = message.name,
                Message = message.message,
                date = time.ToString("MMM dd, yyyy, hh:mm tt"),
                Self_Message = message.id == ID,
                UserImage = Prop.Settings.Default.User_Profile,
                Name = Guid.NewGuid().ToString(),
                pin = message.id == ID ? message.pin : "0",
                type = message.type
            };

            // p_chat_user is a comma-separated id list. For example, "12, 34," becomes ["12",
            // "34"] after the empty entry is dropped and each entry is trimmed.
            string[] user_List = p_chat_user.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();

            // Hide other students' messages while the chat is private

            if (!public_chat && !user_List.Contains(message.id) && message.platform != "0" && message.id != Prop.Settings.Default.USER_ID)
            {
                return;
            }

            // The queue is shared with MessageQueueTimer_Tick, so every access to it and to
            // Already_Added_Messages takes this lock.
            lock (IncomingMessagesQueue)
            {
                // Once more than 200 entries are waiting, all pending entries and the seen-name
                // set are dropped before the new one is added, so the backlog restarts at one.
                if (IncomingMessagesQueue.Count > 200)
                {
                    IncomingMessagesQueue.Clear();
                    Already_Added_Messages.Clear();
                }
                IncomingMessagesQueue.Enqueue(the_Info);
            }
        }

        /// <summary>
        /// Timer tick that draws queued messages. It moves at most five entries per tick out of the
        /// queue under the lock, then builds their UI elements in one dispatcher call.
        /// </summary>
        private async void MessageQueueTimer_Tick(object sender, EventArgs e)
        {
            int maxItemsPerTick = 5;
            List<MessageDisplayerInfo> batch = new List<MessageDisplayerInfo>();

            lock (IncomingMessagesQueue)
            {
                // Null and already-seen entries still count toward the five, so a tick can draw
                // fewer than five messages while more are waiting.
                while (maxItemsPerTick-- > 0 && IncomingMessagesQueue.Count > 0)
                {
                    var item = IncomingMessagesQueue.Dequeue();
                    if (item != null && !Already_Added_Messages.Contains(item.Name))
                    {
                        Already_Added_Messages.Add(item.Name);
                        batch.Add(item);
                    }
                }
            }

            if (batch.Count == 0) return;

            // Messages are drawn in queue order, the order in which setMessageForEMQX accepted
            // them.
            Dispatcher.Invoke(() =>
            {
                foreach (var message in batch)
                {
                    var display = new Message_Displayer(message.UserName, message.date!, message.Message, message.Self_Message, message.Name!, message.pin, message.UserID, message)
                    {
                        HorizontalAlignment = message.Self_Message ? HorizontalAlignment.Right : HorizontalAlignment.Left,
                        Margin = new Thickness(10, 0, 10, 0)
                    };
                    display.PinClick += Message_PinClick;
                    // The menu button of each incoming message is hidden. Pinning is reached
                    // through PinClick, which is wired to Message_PinClick.
                    display.menu_button.Visibility = Visibility.Hidden;
                    var grid = new Grid { Margin = new Thickness(0, 5, 0, 5) };
                    grid.Children.Add(display);
                    Chat_Holder.Children.Add(grid);
                }

                // The view scrolls to the end only if it was within 50 pixels of the bottom, so a
                // user reading older messages keeps their place.
                if (Chat_Holder_Scroll.VerticalOffset >= Chat_Holder_Scroll.ScrollableHeight - 50)
                {
                    Chat_Holder_Scroll.ScrollToEnd();
                }
                // The unread count rises once per drawn batch, not once per message.
                Increase_Chat_Unread_Count();
            });
        }

        private void Chat_Holder_Scroll_ScrollChanged(object sender, System.Windows.Controls.ScrollChangedEventArgs e)
        {
            // Within 100 pixels of the bottom, the jump-down button is hidden. This is a wider
            // margin than the 50 pixels used for auto-scrolling.
            if (Chat_Holder_Scroll.VerticalOffset >= Chat_Holder_Scroll.ScrollableHeight - 100)
            {
                ScrollDownBtn.Visibility = Visibility.Collapsed;
            }
            else
            {
                ScrollDownBtn.Visibility = Visibility.Visible;
            }
        }

        private void ScrollDownBtn_Click(object sender, RoutedEventArgs e)
        {
            Chat_Holder_Scroll.ScrollToEnd();
            ScrollDownBtn.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Ends the session's connections. The two Firebase subscriptions are disposed first, and
        /// the offline presence is then written.
        /// </summary>
        public void Dispose_Objects()
        {
            try
            {
                Subscribe_Live1?.Dispose();
                Subscribe_Live2?.Dispose();
                // Update_Status is async void, so this call only starts the Firebase write. The
                // finally block runs without waiting for it.
                Update_Status(false);
            }
            finally
            {
                // Ensure MQTT client is disconnected and cleaned up
                if (mqttClient != null && mqttClient.IsConnected)
                {
                    mqttClient.Disconnect();
                }

                // Disconnect the settings client as well
                if (mqttClientSetting != null && mqttClientSetting.IsConnected)
                {
                    mqttClientSetting.Disconnect();
                }
            }
        }

        /// <summary>
        /// Writes the user's presence record under the status node for ID, replacing whatever is
        /// there. Errors are swallowed.
        /// </summary>
        public async void Update_Status(bool Online)
        {
            try
            {
                if (Online)
                {
                    await Client1.Child(Chat_MasterNode)
                        .Child(Chat_Node)
                        .Child(Chat_Node_Status_Update)
                        .Child(ID)
                        .PutAsync(new Chatting_Status_Update_online()
                        {
                            id = ID,
                            name = User_Name,
                            online = "true",
                            profile_picture = Prop.Settings.Default.User_Profile,
                            type = "3",
                            mobile = Mobile,
                            interact = interact ? "1" : null,
                            joined_at = App.Server_Time.ToUnixTimeMilliseconds()
                        });
                }
                else
                {
                    await Client1.Child(Chat_MasterNode)
                        .Child(Chat_Node)
                        .Child(Chat_Node_Status_Update)
                        .Child(ID)
                        .PutAsync(new Chatting_Status_Update_Offline()
                        {
                            id = ID,
                            name = User_Name,
                            online = App.Server_Time.ToUnixTimeMilliseconds().ToString(),
                            profile_picture = Prop.Settings.Default.User_Profile,
                            type = "3",
                            mobile = Mobile,
                            interact = interact ? "1" : null,
                            joined_at = App.Server_Time.ToUnixTimeMilliseconds()
                        });
                }
            }
            catch
            {

            }
        }
    }


}
