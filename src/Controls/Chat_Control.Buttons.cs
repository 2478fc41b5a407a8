/*
 * Handles the clicks and pointer events of the chat panel: pinning and unpinning messages,
 * switching between the chat, poll, doubt, resource, index and bookmark tabs, saving and deleting
 * bookmarks, loading and upvoting doubts over HTTP, and sending emoji reactions. Each tab handler
 * calls Reset_Top_Level_Buttons to hide every tab, then highlights and shows its own. Bookmark
 * saves and deletes run on BackgroundWorkers that call API_Manager off the UI thread and send
 * every control change back through the Dispatcher. Loading and upvoting doubts post JSON with the
 * shared httpClient to paths under livechatdata.pollSocketUrl, and App.Position_list, emptied on
 * each load, collects the doubts picked for an upvote. Emoji reactions can be sent only while no
 * countdown is running, and they are published over MQTT.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Newtonsoft.Json;
using System.Windows.Media.Animation;
using WelneNia.Models;
using Firebase.Database;
using Firebase.Database.Query;
using uPLibrary.Networking.M2Mqtt;
using System.Windows.Threading;
using Emoji.Wpf;
using static WelneNia.Models.websocket_Poll_Model;
using WelneNia.Chat_displayers_xmpp;
using SocketIOClient;
using System.Net.Http.Headers;
using System.Net.Http;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Chat_Control.xaml
    /// </summary>
    public partial class Chat_Control : UserControl
    {
        /// <summary>
        /// Handles a pin toggle raised by a Message_Displayer. A pin_value of "1" adds a copy to
        /// Pin_Holder and "0" removes the matching copy; for live video the value is then written
        /// to Firebase. A sender of any other type does nothing.
        /// </summary>
        private async void Message_PinClick(object sender, System.EventArgs e)
        {
            MessageDisplayerInfo to_send = new MessageDisplayerInfo();
            string pin_value = "";
            if (sender is Controls.Message_Displayer)
            {
                to_send = (sender as Controls.Message_Displayer).msgInfo;
                pin_value = (sender as Controls.Message_Displayer).pin_value;

                // The stored pin is the user ID joined to the value with an underscore, so ID "42"
                // and pin_value "1" give "42_1". ab1 keeps the bare value for Firebase.
                string ab = ID + "_" + pin_value;
                string ab1 = pin_value;

                to_send.pin = ab;

                // The message's Name serves as its key in Firebase further down.
                string _akey = to_send.Name;

                if (pin_value == "1")
                {
                    // The pinned view is a new displayer built from the same info, so the entry in
                    // the chat list stays where it is.
                    Controls.Message_Displayer load_pin = new Controls.Message_Displayer(to_send.UserName, to_send.date, to_send.Message, to_send.Self_Message, to_send.Name, to_send.pin, to_send.UserID, to_send);
                    Dispatcher.Invoke(new Action(() =>
                    {

                        // Own messages, whose UserID equals ID, sit on the right and others sit on
                        // the left. On the copy the pin icon shows and the menu button is hidden.
                        load_pin.HorizontalAlignment = to_send.UserID == ID ? System.Windows.HorizontalAlignment.Right : System.Windows.HorizontalAlignment.Left;
                        load_pin.Margin = new Thickness(0, 5, 10, 5);
                        load_pin.pin_picture.Visibility = System.Windows.Visibility.Visible;
                        load_pin.menu_button.Visibility = System.Windows.Visibility.Hidden;

                        // The copy's pin menu item is hidden when its header reads UnPin.
                        if (load_pin.pin_it.Header == "UnPin")
                        {
                            load_pin.pin_it.Visibility = System.Windows.Visibility.Hidden;
                        }


                        Pin_Holder.Children.Add(load_pin);
                    }));
                }
                else if (pin_value == "0")
                {
                    // Removal matches on Msgkey and not on the control, because Pin_Holder holds a
                    // separate copy of the message.
                    Controls.Message_Displayer unpin_msg = (sender as Controls.Message_Displayer);

                    Dispatcher.Invoke(new Action(() =>
                    {
                        // A Pin_Holder entry is either a Message_Displayer or a Grid whose first
                        // child is one, and both forms are compared by Msgkey.
                        foreach (var element in Pin_Holder.Children)
                        {
                            try
                            {
                                Grid ab11 = element as Grid;
                                if (element is Controls.Message_Displayer)
                                {
                                    Controls.Message_Displayer cb = element as Controls.Message_Displayer;
                                    if (unpin_msg.Msgkey == cb.Msgkey)
                                    {
                                        // The break right after Remove is needed because changing
                                        // Children while the foreach goes on would throw on the
                                        // enumerator's next step. Only the first match is removed.
                                        Pin_Holder.Children.Remove((UIElement)element);
                                        break;
                                    }
                                }
                                else
                                {
                                    // For an element that is neither form, ab11 or cb is null and
                                    // the access throws. The empty catch then moves on to the next
                                    // element.
                                    Controls.Message_Displayer cb = ab11.Children[0] as Controls.Message_Displayer;
                                    if (unpin_msg.Msgkey == cb.Msgkey)
                                    {
                                        Pin_Holder.Children.Remove((UIElement)element);
                                        break;
                                    }
                                }

                            }
                            catch
                            {

                            }
                        }
                    }));
                }

                // Only live video writes the pin to Firebase; otherwise the change stays in this
                // view. Keys there carry a "-" prefix, so Name "abc" becomes "-abc".
                if (Is_Live_Video)
                {
                    if (public_chat)
                    {

                        _akey = "-" + _akey;

                        // Public chat writes under the one-to-many node, and the pin child gets
                        // the bare "1" or "0".
                        await Client1.Child(Chat_MasterNode).Child(Chat_Node).Child(Chat_Node_1ToM).Child(_akey).Child("pin").PutAsync(ab1);


                    }
                    else
                    {
                        _akey = "-" + _akey;

                        // Private chat writes under the one-to-one node, inside a child named by
                        // the user's ID.
                        await Client1.Child(Chat_MasterNode).Child(Chat_Node).Child(Chat_Node_1To1).Child(ID).Child(_akey).Child("pin").PutAsync(ab1);
                    }

                }


            }
        }
        private void Poll_Result_Getting_Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            Dispatcher.Invoke(new Action(() => { }));
        }

        private void Poll_Answering_worker_DoWork(object sender, DoWorkEventArgs e)
        {
            Dispatcher.Invoke(new Action(() => { }));
        }

        private void Poll_Hiding_Timer_Tick(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Hover effect: a Border whose solid background equals the colour parsed from the hex
        /// string turns grey (102,102,102). Any other background stays as it is.
        /// </summary>
        private void Send_Btn_MouseEnter(object sender, MouseEventArgs e)
        {
            if (sender is Border)
            {
                Border target = sender as Border;
                if (((target.Background) as SolidColorBrush).Color == (Color)System.Windows.Media.ColorConverter.ConvertFromString("#ec690e"))
                {
                    target.Background = new SolidColorBrush(Color.FromRgb(102, 102, 102));
                }
            }
        }

        /// <summary>
        /// A Border that is still that grey when the pointer leaves gets the colour (68,102,102). A
        /// Border whose colour changed in the meantime is left alone.
        /// </summary>
        private void Send_Btn_MouseLeave(object sender, MouseEventArgs e)
        {
            if (sender is Border)
            {
                Border target = sender as Border;
                if (((target.Background) as SolidColorBrush).Color == Color.FromRgb(102, 102, 102))
                {
                    target.Background = new SolidColorBrush(Color.FromRgb(68, 102, 102));
                }
            }
        }


        /// <summary>
        /// Maps the clicked option Border to its answer number, "1" to "4", and stores it in poll
        /// for the answering worker. The poll view is then hidden.
        /// </summary>
        private void Poll_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is Border)
            {
                if (sender as Border == Poll_1)
                {
                    poll = "1";
                }
                if (sender as Border == Poll_2)
                {
                    poll = "2";
                }
                if (sender as Border == Poll_3)
                {
                    poll = "3";
                }
                if (sender as Border == Poll_4)
                {
                    poll = "4";
                }

                Poll_Main.Visibility = Visibility.Hidden;

                // A click while the worker is still busy starts no second run, but poll already
                // holds the new choice.
                if (!Poll_Answering_worker.IsBusy)
                {
                    Poll_Answering_worker.RunWorkerAsync();
                }


            }
        }

        /// <summary>
        /// Opens the poll tab. A click on the tab that is already open skips the reset and only
        /// clears the unread count and returns focus.
        /// </summary>
        private void Poll_Btn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (Poll_Holder_Scroll.Visibility != Visibility.Visible)
            {
                Reset_Top_Level_Buttons();
                // The three listed app IDs get a fixed grey highlight. Every other app uses its
                // primarycolor string, which must be a colour string that ConvertFromString
                // accepts.
                if (App.clientdetails.appid == "126" || App.clientdetails.appid == "212" || App.clientdetails.appid == "191")
                {
                    Poll_Btn.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#cccccc"));
                }
                else
                {
                    Poll_Btn.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(App.clientdetails.primarycolor));
                }
                Poll_Holder_Scroll.Visibility = Visibility.Visible;
            }


            Reset_Poll_Unread_Count();

            Focus_On_Parent_Main_Window();
        }
        /// <summary>
        /// Opens the resource tab with the same show-and-highlight steps and hides the poll-taking
        /// overlay if it is showing.
        /// </summary>
        private void Resource_Btn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (Resource_Holder_Scroll.Visibility != Visibility.Visible)
            {
                Reset_Top_Level_Buttons();
                if (App.clientdetails.appid == "126" || App.clientdetails.appid == "212" || App.clientdetails.appid == "191")
                {
                    Resource_Btn.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#cccccc"));
                }
                else
                {
                    Resource_Btn.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(App.clientdetails.primarycolor));
                }
                Resource_Holder_Scroll.Visibility = Visibility.Visible;
            }
            // The empty catch lets the tab switch finish even if the access to the overlay fails.
            try
            {
                if (Take_Poll_And_Result_Holder.Visibility == Visibility.Visible)
                {
                    Take_Poll_And_Result_Holder.Visibility = Visibility.Hidden;
                }
            }
            catch
            {

            }
            Focus_On_Parent_Main_Window();
        }

        /// <summary>
        /// Opens the chat tab. The compose row gets its 40-unit height only when the chat is not
        /// locked, but Compose_Area itself is made visible either way.
        /// </summary>
        private void Chat_Btn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (Chat_Holder_Scroll.Visibility != Visibility.Visible)
            {
                Reset_Top_Level_Buttons();
                if (App.clientdetails.appid == "126" || App.clientdetails.appid == "212" || App.clientdetails.appid == "191")
                {
                    Chat_Btn.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#cccccc"));
                }
                else
                {
                    Chat_Btn.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(App.clientdetails.primarycolor));
                }
                Chat_Holder_Scroll.Visibility = Visibility.Visible;
                if (!Is_Locked)
                {
                    Compose_Area_Grid_Row.Height = new GridLength(40);
                }
                Compose_Area.Visibility = Visibility.Visible;
            }
            try
            {
                if (Take_Poll_And_Result_Holder.Visibility == Visibility.Visible)
                {
                    Take_Poll_And_Result_Holder.Visibility = Visibility.Hidden;
                }
            }
            catch
            {

            }
            // The unread chat count is reset on every click, including a click on the tab that is
            // already open.
            Reset_Chat_Unread_Count();
            Focus_On_Parent_Main_Window();
        }

        /// <summary>
        /// The index tab follows the same show, highlight and hide-overlay steps as the resource
        /// tab.
        /// </summary>
        private void Index_Btn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (Index_Holder_Scroll.Visibility != Visibility.Visible)
            {
                Reset_Top_Level_Buttons();
                if (App.clientdetails.appid == "126" || App.clientdetails.appid == "212" || App.clientdetails.appid == "191")
                {
                    Index_Btn.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#cccccc"));
                }
                else
                {
                    Index_Btn.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(App.clientdetails.primarycolor));
                }
                Index_Holder_Scroll.Visibility = Visibility.Visible;
            }
            try
            {
                if (Take_Poll_And_Result_Holder.Visibility == Visibility.Visible)
                {
                    Take_Poll_And_Result_Holder.Visibility = Visibility.Hidden;
                }
            }
            catch
            {

            }
            Focus_On_Parent_Main_Window();
        }

        /// <summary>
        /// The bookmark tab reopens the compose row at 40 units and shows Add_Bookmark_Area.
        /// Reset_Top_Level_Buttons closed both of these.
        /// </summary>
        private void Bookmark_Btn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (Bookmark_Holder_Scroll.Visibility != Visibility.Visible)
            {
                Reset_Top_Level_Buttons();
                if (App.clientdetails.appid == "126" || App.clientdetails.appid == "212" || App.clientdetails.appid == "191")
                {
                    Bookmark_Btn.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#cccccc"));
                }
                else
                {
                    Bookmark_Btn.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(App.clientdetails.primarycolor));
                }
                Bookmark_Holder_Scroll.Visibility = Visibility.Visible;
                Compose_Area_Grid_Row.Height = new GridLength(40);
                Add_Bookmark_Area.Visibility = Visibility.Visible;
            }
            try
            {
                if (Take_Poll_And_Result_Holder.Visibility == Visibility.Visible)
                {
                    Take_Poll_And_Result_Holder.Visibility = Visibility.Hidden;
                }
            }
            catch
            {

            }
            Focus_On_Parent_Main_Window();
        }
        /// <summary>
        /// Takes the highlight off every tab and hides every tab's list, the rows of the compose
        /// area and the emoji panel, so the clicked tab's handler then shows only its own. The
        /// compose row is closed too; the chat, bookmark and doubt tabs open it again.
        /// </summary>
        private void Reset_Top_Level_Buttons()
        {
            Chat_Btn.Background = Brushes.Transparent;
            Poll_Btn.Background = Brushes.Transparent;
            Qns_Btn.Background = Brushes.Transparent;
            Resource_Btn.Background = Brushes.Transparent;
            Bookmark_Btn.Background = Brushes.Transparent;
            Index_Btn.Background = Brushes.Transparent;

            Chat_Holder_Scroll.Visibility = Visibility.Collapsed;
            Poll_Holder_Scroll.Visibility = Visibility.Collapsed;
            Qns_Holder_Scroll.Visibility = Visibility.Collapsed;
            Resource_Holder_Scroll.Visibility = Visibility.Collapsed;
            Bookmark_Holder_Scroll.Visibility = Visibility.Collapsed;
            Index_Holder_Scroll.Visibility = Visibility.Collapsed;
            ScrollDownBtn.Visibility = Visibility.Collapsed;
            Unpublish_msg.Visibility = Visibility.Collapsed;

            Compose_Area_Grid_Row.Height = new GridLength(0);
            Compose_Area.Visibility = Visibility.Collapsed;
            Add_Bookmark_Area.Visibility = Visibility.Collapsed;
            UpVotes_Submit_Area.Visibility = Visibility.Collapsed;
            EmojiPanel.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Raised first on each add click. Handlers run synchronously before the check below, so
        /// any values they put in Bookmark_Info or Video_Time are used.
        /// </summary>
        public event System.EventHandler Add_Bookmark_Click;
        private void Add_Bookmark_Btn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Add_Bookmark_Click?.Invoke(sender, e);
            // A save needs both bookmark text and a video time. If either one is empty, nothing is
            // sent.
            if (!string.IsNullOrEmpty(Bookmark_Info) && !string.IsNullOrEmpty(Video_Time))
            {
                // Each click gets its own worker, so several saves can be in flight at once. The
                // array order, ID then time then text, is the order in which the DoWork reads it.
                BackgroundWorker Send_Bookmarks_To_Server_BG_Worker = new BackgroundWorker();
                Send_Bookmarks_To_Server_BG_Worker.DoWork += Save_Bookmark_To_Server_DoWork;
                Send_Bookmarks_To_Server_BG_Worker.RunWorkerCompleted += Save_Bookmark_To_Server_RunWorkerCompleted;
                Send_Bookmarks_To_Server_BG_Worker.RunWorkerAsync(new string[] { Video_ID, Video_Time, Bookmark_Info });
            }

            // The text is cleared whether or not a save started.
            Bookmark_Info = "";
            Focus_On_Parent_Main_Window();
        }
        /// <summary>
        /// Completion only returns focus to the main window; the list is updated in DoWork.
        /// </summary>
        private void Save_Bookmark_To_Server_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Focus_On_Parent_Main_Window();
        }

        /// <summary>
        /// Runs on the worker thread, so the API call blocks there and not the UI. On success a
        /// Bookmark_Displayer is built on the UI thread from the returned Bookmark.
        /// </summary>
        private void Save_Bookmark_To_Server_DoWork(object sender, DoWorkEventArgs e)
        {
            if (e.Argument is string[] bookmark_data && bookmark_data.Length != 0)
            {
                var Video_ID = bookmark_data[0];
                var Video_Time = bookmark_data[1];
                var Bookmark_Text = bookmark_data[2];
                API_Response res = API_Manager.Save_Bookmark_To_Server(Video_ID, Video_Time, Bookmark_Text);
                if (res.status)
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        Bookmark tag = res.data as Bookmark;
                        Controls.Bookmark_Displayer display_bookmark = new Controls.Bookmark_Displayer(tag.time, tag.info);
                        // The Bookmark goes in Tag so that the delete path can later read its id
                        // from the control.
                        display_bookmark.Tag = tag;
                        display_bookmark.Margin = new Thickness(5, 10, 5, 0);
                        // The click and delete events are wired here, so each displayer added this
                        // way can be opened and deleted.
                        display_bookmark.MouseDown += Bookmark_Displayer_MouseDown;
                        display_bookmark.Delete_Bookmark += Bookmark_Displayer_Delete_Bookmark;
                        Bookmark_Holder.Children.Add(display_bookmark);
                    }));
                }
                else
                {

                    // A refusal shows the server's message through the application's dispatcher.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        MessageBox.Show(res.message, "Information", MessageBoxButton.OK);
                    }));

                }
            }


        }

        /// <summary>
        /// Runs on the worker thread with the Bookmark_Displayer as argument. Its Tag, the saved
        /// Bookmark, is read on the UI thread; once the server has deleted it, it leaves the list and
        /// the panel. A refusal shows the server's message.
        /// </summary>
        private void Delete_bookmark_BG_Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            Controls.Bookmark_Displayer display_bookmark = e.Argument as Controls.Bookmark_Displayer;
            Bookmark bookmark = null;
            Dispatcher.Invoke(new Action(() => { bookmark = display_bookmark?.Tag as Bookmark; }));
            if (bookmark == null)
            {
                return;
            }

            API_Response res = API_Manager.Delete_Bookmark_From_Server(bookmark.id);
            if (res.status)
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    Bookmark_List.Remove(bookmark);
                    Bookmark_Holder.Children.Remove(display_bookmark);
                }));
            }
            else
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    MessageBox.Show(res.message, "Information", MessageBoxButton.OK);
                }));
            }
        }

        /// <summary>
        /// Marking the right click as handled stops it from routing further up the element tree.
        /// </summary>
        private void Send_Btn_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Opens the doubt tab and loads its doubts from the server. Poll_Btn is disabled while the
        /// load runs and is enabled again one second after it ends on the normal paths.
        /// </summary>
        private async void Qns_Btn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Poll_Btn.IsEnabled = false;
            Reset_Top_Level_Buttons();
            Reset_Upvotes_Unread_Count();

            UpvotesData getUpvotesData = new UpvotesData();
            Qns_Holder_Scroll.Visibility = Visibility.Visible;
            // The request carries the video and user IDs. Position_list holds the picked doubts
            // and is emptied because the list is about to be rebuilt.
            getUpvotesData.video_id = Video_Id.ToString();
            getUpvotesData.user_id = App.User_ID;

            // Unlike the other tabs, this highlight always uses primarycolor, with no check of the
            // app ID.
            Qns_Btn.Background = new SolidColorBrush((Color)(ColorConverter.ConvertFromString(App.clientdetails.primarycolor)));
            App.Position_list.Clear();
            // Making a request to the server API.
            string responses = await SendQuestionUpdateAsync(getUpvotesData);

            // A null reply means no URL was set, so parsing is skipped. An "Error: ..." text is
            // not JSON, so Deserialize throws and the catch shows that text.
            if (responses != null)
            {
                try
                {
                    websocket_Qns_Upvotes_Data vm = JsonConvert.DeserializeObject<websocket_Qns_Upvotes_Data>(responses);
                    if (vm.data != null)
                    {
                        var res = vm.data;

                        // Only more than one entry is treated as a list. With one entry or none,
                        // the user is told the doubts are not generated yet, and the method ends
                        // after re-enabling Poll_Btn.
                        if (res.Count > 1)
                        {
                            // An entry counts as upvoted when its is_upVoted contains "1". A
                            // single such entry hides the submit controls and sets
                            // Attempted_Upvotes_Count.
                            bool containsUpvoted = res.Any(dict => dict.is_upVoted.Contains("1"));

                            // Show the appropriate UI elements based on the containsUpvoted value
                            if (containsUpvoted)
                            {
                                UpVotes_Submit_Area.Visibility = Visibility.Hidden;
                                UpVotes_Submit_Area_Btn.Visibility = Visibility.Hidden;
                                App.Attempted_Upvotes_Count = true;
                            }
                            else
                            {
                                App.Attempted_Upvotes_Count = false;
                            }



                            // The state picks the view. unPublishDoubt shows a notice on white and
                            // closes the compose row; publishDoubt shows the submit row only if
                            // nothing is upvoted yet; publishCompletedDoubt hides it. Any other
                            // state leaves the view as it is from here on.
                            if (vm.state == "unPublishDoubt")
                            {
                                Compose_Area_Grid_Row.Height = new GridLength(0);
                                App.Unpvotes_Attempted = false;
                                Unpublish_msg.Visibility = Visibility.Visible;
                                UnPublishmessage.Text = "Stay Alert! The Q and A session for today's  class is about to begin.";
                                Qns_Holder_Scroll.Background = new SolidColorBrush((Color.FromRgb(255, 255, 255)));
                            }
                            else if (vm.state == "publishDoubt" || vm.state == "publishCompletedDoubt")
                            {
                                if (vm.state == "publishDoubt")
                                {
                                    if (!containsUpvoted)
                                    {
                                        Compose_Area_Grid_Row.Height = new GridLength(40);
                                        App.Unpvotes_Attempted = false;
                                        UpVotes_Submit_Area.Visibility = Visibility.Visible;
                                        UpVotes_Submit_Area_Btn.Visibility = Visibility.Visible;
                                    }
                                    else
                                    {
                                        Compose_Area_Grid_Row.Height = new GridLength(0);
                                        App.Unpvotes_Attempted = true;
                                        UpVotes_Submit_Area.Visibility = Visibility.Hidden;
                                        UpVotes_Submit_Area_Btn.Visibility = Visibility.Hidden;
                                    }
                                }

                                if (vm.state == "publishCompletedDoubt")
                                {
                                    Compose_Area_Grid_Row.Height = new GridLength(0);
                                    App.Unpvotes_Attempted = true;
                                    UpVotes_Submit_Area.Visibility = Visibility.Hidden;
                                    UpVotes_Submit_Area_Btn.Visibility = Visibility.Hidden;
                                }
                                Unpublish_msg.Visibility = Visibility.Hidden;
                                Qns_Holder_Scroll.Background = new SolidColorBrush((Color.FromRgb(0, 0, 0)));
                                // The list is cleared before it is rebuilt so that a reload shows
                                // no duplicates.
                                Qns_Holder.Children.Clear();
                                // After the await this code is back on the UI thread, so Invoke
                                // runs the loop at once.
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    foreach (Datum1 temp in res)
                                    {

                                        Chat_displayers_xmpp.Question_AnsUser_Control question_AnsUser_Control = new Chat_displayers_xmpp.Question_AnsUser_Control(temp.image, temp.upvotes, temp, vm.state);
                                        question_AnsUser_Control.Margin = new Thickness(5);

                                        // The like mark shows for "1" and the unlike mark for "0".
                                        // An entry with any other value is built but never added
                                        // to the list.
                                        if (temp.is_upVoted == "1")
                                        {

                                            question_AnsUser_Control.like.Visibility = Visibility.Visible;
                                            question_AnsUser_Control.unlike.Visibility = Visibility.Hidden;
                                            Qns_Holder.Children.Add(question_AnsUser_Control);

                                        }
                                        else if (temp.is_upVoted == "0")
                                        {

                                            question_AnsUser_Control.unlike.Visibility = Visibility.Visible;
                                            question_AnsUser_Control.like.Visibility = Visibility.Hidden;

                                            Qns_Holder.Children.Add(question_AnsUser_Control);
                                        }

                                    }

                                });

                            }
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                MessageBox.Show("Q&A Doubt Not Generated yet.", "", MessageBoxButton.OK);
                            });
                            await Task.Delay(1000);
                            Poll_Btn.IsEnabled = true;
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Shows the raw reply when parsing or building the view throws.
                    MessageBox.Show(responses,"",MessageBoxButton.OK);
                    return;
                }
            }
            await Task.Delay(1000);
            Poll_Btn.IsEnabled = true;
        }

        /// <summary>
        /// Posts the request as JSON to the getDoubts path of pollSocketUrl and returns the body
        /// text. A non-success status makes EnsureSuccessStatusCode throw HttpRequestException,
        /// which becomes an "Error: ..." string; other exceptions pass to the caller. A null URL
        /// shows a message and returns null.
        /// </summary>
        public async Task<string> SendQuestionUpdateAsync(UpvotesData getUpvotesData)
        {

            if (livechatdata.pollSocketUrl != null)
            {
                string url = livechatdata.pollSocketUrl + "/manageDoubt/getDoubts";
                var content = new StringContent(JsonConvert.SerializeObject(getUpvotesData), Encoding.UTF8, "application/json");

                try
                {
                    HttpResponseMessage response = await httpClient.PostAsync(url, content);
                    response.EnsureSuccessStatusCode();

                    return await response.Content.ReadAsStringAsync();
                }
                catch (HttpRequestException ex)
                {
                    return "Error: " + ex.Message + " while receive upvotes";
                }
            }
            else
            {
                MessageBox.Show("Url Not found", "", MessageBoxButton.OK);
                return null;
            }
        }

        /// <summary>
        /// Sends the picked doubts as one comma-joined key, so positions 3 and 7 give "3,7". An
        /// empty list stops here with a prompt.
        /// </summary>
        private async void Add_Upvotes_Btn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            string upvoteIds = string.Join(",", App.Position_list.Select(p => p.Position));

            if (string.IsNullOrEmpty(upvoteIds))
            {
                MessageBox.Show("Please select at least one doubt.", "", MessageBoxButton.OK);
                return;
            }
            else
            {
                // Nothing is sent unless the user answers Yes.
                DialogResult result = MessageBox.Show("Are you sure want to continue?", "Confirmation", MessageBoxButton.YesNo);

                if (result == DialogResult.Yes)
                {
                    UpvotesData sendUpvotesData = new UpvotesData();

                    sendUpvotesData.video_id = Video_Id.ToString();
                    sendUpvotesData.user_id = App.User_ID;
                    sendUpvotesData.upvoted_key = upvoteIds;

                    // Making a request to the server API.
                    string response = await SendUpvotesUpdateAsync(sendUpvotesData);

                    UpvotesPositiveResponseFromServer upvotesPositiveresponseFromServer;
                    try
                    {
                        upvotesPositiveresponseFromServer = JsonConvert.DeserializeObject<UpvotesPositiveResponseFromServer>(response);
                    }
                    catch (JsonException)
                    {
                        // An error text from the request isn't JSON, so the raw text is shown.
                        MessageBox.Show(response, "", MessageBoxButton.OK);
                        return;
                    }


                    // A reply that carries a message counts as accepted: the message shows, the
                    // submit row closes and the attempt is recorded. A reply without a message
                    // changes nothing.
                    if (upvotesPositiveresponseFromServer.message != null)
                    {
                        MessageBox.Show(upvotesPositiveresponseFromServer.message, "", MessageBoxButton.OK);
                        UpVotes_Submit_Area.Visibility = Visibility.Hidden;
                        UpVotes_Submit_Area_Btn.Visibility = Visibility.Hidden;
                        Compose_Area_Grid_Row.Height = new GridLength(0);
                        App.Unpvotes_Attempted = true;
                    }
                }

            }


        }

        /// <summary>
        /// Sends the same kind of POST as SendQuestionUpdateAsync, but to the upVotes path and with
        /// no check for a missing URL.
        /// </summary>
        public async Task<string> SendUpvotesUpdateAsync(UpvotesData sendUpvotesData)
        {

            string url = livechatdata.pollSocketUrl + "/manageDoubt/upVotes";
            var content = new StringContent(JsonConvert.SerializeObject(sendUpvotesData), Encoding.UTF8, "application/json");

            try
            {
                HttpResponseMessage response = await httpClient.PostAsync(url, content);
                response.EnsureSuccessStatusCode();

                return await response.Content.ReadAsStringAsync();
            }
            catch (HttpRequestException ex)
            {
                return "Error: " + ex.Message + "while send upvotes";
            }
        }


        //Emoji Animation Start Here.//


        private void reactionbutton_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the emoji panel next to the reaction button. The button's top-left corner is
            // mapped into this control's coordinates, the panel is placed its own current height
            // above that point, and Reaction is placed at the point with a new TranslateTransform
            // that clears any earlier offset.
            Border border = sender as Border;
            if (border != null)
            {
                Point position = border.TransformToAncestor(this).Transform(new Point(0, 0));
                Canvas.SetLeft(EmojiPanel, position.X);
                Canvas.SetTop(EmojiPanel, position.Y - EmojiPanel.ActualHeight);
                Canvas.SetLeft(Reaction, position.X);
                Canvas.SetTop(Reaction, position.Y);
                Reaction.RenderTransform = new TranslateTransform();
                if (EmojiPanel.Visibility == Visibility.Collapsed)
                {
                    EmojiPanel.Visibility = Visibility.Visible;
                }
                else
                {
                    EmojiPanel.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Locks reactions for one countdown: the default emoji hides, the button is disabled, and
        /// the countdown text starts at 30 while _timer runs from TimerDuration.
        /// </summary>
        private void StartTimer()
        {
            _remainingTime = TimerDuration;
            _isTimerRunning = true;
            defaultemoji.Visibility = Visibility.Collapsed;
            reactionbutton.IsEnabled = false;
            countdownTextBlock.Visibility = Visibility.Visible;
            countdownTextBlock.Text = 30.ToString();
            _timer.Start();
        }

        /// <summary>
        /// Handles an emoji pick. While the countdown runs, clicks do nothing; otherwise the timer
        /// starts even before the sender is checked.
        /// </summary>
        private async void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (!_isTimerRunning)
            {
                StartTimer();
                Border border = sender as Border;
                if (border != null)
                {
                    EmojiPanel.Visibility = Visibility.Collapsed;
                    Emoji.Wpf.TextBlock emojidata = border.Child as Emoji.Wpf.TextBlock;
                    // The reaction is published only when is_firebase is "0". It goes over MQTT to
                    // topic_chatNode as JSON carrying the type emojiReaction and the emoji text.
                    if (emojidata != null && livechatdata.is_firebase == "0")
                    {
                        ReactionMessage reactionMessage = new ReactionMessage();

                        reactionMessage.type = "emojiReaction";
                        reactionMessage.message = emojidata.Text;

                        string message = JsonConvert.SerializeObject(reactionMessage);

                        mqttClient.Publish(topic_chatNode, Encoding.UTF8.GetBytes(message));
                    }

                }
            }
        }

        /// <summary>
        /// Runs its work through the application dispatcher, so it can be called from any thread.
        /// </summary>
        private void StartReactionAnimation(Border reactionBorder, Point startPosition)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // The canvas holds at most 50 reactions. The oldest one, at index 0, is dropped
                // before another starts.
                if (ReactionCanvas.Children.Count >= 50)
                {
                    ReactionCanvas.Children.RemoveAt(0);
                }

                DoubleAnimation moveAnimation = new DoubleAnimation
                {
                    From = startPosition.X + 260,
                    To = startPosition.Y - 400,
                    Duration = TimeSpan.FromSeconds(1.5)
                };

                // The move of Canvas.Top and the fade of opacity from 1 to 0 run together over 1.5
                // seconds.
                DoubleAnimation fadeAnimation = new DoubleAnimation
                {
                    From = 1,
                    To = 0,
                    Duration = TimeSpan.FromSeconds(1.5)
                };

                reactionBorder.BeginAnimation(Canvas.TopProperty, moveAnimation);
                reactionBorder.BeginAnimation(Border.OpacityProperty, fadeAnimation);

                // When the fade finishes, the border is removed from the canvas.
                fadeAnimation.Completed += (s, e) =>
                {
                    ReactionCanvas.Children.Remove(reactionBorder);
                };
            }));
        }

        /// <summary>
        /// Asks for confirmation, then deletes on a new worker with the displayer as its argument.
        /// Focus returns to the main window either way.
        /// </summary>
        private void Bookmark_Displayer_Delete_Bookmark(object sender, EventArgs e)
        {
            if (sender is Controls.Bookmark_Displayer target)
            {
                var result = MessageBox.Show("Do you really want to delete this bookmark?", "Confirmation", MessageBoxButton.YesNo);
                if (result == DialogResult.Yes)
                {
                    BackgroundWorker Delete_bookmark_BG_Worker = new BackgroundWorker();
                    Delete_bookmark_BG_Worker.DoWork += Delete_bookmark_BG_Worker_DoWork;
                    Delete_bookmark_BG_Worker.RunWorkerAsync(sender);
                }
            }
            Focus_On_Parent_Main_Window();

        }

    }
}
