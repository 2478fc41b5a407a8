/*
 * Handles the chat control's polls, leaderboards and outgoing chat messages. Poll actions branch
 * on livechatdata.is_firebase. When it is "1" they read and write Firebase Realtime Database nodes
 * under Chat_MasterNode/Chat_Node/Poll_Node. Otherwise they POST a PollUpdate to the poll server's
 * /managePoll endpoint through SendPollUpdateAsync, and GET_POLL and GET_LEADERBOARD replies are
 * kept in App.localDatabase so a repeat request for the same user, video, poll and type is
 * answered locally. Every poll view shares Take_Poll_And_Result_Holder: an opener clears it, adds
 * one control and shows it, and the close and cancel handlers clear and hide it. The message part
 * sends on Enter, applies a 30-tick send cooldown for two app ids through messageDelayTimer, and
 * appends incoming messages to Message_List.
 */
using Emoji.Wpf;
using Firebase.Database;
using Firebase.Database.Query;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Media;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using WelneNia.Models;
using static WelneNia.Models.LeaderBoardModals;
using static WelneNia.Models.websocket_Poll_Model;
using WelneNia.Properties;

namespace WelneNia.Controls
{
    public partial class Chat_Control : UserControl
    {
        /// <summary>
        /// Shows the leaderboard for the poll whose key arrives as the sender. The Firebase path
        /// asks API_Manager for the entries. The other path reads the cache or the poll server,
        /// parsing the key as "pollId_videoId": "p12_v7" gives poll "p12" and video "v7", and
        /// "a_b_c" gives poll "a" and video "b", because parts after the second are ignored. In
        /// both paths a dashboard appears only when there are more than three entries.
        /// </summary>
        private async void Poll_Data_Displayer_LeaderBoardClick(object sender, EventArgs e)
        {
            try
            {
                // A sender that is not a string gives a null key here.
                var key = sender as string;
                if (livechatdata.is_firebase == "1")
                {
                    API_Response response;
                    response = API_Manager.GetLeaderboard(key);

                    if (response.status)
                    {
                        if (response.data != null)
                        {
                            var leaderboardData = JsonConvert.DeserializeObject<List<leadData>>(response.data.ToString());
                            // Three or fewer entries count as a failure: exactly three shows
                            // response.message followed by "Error116".
                            if (leaderboardData.Count > 3)
                            {
                                var Lead_Dashboard = new Leader_dashboard_xmpp(leaderboardData);
                                Lead_Dashboard.close_click += Lead_close_click;
                                // Clearing first keeps a single child in the holder, which
                                // Poll_Data_Displayer_Poll_Time_Expired relies on when it inspects
                                // Children[0].
                                Take_Poll_And_Result_Holder.Children.Clear();
                                Take_Poll_And_Result_Holder.Children.Add(Lead_Dashboard);
                                Take_Poll_And_Result_Holder.Visibility = Visibility.Visible;
                            }
                            else
                            {

                                // Dispatcher.Invoke runs the box on the UI thread and blocks until
                                // it is dismissed. If the caller is already on the UI thread, it
                                // runs inline.
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    MessageBox.Show(response.message + "Error116", "", MessageBoxButton.OK);
                                }));

                            }
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                MessageBox.Show(response.message + "Error117", "", MessageBoxButton.OK);
                            }));

                        }
                    }
                    else
                    {
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                MessageBox.Show(response.message + "Error118", "", MessageBoxButton.OK);
                            }));

                        }
                    }
                }

                else
                {
                    // A blank key, or one without '_', closes nothing and shows nothing.
                    if (string.IsNullOrWhiteSpace(key) || !key.Contains("_"))
                    {
                        return;
                    }

                    string[] partsget = key.Split('_');
                    // Once '_' is present, Split yields at least two parts. "_v7" gives an empty
                    // poll id and video "v7", and that request still goes ahead.
                    if (partsget.Length < 2)
                    {
                        return;
                    }

                    string pollId = partsget[0];      
                    string videoId = partsget[1];

                    // These four fields are also the cache key used by IsPollAlreadySaved,
                    // GetPollData and SavePollListIfNotExists.
                    var model = new PollUpdate
                    {
                        type = "GET_LEADERBOARD",
                        poll_id = pollId,
                        video_id = videoId,
                        user_id = App.User_ID
                    };
                    // On a cache hit no network call is made. The cached value is the raw JSON
                    // body stored after an earlier successful fetch.
                    if (App.localDatabase.IsPollAlreadySaved(model.user_id, model.video_id, model.poll_id, model.type))
                    {
                        var savedPoll = App.localDatabase.GetPollData(model.user_id, model.video_id, model.poll_id, model.type);

                        // A cached record with blank Data shows nothing, not even the "not
                        // generated" box.
                        if (!string.IsNullOrWhiteSpace(savedPoll?.Data))
                        {
                            var LeaderBoardData = JsonConvert.DeserializeObject<websocket_Poll_Data_Leader>(savedPoll.Data);

                            if (LeaderBoardData?.data != null && LeaderBoardData.data.Count > 3)
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    // Unlike the Firebase path, which passes a List<leadData>,
                                    // this passes the deserialized websocket data along with a
                                    // second argument of false.
                                    var leaderDashboard = new Leader_dashboard_xmpp(LeaderBoardData.data, false);
                                    leaderDashboard.close_click += Lead_close_click;
                                    Take_Poll_And_Result_Holder.Children.Clear();
                                    Take_Poll_And_Result_Holder.Children.Add(leaderDashboard);
                                    Take_Poll_And_Result_Holder.Visibility = Visibility.Visible;
                                }));
                            }
                            else
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    MessageBox.Show("LeaderBoard Not Generated", "", MessageBoxButton.OK);
                                }));
                            }
                        }
                    }
                    else
                    {
                        // On an HTTP failure SendPollUpdateAsync returns text starting with
                        // "Error: ". That text is not blank, so JsonConvert fails to parse it, and
                        // the catch below reports the failure as Error119.
                        var leaderdata = await SendPollUpdateAsync(model);

                        if (!string.IsNullOrWhiteSpace(leaderdata))
                        {
                            var LeaderBoardData = JsonConvert.DeserializeObject<websocket_Poll_Data_Leader>(leaderdata);

                            // Only replies with more than three entries are written to the cache.
                            // A shorter leaderboard is therefore fetched again on every click.
                            if (LeaderBoardData?.data != null && LeaderBoardData.data.Count > 3)
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    var leaderDashboard = new Leader_dashboard_xmpp(LeaderBoardData.data, false);
                                    leaderDashboard.close_click += Lead_close_click;
                                    Take_Poll_And_Result_Holder.Children.Clear();
                                    Take_Poll_And_Result_Holder.Children.Add(leaderDashboard);
                                    Take_Poll_And_Result_Holder.Visibility = Visibility.Visible;
                                }));

                                // ✅ Save to local database after displaying
                                SavePollListIfNotExists(model.user_id, model.video_id, model.poll_id, leaderdata, model.type, LeaderBoardData.status_code);
                            }
                            else
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    MessageBox.Show("LeaderBoard Not Generated", "", MessageBoxButton.OK);
                                }));
                            }

                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception in either path, including JSON parse failures, ends here and is
                // shown with "Error119" appended.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    MessageBox.Show(ex.Message + "Error119", "", MessageBoxButton.OK);
                }));
            }
        }

        /// <summary>
        /// Hidden, unlike Collapsed, keeps the holder's layout space reserved while it is empty.
        /// </summary>
        private void Lead_close_click(object sender, EventArgs e)
        {
            Take_Poll_And_Result_Holder.Children.Clear();
            Take_Poll_And_Result_Holder.Visibility = Visibility.Hidden;

        }

        private void Poll_Data_Displayer_xmpp_OperationCompleted(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Writes the user's entry for a poll. The sender must be a Poll_SubmitData carrying the
        /// poll key, and the record goes to Poll_Node/key/users/User_ID.
        /// </summary>
        private async void Poll_Data_Displayer_xmpp_checkbox_click(object sender, EventArgs e)
        {
            var data = sender as Poll_SubmitData;
            // The copy leaves out key, so the stored record holds only Name, Answer, TimeLeft and
            // Id; the key is already part of the path. PutAsync replaces whatever is at that path,
            // so a second click overwrites the first.
            var poll_User_data = new Poll_SubmitData
            {
                Name = data.Name,
                Answer = data.Answer,
                TimeLeft = data.TimeLeft,
                Id = data.Id
            };

            try
            {
                await Client1
                .Child(Chat_MasterNode)
                .Child(Chat_Node)
                .Child(Poll_Node)
                .Child(data.key)
                .Child("users")
                .Child(App.User_ID)
                .PutAsync(poll_User_data);
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    MessageBox.Show(ex.Message, "", MessageBoxButton.OK);
                }));
            }
        }

        /// <summary>
        /// Opens the result view for the clicked Poll_Displayer, whose Tag must hold its Poll_Data.
        /// Firebase mode fetches live counts and shows them through ShowPollResultUI. The other
        /// mode uses a cached or freshly fetched GET_POLL reply and hands its message to
        /// DisplayResultFromWebSocket.
        /// </summary>
        private async void Poll_Data_Displayer_Show_Result_ClickAsync(object sender, EventArgs e)
        {
            try
            {
                if (sender is Poll_Displayer)
                {
                    Current_Poll_Displayer = sender as Poll_Displayer;
                    var Poll_Data_Getter = (Current_Poll_Displayer.Tag) as WelneNia.Models.Poll_Data;
                    if (livechatdata.is_firebase == "1")
                    {
                        // This downloads every poll under Poll_Node, not only this one, and keeps
                        // the whole snapshot in firebase_database_poll_data. The match below is
                        // made on id, not on the Firebase key.
                        firebase_database_poll_data = await Client1
                       .Child(Chat_MasterNode)
                       .Child(Chat_Node)
                       .Child(Poll_Node)
                       .OnceAsync<WelneNia.Models.Poll_Data>();


                        var current_Poll_Data = firebase_database_poll_data
                            .FirstOrDefault(p => p.Object.id == Poll_Data_Getter.id)?.Object;

                        if (current_Poll_Data == null)
                        {
                            throw new Exception("Poll not found in Firebase.");
                        }

                        // When the poll's answer field is "0", the fresh Firebase copy is shown
                        // with my_answer forced to "0".
                        if (Poll_Data_Getter.answer == "0")
                        {
                            current_Poll_Data.my_answer = "0";
                        }
                        else
                        {
                            // Otherwise the in-memory poll from Poll_List gets the server's four
                            // attempt counts and is displayed. This keeps the my_answer recorded
                            // locally by Take_Poll_Displayer_Submit_Click. If the poll is missing
                            // from Poll_List, current_Poll_Data becomes null, the next lines
                            // throw, and the error is shown as Error120.
                            var latestPollData = firebase_database_poll_data
                                .FirstOrDefault(p => p.Object.id == Poll_Data_Getter.id)?.Object;

                            var pollInMemory = Poll_List.FirstOrDefault(x => x.id == Poll_Data_Getter.id);
                            if (pollInMemory != null && latestPollData != null)
                            {
                                pollInMemory.attempt_1 = latestPollData.attempt_1;
                                pollInMemory.attempt_2 = latestPollData.attempt_2;
                                pollInMemory.attempt_3 = latestPollData.attempt_3;
                                pollInMemory.attempt_4 = latestPollData.attempt_4;
                            }
                            current_Poll_Data = pollInMemory;
                        }

                        // Blank counts become "0" so that int.Parse in ShowPollResultUI succeeds.
                        // When the Poll_List entry is the one displayed, these writes also change
                        // that shared in-memory object.
                        current_Poll_Data.attempt_1 = string.IsNullOrWhiteSpace(current_Poll_Data.attempt_1) ? "0" : current_Poll_Data.attempt_1;
                        current_Poll_Data.attempt_2 = string.IsNullOrWhiteSpace(current_Poll_Data.attempt_2) ? "0" : current_Poll_Data.attempt_2;
                        current_Poll_Data.attempt_3 = string.IsNullOrWhiteSpace(current_Poll_Data.attempt_3) ? "0" : current_Poll_Data.attempt_3;
                        current_Poll_Data.attempt_4 = string.IsNullOrWhiteSpace(current_Poll_Data.attempt_4) ? "0" : current_Poll_Data.attempt_4;

                        ShowPollResultUI(current_Poll_Data);
                    }
                    else
                    {
                        // ✅ Check if the poll is already saved in the local database
                        var Updatepoll = new PollUpdate
                        {
                            type = "GET_POLL",
                            poll_id = Poll_Data_Getter.firebase_key,
                            user_id = App.User_ID,
                            video_id = Poll_Data_Getter.video_id
                        };
                        // The cache is keyed by user, video, the poll's firebase_key and
                        // "GET_POLL", so each user caches each poll result separately.
                        if (App.localDatabase.IsPollAlreadySaved(Updatepoll.user_id, Updatepoll.video_id, Updatepoll.poll_id, Updatepoll.type))
                        {
                            var savedPoll = App.localDatabase.GetPollData(Updatepoll.user_id, Updatepoll.video_id, Updatepoll.poll_id, Updatepoll.type);

                            if (!string.IsNullOrWhiteSpace(savedPoll?.Data))
                            {
                                var pollResponse = JsonConvert.DeserializeObject<websocket_Poll_Data>(savedPoll.Data)?.data;
                                // If the cached JSON has no data.message, nothing is displayed and
                                // no box appears.
                                if (pollResponse?.message != null)
                                {
                                    DisplayResultFromWebSocket(pollResponse.message);
                                }
                            }
                        }


                        else
                        {
                            var pollResult = await SendPollUpdateAsync(Updatepoll);

                            if (!string.IsNullOrWhiteSpace(pollResult))
                            {
                                // The body is parsed twice: once for data.message to display, and
                                // once for the top-level status_code stored with the cache record.
                                // A reply is cached only when it carries a message.
                                var pollResponse = JsonConvert.DeserializeObject<websocket_Poll_Data>(pollResult)?.data;
                                var fullResponse = JsonConvert.DeserializeObject<websocket_Poll_Data>(pollResult);
                                if (pollResponse?.message != null)
                                {
                                    DisplayResultFromWebSocket(pollResponse.message);

                                    // ✅ Save to local database after displaying
                                    SavePollListIfNotExists(Updatepoll.user_id, Updatepoll.video_id, Updatepoll.poll_id, pollResult, Updatepoll.type, fullResponse.status_code);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    MessageBox.Show(ex.Message + " Error120", "", MessageBoxButton.OK);
                }));
            }

            // Runs after both success and failure, because the catch above does not return.
            Focus_On_Parent_Main_Window();
        }


        /// <summary>
        /// Shows a result card with integer percentages per option. Each share is
        /// (count*100)/total, truncated. Counts 1,1,1,0 give 33,33,33,0, which sums to 99. A total
        /// of 0 gives all zeros, avoiding division by zero. int.Parse throws on a non-numeric count
        /// or answer. A non-numeric my_answer falls back to 0 through TryParse.
        /// </summary>
        private void ShowPollResultUI(WelneNia.Models.Poll_Data poll)
        {
            int a1 = int.Parse(poll.attempt_1);
            int a2 = int.Parse(poll.attempt_2);
            int a3 = int.Parse(poll.attempt_3);
            int a4 = int.Parse(poll.attempt_4);
            int total = a1 + a2 + a3 + a4;

            var pollResultDisplay = new Poll_Result_Displayer(
                "Quiz",
                poll.question,
                poll.option_1,
                poll.option_2,
                poll.option_3,
                poll.option_4,
                total == 0 ? 0 : (a1 * 100) / total,
                total == 0 ? 0 : (a2 * 100) / total,
                total == 0 ? 0 : (a3 * 100) / total,
                total == 0 ? 0 : (a4 * 100) / total,
                int.Parse(poll.answer),
                int.TryParse(poll.my_answer, out int val) ? val : 0
            );

            pollResultDisplay.Close_Click += Poll_result_displayer_Close_Click;
            // The Tag keeps the Poll_Data with the card so later handlers can identify which poll
            // it shows.
            pollResultDisplay.Tag = poll;

            Take_Poll_And_Result_Holder.Children.Clear();
            Take_Poll_And_Result_Holder.Children.Add(pollResultDisplay);
            Take_Poll_And_Result_Holder.Visibility = Visibility.Visible;
        }



        private void Poll_result_displayer_Close_Click(object sender, EventArgs e)
        {
            Take_Poll_And_Result_Holder.Children.Clear();
            Take_Poll_And_Result_Holder.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// When a poll's timer runs out, the holder closes only if it is showing the
        /// Take_Poll_Displayer form for that same poll id. A result card, a leaderboard or another
        /// poll's form stays open.
        /// </summary>
        private void Poll_Data_Displayer_Poll_Time_Expired(object sender, EventArgs e)
        {
            if (Take_Poll_And_Result_Holder.Visibility == Visibility.Visible)
            { 
                if (sender is Poll_Displayer)
                    {
                        var Previous_Poll_Data = ((sender as Poll_Displayer).Tag) as Poll_Data;
                        if (Take_Poll_And_Result_Holder.Children[0] is Take_Poll_Displayer)
                        {
                            var Current_Poll_Data = ((Take_Poll_And_Result_Holder.Children[0] as Take_Poll_Displayer).Tag) as Poll_Data;
                            if (Previous_Poll_Data.id == Current_Poll_Data.id)
                            {
                                Take_Poll_And_Result_Holder.Children.Clear();
                                Take_Poll_And_Result_Holder.Visibility = Visibility.Hidden;
                            }
                        }
                    }
            }
            Focus_On_Parent_Main_Window();
        }
        /// <summary>
        /// Opens the answer form for the clicked poll, passing its question, its four options and
        /// the displayer's Expire_Time and Exact_Time. Current_Poll_Displayer records which
        /// displayer opened it. The form's Tag carries the Poll_Data that the submit and expiry
        /// handlers read back.
        /// </summary>
        private void Poll_Data_Displayer_Take_Poll_Click(object sender, EventArgs e)
        {
            if (sender is Poll_Displayer)
            {
                Current_Poll_Displayer = sender as Poll_Displayer;
                var Poll_Data = ((Current_Poll_Displayer.Tag) as Poll_Data);
                var Take_Poll_Displayer_Popup = new Take_Poll_Displayer("Quiz", Poll_Data.question, Poll_Data.option_1, Poll_Data.option_2, Poll_Data.option_3, Poll_Data.option_4, Current_Poll_Displayer.Expire_Time, Current_Poll_Displayer.Exact_Time);
                Take_Poll_Displayer_Popup.Cancel_Click += Take_Poll_Displayer_Cancel_Click;
                Take_Poll_Displayer_Popup.Submit_Click += Take_Poll_Displayer_Submit_Click;
                Take_Poll_Displayer_Popup.Tag = Poll_Data;

                Take_Poll_And_Result_Holder.Children.Clear();
                Take_Poll_And_Result_Holder.Children.Add(Take_Poll_Displayer_Popup);
                Take_Poll_And_Result_Holder.Visibility = Visibility.Visible;
                Focus_On_Parent_Main_Window();
            }
        }
        /// <summary>
        /// Submits the option chosen in the form. Firebase mode may write a user entry and then
        /// bumps that option's count. The other mode sends UPDATE_POLL to the server. Both then
        /// record my_answer on the in-memory poll and start PollSettingTimer. The holder is cleared
        /// at the end even if the sender is not a Take_Poll_Displayer.
        /// </summary>
        private async void Take_Poll_Displayer_Submit_Click(object sender, EventArgs e)
        {
            if (sender is Take_Poll_Displayer)
            {
                var Take_Poll_Displayer_Popup = sender as Take_Poll_Displayer;
                int answer = Take_Poll_Displayer_Popup.Selected_Option;
                var poll_data = (Take_Poll_Displayer_Popup.Tag) as Poll_Data;

                if (livechatdata.is_firebase == "1")
                {
                    var poll_User_data = new Poll_SubmitData
                    {
                        Answer = answer.ToString(),
                        Name = App.User_Name,
                        Id = App.User_ID,
                        TimeLeft = Take_Poll_Displayer_Popup.Expire_Time.ToString()
                    };

                    // The user entry is written only for a correct choice on a poll whose answer
                    // is not "0". For example, answer "2" with choice 2 is written, but choice 3
                    // is not. The count for the chosen option is incremented either way.
                    if (int.Parse(poll_data.answer) == answer && poll_data.answer != "0")
                    {
                        try
                        {
                            await Client1
                           .Child(Chat_MasterNode)
                           .Child(Chat_Node)
                           .Child(Poll_Node)
                           .Child(poll_data.firebase_key)
                           .Child("users")
                           .Child(App.User_ID)
                           .PutAsync(poll_User_data);
                        }
                        catch (Exception ex)
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                MessageBox.Show(ex.Message, "", MessageBoxButton.OK);
                            }));
                        }
                    }
                    // setPollCountAsync is started without awaiting it, so this handler records
                    // my_answer and closes the form while the count update may still be running.
                    var pollNode = Client1
                       .Child(Chat_MasterNode)
                       .Child(Chat_Node)
                       .Child(Poll_Node)
                       .Child(poll_data.firebase_key);

                    setPollCountAsync(pollNode, answer, poll_data.firebase_key);
                }
                else
                {
                    // attempted is the selected option number as text, and timeleft is the form's
                    // Expire_Time at the moment of submission.
                    var Updatepoll = new PollUpdate
                    {
                        type = "UPDATE_POLL",
                        timeleft = Take_Poll_Displayer_Popup.Expire_Time.ToString(),
                        attempted = answer.ToString(),
                        user_id = App.User_ID,
                        name = App.User_Name,
                        poll_id = poll_data.firebase_key,
                        video_id = poll_data.video_id
                    };

                    string jsonPayload = JsonConvert.SerializeObject(Updatepoll);
                    var result = await SendPollUpdateAsync(Updatepoll);
                }


                // my_answer stored here is what the Firebase branch of
                // Poll_Data_Displayer_Show_Result_ClickAsync later displays as the user's choice.
                var temp_poll_data = Poll_List.Where(x => x.id == poll_data.id).FirstOrDefault();
                temp_poll_data.my_answer = answer.ToString();
                PollSettingTimer.Start();
            }
            Take_Poll_And_Result_Holder.Children.Clear();
            Take_Poll_And_Result_Holder.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// POSTs the JSON-serialized PollUpdate to pollSocketUrl + "/managePoll" and returns the
        /// response body. A non-2xx status makes EnsureSuccessStatusCode throw
        /// HttpRequestException, which is turned into a string starting "Error: ". Callers
        /// therefore get text either way and cannot assume it is JSON. Exceptions of other types,
        /// such as TaskCanceledException on a timeout, propagate to the caller.
        /// </summary>
        public async Task<string> SendPollUpdateAsync(PollUpdate pollUpdate)
        {
            string url = livechatdata.pollSocketUrl + "/managePoll";
            var content = new StringContent(JsonConvert.SerializeObject(pollUpdate), Encoding.UTF8, "application/json");

            try
            {
                HttpResponseMessage response = await httpClient.PostAsync(url, content);
                response.EnsureSuccessStatusCode();
                string responseBody = await response.Content.ReadAsStringAsync();
                return responseBody;
            }
            catch (HttpRequestException ex)
            {
                return $"Error: {ex.Message}";
            }
        }
        /// <summary>
        /// Reads the whole poll node once, adds one to the chosen option's count, and writes back
        /// only that child. For example, option 2 with attempt_2 "7" writes "8" to attempt_2.
        /// Options outside 1–4 change nothing. Any exception, such as a blank count failing
        /// int.Parse or a network error, is caught and ignored, leaving the count unchanged.
        /// </summary>
        private async Task setPollCountAsync(ChildQuery pollNode, int option, string key)
        {
            try
            {
                var firebaseObj = await pollNode.OnceSingleAsync<Poll_Data>();

                switch (option)
                {
                    case 1:
                        firebaseObj.attempt_1 = (int.Parse(firebaseObj.attempt_1) + 1).ToString();
                        // The child name is built from the option number, so option 1 maps to
                        // "attempt_1", which is the same field incremented on the line above.
                        await pollNode.Child("attempt_" + option.ToString()).PutAsync(firebaseObj.attempt_1);
                        break;
                    case 2:
                        firebaseObj.attempt_2 = (int.Parse(firebaseObj.attempt_2) + 1).ToString();
                        await pollNode.Child("attempt_" + option.ToString()).PutAsync(firebaseObj.attempt_2);
                        break;
                    case 3:
                        firebaseObj.attempt_3 = (int.Parse(firebaseObj.attempt_3) + 1).ToString();
                        await pollNode.Child("attempt_" + option.ToString()).PutAsync(firebaseObj.attempt_3);
                        break;
                    case 4:
                        firebaseObj.attempt_4 = (int.Parse(firebaseObj.attempt_4) + 1).ToString();
                        await pollNode.Child("attempt_" + option.ToString()).PutAsync(firebaseObj.attempt_4);
                        break;
                    default:
                        break;

                }
            }
            catch (Exception)
            {

            }

        }
        private void Take_Poll_Displayer_Cancel_Click(object sender, EventArgs e)
        {
            Take_Poll_And_Result_Holder.Children.Clear();
            Take_Poll_And_Result_Holder.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Turns a server time string into a DateTimeOffset. An all-digit string is read as Unix
        /// milliseconds and moved forward 5h30m while the offset stays +00:00, so "0" gives 05:30
        /// on the epoch day at +00:00. Six exact invariant-culture patterns follow, differing in a
        /// comma after the day or year and in ':' or '.' between hour and minute. Those results
        /// take the local offset because the text has none. A culture-dependent TryParse comes
        /// next, and App.Server_Time is the final fallback.
        /// </summary>
        private DateTimeOffset Parse_Date_Time(string Date_Time)
        {
            var provider = CultureInfo.InvariantCulture;

            if (long.TryParse(Date_Time, out long unixTime))
            {
                var dateTimeOffset = DateTimeOffset.FromUnixTimeMilliseconds(unixTime);
                dateTimeOffset = dateTimeOffset.AddHours(5); // Adding 5 hours
                dateTimeOffset = dateTimeOffset.AddMinutes(30); // Adding 30 minutes
                return dateTimeOffset;
            }
            // h and m accept one or two digits, so "3:7 PM" and "03:07 PM" both match.
            if (DateTimeOffset.TryParseExact(Date_Time, "MMM d, yyyy, h:m tt", provider, DateTimeStyles.None, out DateTimeOffset Date_Time_Result))
                return Date_Time_Result;
            if (DateTimeOffset.TryParseExact(Date_Time, "MMM d, yyyy, h.m tt", provider, DateTimeStyles.None, out Date_Time_Result))
                return Date_Time_Result;
            if (DateTimeOffset.TryParseExact(Date_Time, "MMM d, yyyy h:m tt", provider, DateTimeStyles.None, out Date_Time_Result))
                return Date_Time_Result;
            if (DateTimeOffset.TryParseExact(Date_Time, "MMM d, yyyy h.m tt", provider, DateTimeStyles.None, out Date_Time_Result))
                return Date_Time_Result;
            if (DateTimeOffset.TryParseExact(Date_Time, "MMM d,yyyy h:m tt", provider, DateTimeStyles.None, out Date_Time_Result))
                return Date_Time_Result;
            if (DateTimeOffset.TryParseExact(Date_Time, "MMM d,yyyy h.m tt", provider, DateTimeStyles.None, out Date_Time_Result))
                return Date_Time_Result;
            if (DateTimeOffset.TryParse(Date_Time, out Date_Time_Result))
                return Date_Time_Result;
            return (App.Server_Time);
        }
        #region MessageController
        /// <summary>
        /// Sets Is_Typing on every key press and blocks Ctrl+C and Ctrl+V from reaching the
        /// composer. Enter sends: a blank composer shows a prompt. For app ids "540" and "493" with
        /// no cooldown running, the cooldown starts and the text is handed to
        /// Message_Sending_Worker. Every other case goes to Send_Message.
        /// </summary>
        private void Message_Composer_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            Is_Typing = true;
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                if (e.Key == Key.C || e.Key == Key.V)
                    e.Handled = true;
            }
            if (e.Key == Key.Enter)
            {
                if (string.IsNullOrEmpty(Message_Composer.Text.Trim()))
                {

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        MessageBox.Show("Please enter your query first", "", MessageBoxButton.OK);
                    }));
                    return;
                }
                // While the cooldown timer is running, these two ids fall through to Send_Message,
                // which sends only once timeRemaining is 0.
                if (App.clientdetails.appid == "540" || App.clientdetails.appid == "493")
                {
                    if (!messageDelayTimer.IsEnabled)
                    {
                        e.Handled = true;
                        Send_Btn_timer.Visibility = Visibility.Visible;
                        Message_Composer.IsEnabled = false;
                        Chat_Holder_Scroll.Focus();
                        Send_Btn.IsEnabled = false;
                        new_message = true;
                        // The label reads 30 here, and the first tick of MessageDelayTimer_Tick
                        // shows 30 again before decrementing.
                        timeRemaining = 30;
                        send_bt_timer.Content = "wait for " + timeRemaining.ToString() + " sec";
                        messageDelayTimer.Start();
                        var key = Message_Composer.Text;
                        Message_Sending_Worker.RunWorkerAsync(key);
                        Message_Composer.Text = "";
                        return;
                    }
                }

                Send_Message();
            }

        }
        /// <summary>
        /// Is_Typing is therefore true only between a key's down and up events.
        /// </summary>
        private void Message_Composer_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            Is_Typing = false;
        }
        /// <summary>
        /// Turns an incoming Firebase chat message into a MessageDisplayerInfo, appends it, bumps
        /// the live arrival counter, starts LiveMessageSettingTimer and raises the unread count.
        /// Any exception, such as a null Object, is caught and nothing is shown.
        /// </summary>
        private void setMessageForNextToppers(FirebaseObject<MessageToSend> message)
        {
            try
            {

                // Drops the first character of the Firebase key. An empty key throws
                // ArgumentOutOfRangeException, which the catch below absorbs.
                var thekey = message.Key.Substring(1);
                long Current_Second = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                // date is compared with UtcNow in Unix milliseconds, so it is treated as
                // milliseconds despite the variable name.
                long UnixSeconds = message.Object.date;
                long timeDifferenceMillis = Current_Second - UnixSeconds;
                string Time_Ago_Value = FormatTimeAgo(timeDifferenceMillis);

                // Self_Message and pin both depend on the sender id matching ID. Messages from
                // others always get pin "0", and every message gets the current user's stored
                // profile image.
                MessageDisplayerInfo MessageInfo = new MessageDisplayerInfo()
                {

                    UserID = message.Object.id,
                    UserName = message.Object.name,
                    Message = message.Object.message,
                    Self_Message = message.Object.id == ID,
                    UserImage = Properties.Settings.Default.User_Profile,
                    date = "",
                    dateAgo = message.Object.date,
                    Name = thekey,
                    pin = message.Object.id == ID ? message.Object.pin : "0",
                    type = message.Object.type,




                };
                addOrUpdateList(MessageInfo);
                // The arrival increment and the timer start happen together under Live_LOCK, so
                // other code holding the same lock sees them as one step.
                lock (Live_LOCK)
                {
                    // Arrivals advances only while it is fewer than two ahead of Ticks, so a burst of
                    // messages never pushes it past two ahead. Example: Ticks 5 and Arrivals 6 gives
                    // Arrivals 7; Ticks 5 and Arrivals 7 leaves Arrivals at 7.
                    LiveTimerArrivals += LiveTimerArrivals - LiveTimerTicks < 2 ? 1 : 0;
                    LiveMessageSettingTimer.Start();
                }
                Increase_Chat_Unread_Count();
            }
            catch (Exception)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {

                }));

            }
        }
        /// <summary>
        /// Removes at most one oldest entry, and only when Count is above 100, before adding. The
        /// list therefore settles at 101: 101 becomes 100 after removal and 101 again after the
        /// add. There is no check for an existing entry, so a message delivered twice is added
        /// twice.
        /// </summary>
        private void addOrUpdateList(MessageDisplayerInfo MessageInfo)
        {
            // Limit list to last 100 items
            if (Message_List.Count > 100)
            {
                Message_List.RemoveAt(0); // Remove the oldest message
            }

            // Add the new message
            Message_List.Add(MessageInfo);
        }

        /// <summary>
        /// Picks the largest unit under its threshold and truncates: 59,999 ms gives "59 sec ago",
        /// 125,000 ms gives "2 min ago", and 90,000,000 ms gives "1 day ago". Units stay singular
        /// ("5 hour ago"), and a negative difference gives negative seconds such as "-3 sec ago".
        /// </summary>
        string FormatTimeAgo(long timeDifferenceMillis)
        {
            TimeSpan timeDifference = TimeSpan.FromMilliseconds(timeDifferenceMillis);

            if (timeDifference.TotalSeconds < 60)
                return $"{(int)timeDifference.TotalSeconds} sec ago";
            else if (timeDifference.TotalMinutes < 60)
                return $"{(int)timeDifference.TotalMinutes} min ago";
            else if (timeDifference.TotalHours < 24)
                return $"{(int)timeDifference.TotalHours} hour ago";
            else
                return $"{(int)timeDifference.TotalDays} day ago";
        }
        /// <summary>
        /// Button-path send. It repeats the Enter-key cooldown logic for app ids "540" and "493"
        /// but does not mark a key event handled. In every other case it sends only while
        /// timeRemaining is 0.
        /// </summary>
        private void Send_Message()
        {
            if (string.IsNullOrWhiteSpace(Message_Composer.Text.Trim()))
            {

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    MessageBox.Show("Please enter your query first", "", MessageBoxButton.OK);
                }));
                return;
            }
            if (App.clientdetails.appid == "540" || App.clientdetails.appid == "493")
            {
                if (!messageDelayTimer.IsEnabled)
                {

                    Send_Btn_timer.Visibility = Visibility.Visible;
                    Send_Btn.IsEnabled = false;

                    Message_Composer.IsEnabled = false;
                    new_message = true;
                    Chat_Holder_Scroll.Focus();
                    timeRemaining = 30;


                    send_bt_timer.Content = "wait for " + timeRemaining.ToString() + " sec";


                    messageDelayTimer.Start();
                    var key = Message_Composer.Text;
                    Message_Sending_Worker.RunWorkerAsync(key);
                    Message_Composer.Text = "";
                    return;
                }
            }
            if (timeRemaining == 0)
            {
                var key = Message_Composer.Text;
                Message_Sending_Worker.RunWorkerAsync(key);
                Message_Composer.Text = "";
            }
        }
        #endregion
        #region 
        /// <summary>
        /// Drives the cooldown. From 30, each tick shows the value and then decrements it, so 30
        /// ticks bring it to 0. The next tick re-enables the composer and button, stops the timer
        /// and hides the countdown. If new_message is still set when the count reaches 0, the
        /// countdown restarts at 29 and shows the bare number instead.
        /// </summary>
        private void MessageDelayTimer_Tick(object sender, EventArgs e)
        {
            if (timeRemaining == 0)
            {
                if (new_message)
                {
                    timeRemaining = 30;

                    timeRemaining--;

                    send_bt_timer.Content = timeRemaining.ToString();
                    return;
                }
                Send_Btn.IsEnabled = true;
                Message_Composer.IsEnabled = true;
                messageDelayTimer.Stop();

                Send_Btn_timer.Visibility = Visibility.Collapsed;
                Send_Btn.Visibility = Visibility.Visible;
            }
            else
            {
                // Single digits get a leading zero, so 9 reads "wait for 09 sec".
                if (timeRemaining < 10)
                {
                    send_bt_timer.Content = "wait for 0" + timeRemaining.ToString() + " sec";
                }
                else
                {
                    send_bt_timer.Content = "wait for " + timeRemaining.ToString() + " sec";
                }
                // Clearing new_message on the first counting tick lets the zero branch above
                // finish the cooldown, not restart it.
                new_message = false;

                timeRemaining--;
            }
        }
        #endregion
    }
}
