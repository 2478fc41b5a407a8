using Firebase.Database;
using Firebase.Database.Query;
using Firebase.Database.Streaming;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using WelneNia.Models;
using WelneNia.Properties;

namespace WelneNia.Controls
{
    public partial class Chat_Control : UserControl
    {
        private async Task Load_Subscribe_Chat()
        {
            try
            {
                // Room status and the per-user lock are followed only when is_firebase is "0". The
                // session-end listener below is always attached.
                if (livechatdata.is_firebase == "0")
                {
                    chatRoomStatus = Client1.Child(Chat_MasterNode).Child(Chat_Node).Child("roomStatus").AsObservable<string>().Subscribe(snapshot =>
                    {
                        string status = snapshot.Object;
                        // "0" makes the room public and "1" makes it private. Any other value
                        // leaves public_chat as it was.
                        if (status == "0")
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                public_chat = true;
                            });
                        }
                        else if (status == "1")
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                public_chat = false;
                            });
                        }
                    });

                    chatindividualstatus = Client1.Child(Chat_MasterNode).Child(Chat_Node).Child("User").Child(App.User_ID).AsObservable<string>().Subscribe(snapshot =>
                    {
                        // Watching the user node yields one event per child, so only the
                        // is_chat_locked child is acted on.
                        if (snapshot.Key == "is_chat_locked")
                        {
                            if (snapshot.Object != null)
                            {
                                string is_private_chat_locked = snapshot.Object;
                                if (is_private_chat_locked == "0")
                                {
                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        // Height 40 shows the compose row and height 0 hides it
                                        // when locked. Values other than "0" and "1" change
                                        // nothing.
                                        Compose_Area_Grid_Row.Height = new GridLength(40);
                                        Is_Locked = false;
                                    });
                                }
                                else if (is_private_chat_locked == "1")
                                {
                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        Compose_Area_Grid_Row.Height = new GridLength(0);
                                        Is_Locked = true;
                                    });
                                }
                            }

                        }
                    });
                }

                offlinestatus = Client1.Child(Chat_MasterNode).Child(Chat_Node).Child("completevideo").AsObservable<string>().Subscribe(snapshot =>
                {
                    // Only offline_status under completevideo ends the session, and only when it
                    // is "0".
                    if (snapshot.Key == "offline_status" && snapshot.Object != null)
                    {
                        if (snapshot.Object == "0")
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                // Raised on the UI thread with null event args.
                                End_session?.Invoke(this, null);
                            });
                        }
                    }
                });

                // The branch is picked from public_chat as it is at this moment. A later
                // roomStatus change flips the flag but does not move the message subscription
                // between the 1-to-M and 1-to-1 nodes.
                if (public_chat)
                {
                    try
                    {
                        // Shallow read: only the message keys are fetched, not their bodies. These
                        // keys are what the poll filters compare against.
                        IReadOnlyCollection<FirebaseObject<bool>> firebase_retrieved_message_list = await Client1.Child(Chat_MasterNode).Child(Chat_Node).Child(Chat_Node_1ToM).Child(ID).Shallow().OnceAsync<bool>();
                        Pre_Message_List = firebase_retrieved_message_list.ToList();

                        List<FirebaseObject<string>> check = (await Client1.Child(Chat_MasterNode).Child(Chat_Node).Child(Chat_Node_Status_Update).Child(ID).OnceAsync<string>()).ToList();
                        FirebaseObject<string>? check_data = check.Where(x => x.Key == "interact").FirstOrDefault();
                        FirebaseObject<string>? joined_at_data = check.Where(x => x.Key == "joined_at").FirstOrDefault();
                        if (check_data != null)
                        {
                            // interact is true only for the exact string "1".
                            interact = check_data.Object == "1";
                        }
                        else
                        {
                            interact = false;
                        }
                        // In public chat the stored joined_at is used only when "interact" is also
                        // present. The private branch below needs only joined_at.
                        if (joined_at_data != null && check_data != null)
                        {
                            joined_at = joined_at_data.Object;
                        }
                        else
                        {
                            // With no stored join time, the fallback is server time minus 5 h 30
                            // min as Unix milliseconds in a string. Server time 12:00 gives 06:30.
                            joined_at = App.Server_Time.AddHours(-5).AddMinutes(-30).ToUnixTimeMilliseconds().ToString();
                        }

                        if (Is_Live_Video)
                        {
                            // These app ids route live messages to setMessageForNextToppers
                            // instead of Set_Message.
                            if (App.clientdetails.appid == "493" || App.clientdetails.appid == "540" || App.clientdetails.appid == "655")
                            {
                                Subscribe_Live1 = Client1.Child(Chat_MasterNode).Child(Chat_Node).Child(Chat_Node_1ToM).AsObservable<MessageToSend>().Subscribe(message =>
                                {
                                    // Delete events are dropped, so a removed message stays in the
                                    // list.
                                    if (message.EventType != FirebaseEventType.Delete)
                                    {
                                        setMessageForNextToppers(message);
                                    }

                                });
                            }
                            else
                            {
                                Subscribe_Live1 = Client1.Child(Chat_MasterNode).Child(Chat_Node).Child(Chat_Node_1ToM).AsObservable<MessageToSend>().Subscribe(message =>
                                {
                                    if (message.EventType != FirebaseEventType.Delete)
                                    {
                                        Set_Message(message);
                                    }
                                });
                            }
                        }
                        else
                        {
                            Subscribe_Live1 = Client1.Child(Chat_MasterNode).Child(Chat_Node).Child(Chat_Node_1ToM).AsObservable<MessageToSend>().Subscribe(message =>
                            {
                                if (message.EventType != FirebaseEventType.Delete)
                                {
                                    Set_Message(message);
                                }
                            });
                        }
                    }
                    catch
                    {

                    }
                }
                else
                {
                    try
                    {
                        IReadOnlyCollection<FirebaseObject<bool>> firebase_retrieved_message_list = await Client1.Child(Chat_MasterNode).Child(Chat_Node).Child(Chat_Node_1To1).Child(ID).Shallow().OnceAsync<bool>();
                        Pre_Message_List = firebase_retrieved_message_list.ToList();

                        List<FirebaseObject<string>> check = (await Client1.Child(Chat_MasterNode).Child(Chat_Node).Child(Chat_Node_Status_Update).Child(ID).OnceAsync<string>()).ToList();
                        FirebaseObject<string>? check_data = check.Where(x => x.Key == "interact").FirstOrDefault();
                        FirebaseObject<string>? joined_at_data = check.Where(x => x.Key == "joined_at").FirstOrDefault();
                        if (check_data != null)
                        {
                            interact = check_data.Object == "1";
                        }
                        else
                        {
                            interact = false;
                        }
                        if (joined_at_data != null)
                        {
                            try
                            {
                                joined_at = joined_at_data.Object;
                            }
                            catch
                            {

                            }
                        }
                        else
                        {
                            joined_at = App.Server_Time.AddHours(-5).AddMinutes(-30).ToUnixTimeMilliseconds().ToString();
                        }

                        if (Is_Live_Video)
                        {
                            if (App.clientdetails.appid == "493" || App.clientdetails.appid == "540" || App.clientdetails.appid == "655")
                            {
                                // On this path the private live stream listens on
                                // Chat_Node_1To1/User_ID. Every other private path uses
                                // Chat_Node_1To1/ID.
                                Subscribe_Live1 = Client1.Child(Chat_MasterNode).Child(Chat_Node).Child(Chat_Node_1To1 + "/" + App.User_ID).AsObservable<MessageToSend>().Subscribe(message =>
                                {
                                    if (message.EventType != FirebaseEventType.Delete)
                                    {
                                        setMessageForNextToppers(message);
                                    }

                                });
                            }
                            else
                            {
                                Subscribe_Live1 = Client1.Child(Chat_MasterNode).Child(Chat_Node).Child(Chat_Node_1To1).Child(ID).AsObservable<MessageToSend>().Subscribe(message =>
                                {
                                    if (message.EventType != FirebaseEventType.Delete)
                                    {
                                        Set_Message(message);
                                    }
                                });
                            }
                        }
                        else
                        {
                            Subscribe_Live1 = Client1.Child(Chat_MasterNode).Child(Chat_Node).Child(Chat_Node_1To1).Child(ID).AsObservable<MessageToSend>().Subscribe(message =>
                            {
                                if (message.EventType != FirebaseEventType.Delete)
                                {
                                    Set_Message(message);
                                }
                            });
                        }
                    }
                    catch
                    {

                    }
                }

                // This runs even when a branch above failed, because those failures are swallowed
                // in their own catch.
                Update_Status(true);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Handles poll events only, with the same filter as Set_Message, but raises no unread
        /// badge.
        /// </summary>
        private void Set_Poll_Messages(FirebaseEvent<MessageToSend> message)
        {
            try
            {
                if (message.Object.type == "poll")
                {
                    // Poll messages whose key was in the shallow snapshot taken before subscribing
                    // are skipped. This leaves only polls that appear after load.
                    if (!Pre_Message_List.Any(x => x.Key == message.Key))
                    {
                        Setting_Poll_From_Poll_Message(message);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Builds one list entry per message type. Types other than poll, text, pdf, audio, url and
        /// image are ignored.
        /// </summary>
        private void Set_Message(FirebaseObject<MessageToSend> message)
        {
            try
            {
                if (message.Object.type == "poll")
                {
                    // Polls already listed at load are neither added again nor counted as unread.
                    // Text and file messages have no such filter.
                    if (!Pre_Message_List.Any(x => x.Key == message.Key))
                    {
                        // This call is not awaited, so the unread badge below is raised before the
                        // poll data has been fetched.
                        Setting_Poll_From_Poll_Message(message);
                        Increase_Poll_Unread_Count();
                    }
                }
                else if (message.Object.type == "text")
                {
                    // Text keys lose only their first character, while the other types strip every
                    // "-". Key "-Ab-c" gives "Ab-c" here and "Abc" below.
                    string text = message.Key.Substring(1);
                    DateTimeOffset parsed_date_time = Parse_Date_Time(message.Object.date.ToString());
                    MessageDisplayerInfo messagedata = new MessageDisplayerInfo
                    {
                        UserID = message.Object.id,
                        UserName = message.Object.name,
                        Message = message.Object.message,
                        Self_Message = message.Object.id == ID,
                        UserImage = Properties.Settings.Default.User_Profile,
                        date = parsed_date_time.ToString("MMM dd, yyyy, hh:mm tt"),
                        Name = text,
                        pin = message.Object.id == ID ? message.Object.pin : "0",
                        type = message.Object.type
                    };
                    Message_List.Add(messagedata);
                    // The counter and timer start are done under Live_LOCK, since messages can
                    // arrive from several subscription callbacks.
                    lock (Live_LOCK)
                    {
                        // LiveTimerArrivals only grows while it is less than 2 ahead of LiveTimerTicks.
                        // With Ticks at 5, Arrivals goes 5 → 6 → 7 and then stays at 7, however many
                        // messages arrive.
                        LiveTimerArrivals += (LiveTimerArrivals - LiveTimerTicks) < 2 ? 1 : 0;
                        LiveMessageSettingTimer.Start();
                    }
                    Increase_Chat_Unread_Count();
                }
                else if (message.Object.type == "pdf")
                {
                    string text = message.Key.Replace("-", "");
                    DateTimeOffset parsed_date_time = Parse_Date_Time(message.Object.date.ToString());
                    MessageDisplayerInfo messagedata = new MessageDisplayerInfo
                    {
                        UserID = message.Object.id,
                        UserName = message.Object.name,
                        Message = message.Object.message,
                        Self_Message = message.Object.id == ID,
                        UserImage = Properties.Settings.Default.User_Profile,
                        date = parsed_date_time.ToString("MMM dd, yyyy, hh:mm tt"),
                        Name = text,
                        pin = message.Object.pin,
                        type = message.Object.type
                    };
                    Message_List.Add(messagedata);
                    lock (Live_LOCK)
                    {
                        LiveTimerArrivals += (LiveTimerArrivals - LiveTimerTicks) < 2 ? 1 : 0;
                        LiveMessageSettingTimer.Start();
                    }
                    Increase_Chat_Unread_Count();
                }
                else if (message.Object.type == "audio")
                {
                    string text = message.Key.Replace("-", "");
                    DateTimeOffset parsed_date_time = Parse_Date_Time(message.Object.date.ToString());
                    MessageDisplayerInfo messagedata = new MessageDisplayerInfo
                    {
                        UserID = message.Object.id,
                        UserName = message.Object.name,
                        Message = message.Object.message,
                        Self_Message = message.Object.id == ID,
                        UserImage = Properties.Settings.Default.User_Profile,
                        date = parsed_date_time.ToString("MMM dd, yyyy, hh:mm tt"),
                        Name = text,
                        pin = message.Object.pin,
                        type = message.Object.type
                    };
                    Message_List.Add(messagedata);
                    lock (Live_LOCK)
                    {
                        LiveTimerArrivals += (LiveTimerArrivals - LiveTimerTicks) < 2 ? 1 : 0;
                        LiveMessageSettingTimer.Start();
                    }
                    Increase_Chat_Unread_Count();
                }
                else if (message.Object.type == "url")
                {
                    string text = message.Key.Replace("-", "");
                    DateTimeOffset parsed_date_time = Parse_Date_Time(message.Object.date.ToString());
                    MessageDisplayerInfo messagedata = new MessageDisplayerInfo
                    {
                        UserID = message.Object.id,
                        UserName = message.Object.name,
                        Message = message.Object.message,
                        Self_Message = message.Object.id == ID,
                        UserImage = Properties.Settings.Default.User_Profile,
                        date = parsed_date_time.ToString("MMM dd, yyyy, hh:mm tt"),
                        Name = text,
                        pin = message.Object.pin,
                        type = message.Object.type
                    };
                    Message_List.Add(messagedata);
                    lock (Live_LOCK)
                    {
                        LiveTimerArrivals += (LiveTimerArrivals - LiveTimerTicks) < 2 ? 1 : 0;
                        LiveMessageSettingTimer.Start();
                    }
                    Increase_Chat_Unread_Count();
                }
                else if (message.Object.type == "image")
                {
                    string text = message.Key.Replace("-", "");
                    DateTimeOffset parsed_date_time = Parse_Date_Time(message.Object.date.ToString());
                    MessageDisplayerInfo messagedata = new MessageDisplayerInfo
                    {
                        UserID = message.Object.id,
                        UserName = message.Object.name,
                        Message = message.Object.message,
                        Self_Message = message.Object.id == ID,
                        UserImage = Properties.Settings.Default.User_Profile,
                        date = parsed_date_time.ToString("MMM dd, yyyy, hh:mm tt"),
                        Name = text,
                        pin = message.Object.pin,
                        type = message.Object.type
                    };
                    Message_List.Add(messagedata);
                    lock (Live_LOCK)
                    {
                        LiveTimerArrivals += (LiveTimerArrivals - LiveTimerTicks) < 2 ? 1 : 0;
                        LiveMessageSettingTimer.Start();
                    }
                    Increase_Chat_Unread_Count();
                }
            }
            catch (Exception ex)
            {

            }
        }

        private void Increase_Chat_Unread_Count()
        {
            // The "New" badge is raised only while the chat list is not showing.
            if (Chat_Holder_Scroll.Visibility != Visibility.Visible)
            {
                Dispatcher.Invoke(() =>
                {
                    Chat_Unread_Text.Text = "New";
                    Chat_Unread.Visibility = Visibility.Visible;
                    // The most recent Increase_* call decides which badge blinks. An earlier badge
                    // stays in whatever visibility it had.
                    NotificationType = "Chat";
                    Notification_Timer.Start();
                });
            }
        }

        private void Reset_Chat_Unread_Count()
        {
            Dispatcher.Invoke(() =>
            {
                Chat_Unread.Visibility = Visibility.Collapsed;
                // Stopping the shared timer also stops any other badge from blinking, whichever
                // kind was set.
                Notification_Timer.Stop();
            });
        }

        private void Increase_Poll_Unread_Count()
        {
            if (Poll_Holder_Scroll.Visibility != Visibility.Visible)
            {
                Dispatcher.Invoke(() =>
                {
                    NotificationType = "Poll";
                    Poll_Unread.Visibility = Visibility.Visible;
                    Notification_Timer.Start();
                });
            }
        }

        private void Reset_Poll_Unread_Count()
        {
            Dispatcher.Invoke(() =>
            {
                Poll_Unread.Visibility = Visibility.Collapsed;
                Notification_Timer.Stop();
            });
        }

        private void Increase_Upvotes_Unread_Count()
        {
            if (Qns_Holder_Scroll.Visibility != Visibility.Visible)
            {
                Dispatcher.Invoke(() =>
                {
                    NotificationType = "Upvotes";
                    Upvotes_Unread.Visibility = Visibility.Visible;
                    Notification_Timer.Start();
                });
            }
        }

        private void Reset_Upvotes_Unread_Count()
        {
            Dispatcher.Invoke(() =>
            {
                Upvotes_Unread.Visibility = Visibility.Collapsed;
                Notification_Timer.Stop();
            });
        }

        private void Notification_Timer_Tick(object sender, EventArgs e)
        {
            switch (NotificationType)
            {
                case "Chat":
                    {
                        if (Chat_Unread.Visibility == Visibility.Visible)
                        {
                            // Badges blink at 1000 ms shown and 500 ms hidden, a 1.5 s cycle.
                            // Chat, Poll and Upvotes share one timer, and only the kind named by
                            // NotificationType blinks.
                            Notification_Timer.Interval = TimeSpan.FromMilliseconds(500);
                            Chat_Unread.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            Notification_Timer.Interval = TimeSpan.FromMilliseconds(1000);
                            Chat_Unread.Visibility = Visibility.Visible;
                        }
                        break;
                    }
                case "Poll":
                    {
                        if (Poll_Unread.Visibility == Visibility.Visible)
                        {
                            Notification_Timer.Interval = TimeSpan.FromMilliseconds(500);
                            Poll_Unread.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            Notification_Timer.Interval = TimeSpan.FromMilliseconds(1000);
                            Poll_Unread.Visibility = Visibility.Visible;
                        }
                        break;
                    }
                case "Upvotes":
                    {
                        if (Upvotes_Unread.Visibility == Visibility.Visible)
                        {
                            Notification_Timer.Interval = TimeSpan.FromMilliseconds(500);
                            Upvotes_Unread.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            Notification_Timer.Interval = TimeSpan.FromMilliseconds(1000);
                            Upvotes_Unread.Visibility = Visibility.Visible;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Syncs Poll_List with the poll named by message.firebase_id. An unknown id changes no
        /// poll but still advances the poll timer counter.
        /// </summary>
        private async Task Setting_Poll_From_Poll_Message(FirebaseObject<MessageToSend> message)
        {
            // The whole poll node is read again for every poll message, and the cached collection
            // is replaced each time.
            IReadOnlyCollection<FirebaseObject<Poll_Data>> data = await Client1.Child(Chat_MasterNode).Child(Chat_Node).Child(Poll_Node).OnceAsync<Poll_Data>();
            firebase_database_poll_data = data;
            var poll = firebase_database_poll_data.Where(Poll => Poll.Key == message.Object.firebase_id).FirstOrDefault();
            if (poll != null)
            {
                if (message.Object.is_active == "1")
                {
                    // An existing poll is updated field by field rather than replaced, so fields
                    // not copied here, such as firebase_key, keep their earlier values.
                    if (Poll_List.Any(x => x.id == poll.Object.id))
                    {
                        var saved_poll = Poll_List.Where(x => x.id == poll.Object.id).FirstOrDefault();
                        saved_poll.attempt_1 = poll.Object.attempt_1;
                        saved_poll.attempt_2 = poll.Object.attempt_2;
                        saved_poll.attempt_3 = poll.Object.attempt_3;
                        saved_poll.attempt_4 = poll.Object.attempt_4;

                        saved_poll.option_1 = poll.Object.option_1;
                        saved_poll.option_2 = poll.Object.option_2;
                        saved_poll.option_3 = poll.Object.option_3;
                        saved_poll.option_4 = poll.Object.option_4;
                        saved_poll.question = poll.Object.question;
                        saved_poll.valid_till = poll.Object.valid_till;
                        saved_poll.disable_result = poll.Object.disable_result;
                        // A blank status counts as "1".
                        saved_poll.status = string.IsNullOrWhiteSpace(poll.Object.status) ? "1" : poll.Object.status;
                    }
                    else
                    {
                        Poll_Data saved_poll = poll.Object;
                        saved_poll.firebase_key = message.Object.firebase_id;
                        // New active polls go to index 0, which keeps the newest first in
                        // Poll_List.
                        Poll_List.Insert(0, saved_poll);
                    }
                }
                else
                {
                    if (Poll_List.Any(x => x.id == poll.Object.id))
                    {
                        // An inactive message marks a known poll with status "2".
                        Poll_List.Where(x => x.id == poll.Object.id).FirstOrDefault().status = "2";
                    }
                    else
                    {
                        // An inactive poll not seen before is added without firebase_key being
                        // set.
                        Poll_List.Insert(0, poll.Object);
                    }
                }
            }
            // Same bound as the chat counter: PollTimerJerry never gets more than 2 ahead of
            // PollTimerTom. The timer starts even when no poll matched the message.
            PollTimerJerry += (PollTimerJerry - PollTimerTom) < 2 ? 1 : 0;
            if (!PollSettingTimer.IsEnabled)
            {
                PollSettingTimer.Start();
            }
        }

        /// <summary>
        /// index and the poll's firebase_key and video_id go to the card, and the card's events are
        /// wired to this control's handlers.
        /// </summary>
        private void Add_Poll(int index, Poll_Data poll)
        {
            bool is_voted = false;
            // A poll counts as answered only when my_answer is non-blank and not "0".
            if (!string.IsNullOrWhiteSpace(poll.my_answer) && poll.my_answer != "0")
            {
                is_voted = true;
            }
            TimeSpan differenceInTime = DateTimeOffset.FromUnixTimeSeconds(poll.delay).UtcDateTime - DateTime.UtcNow;
            double delay = differenceInTime.TotalSeconds;
            if (delay > 0)
            {
                // This blocks whichever thread calls it until the Unix-seconds time in poll.delay.
                // With delay set 30 s ahead it sleeps 30 s, and a past time skips the wait. The
                // card is then built and added.
                Thread.Sleep(TimeSpan.FromSeconds(delay));
            }

            Increase_Poll_Unread_Count();

            // valid_till must be a whole number; long.Parse throws on anything else. Passing
            // answer == "0" sets a flag on the card.
            Poll_Displayer new_poll = new Poll_Displayer(index, long.Parse(poll.valid_till), is_voted, poll.disable_result == "1", poll.answer == "0", poll.firebase_key, poll.video_id);
            new_poll.Take_Poll_Click += Poll_Data_Displayer_Take_Poll_Click;
            new_poll.Poll_Time_Expired += Poll_Data_Displayer_Poll_Time_Expired;
            new_poll.Show_Result_Click += Poll_Data_Displayer_Show_Result_ClickAsync;
            new_poll.LeaderBoardClick += Poll_Data_Displayer_LeaderBoardClick;
            new_poll.Tag = poll;
            Poll_Holder.Children.Add(new_poll);
            // After adding, the poll list is scrolled back to the top.
            Poll_Holder_Scroll.ScrollToVerticalOffset(0);
        }

    }
}
