/*
 * Loads a class's polls, resources, index entries, bookmarks and chat settings from the server and
 * turns them into clickable sidebar lists, then later fills the poll and chat panels. A bookmark
 * or index click converts its "h:m:s" time into Seek_Milliseconds before raising Seek_To_Time, and
 * a resource click stores Current_Selected_PDF before raising Resource_Clicked, so listeners read
 * those fields rather than the event arguments. Two timers defer the heavier work: each counts
 * ticks up to a threshold, then stops itself and builds either the poll list or the last 50 chat
 * messages. Chat messages are rendered once per Name, tracked in Already_Added_Messages, and
 * pinned ones get a second copy in Pin_Holder. The link and PDF handlers put the chosen URL and
 * name into static App fields before raising their events.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using WelneNia.Models;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Chat_Control.xaml
    /// </summary>
    public partial class Chat_Control : UserControl
    {
        #region CONTROL EVENTS

        #region SEND MESSAGE
        /// <summary>
        /// Clicking the send button hands off to Send_Message, so mouse and any other send path
        /// share one routine.
        /// </summary>
        private void Send_Btn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Send_Message();

        }
        #endregion

        #endregion

        #region CALLING POLL EXPERIENCE FROM SERVER

        /// <summary>
        /// Validates first: if any of the six strings is null, empty or only whitespace, the method
        /// returns without touching the database.
        /// </summary>
        public void SavePollListIfNotExists(string userId, string videoId, string pollId, string data, string type, string statusCode)
        {
            if (string.IsNullOrWhiteSpace(userId) || string.IsNullOrWhiteSpace(videoId) || string.IsNullOrWhiteSpace(pollId) || string.IsNullOrWhiteSpace(data) || string.IsNullOrWhiteSpace(type) || string.IsNullOrWhiteSpace(statusCode))
                return;

            // A row is written only when statusCode is exactly "10011" and the local database
            // exists. statusCode is not stored in the row; it only gates the insert. With any
            // other code, or with no database, the call has no effect.
            if (statusCode == "10011" && App.localDatabase != null)
            {
                // The row takes the user, video and poll ids, the raw data string and the type
                // straight from the arguments. InsertPollData is called without a prior lookup
                // here, so any check for an existing row has to happen inside that method.
                PollDataLocal polls = new PollDataLocal
                {
                    UserId = userId,
                    VideoId = videoId,
                    PollId = pollId,
                    Data = data,
                    Type = type,
                };
                App.localDatabase.InsertPollData(polls);
            }
        }

        /// <summary>
        /// Reads the class's polls, resources, index, bookmarks and chat settings from the server
        /// (API_Manager.Get_Poll, on the calling thread) into this control. A list the reply lacks
        /// becomes empty. The server's poll order is reversed, as in Chat_Contorl_xmpp, to match
        /// polls that arrive later being inserted at the top. With Show_In_UI the resource, index and
        /// bookmark lists are built and the poll timer is started, which builds the poll list. A
        /// failed reply leaves everything as it was.
        /// </summary>
        private void Get_Poll_Data_From_Server(bool Show_In_UI)
        {
            try
            {
                // Get_Poll is called synchronously with the current Video_Id. If this runs on the
                // UI thread, the interface waits for the reply.
                API_Response res = API_Manager.Get_Poll(Video_Id);
                // Both checks must pass: a false status, or a payload of any other type than
                // Get_Video_Data, skips every assignment below.
                if (res.status && res.data is Get_Video_Data data)
                {
                    // livechatdata never ends up null. A reply without live_chat gives a fresh,
                    // empty Live_Chat.
                    livechatdata = data.live_chat ?? new Live_Chat();
                    // Poll_List is swapped and reversed under Poll_LOCK.
                    // Add_Poll_List_To_Controller_Async enumerates the list under the same lock,
                    // so it never sees a half-replaced or half-reversed list.
                    lock (Poll_LOCK)
                    {
                        Poll_List = data.poll ?? new List<Poll_Data>();
                        // Reverse works in place on the list that came from the reply. For server
                        // order A, B, C the stored order is C, B, A.
                        Poll_List.Reverse();
                    }
                    // The resource, index and bookmark lists are replaced without a lock. The
                    // Display_* methods below read these fields directly.
                    PDF_List = data.pdf ?? new List<Poll_Pdf>();
                    Index_List = data.index ?? new List<Poll_Index>();
                    Bookmark_List = data.bookmark ?? new List<Bookmark>();
                    // Only the exact string "1" makes the chat public.
                    public_chat = data.video?.extra_params?.public_chat == "1";
                    // A missing video or p_chat_user becomes an empty string, so later code can
                    // compare the value without a null check.
                    p_chat_user = data.video?.p_chat_user ?? "";

                    // When Show_In_UI is false, only the fields are refreshed and no panel is
                    // rebuilt, so the lists on screen keep showing the previous data until a later
                    // call passes true.
                    if (Show_In_UI)
                    {
                        Display_Resources_In_UI();
                        Display_Index_Bookmark_In_UI();
                        Display_Bookmark_In_UI();
                        // The timer is started only if it is not already running. A second fetch
                        // during the countdown therefore does not restart the count that
                        // PollSettingTimer_Tick keeps in PollTimerTom.
                        if (!PollSettingTimer.IsEnabled)
                        {
                            PollSettingTimer.Start();
                        }
                    }
                }
            }
            catch
            {

            }
        }

        #endregion

        #region DISPLAYING BOOKMARK IN UI

        /// <summary>
        /// Rebuilds the bookmark panel from Bookmark_List. Clearing first means repeated calls
        /// replace the entries instead of adding duplicates. An empty list leaves the panel empty.
        /// </summary>
        private void Display_Bookmark_In_UI()
        {
            Bookmark_Holder.Children.Clear();

            foreach (Bookmark Bookmark in Bookmark_List)
            {
                Bookmark_Displayer Bookmark_Displayer = new Bookmark_Displayer(Bookmark.time, Bookmark.info);
                // The Bookmark itself is kept in Tag. Bookmark_Displayer_MouseDown reads it back
                // from there to find the time to seek to.
                Bookmark_Displayer.Tag = Bookmark;
                Bookmark_Displayer.Margin = new Thickness(5, 10, 5, 0);
                Bookmark_Displayer.MouseDown += Bookmark_Displayer_MouseDown;
                // Delete_Bookmark is wired for every entry, so a deletion request from any row
                // reaches Bookmark_Displayer_Delete_Bookmark.
                Bookmark_Displayer.Delete_Bookmark += Bookmark_Displayer_Delete_Bookmark;
                Bookmark_Holder.Children.Add(Bookmark_Displayer);
            }
        }
        #endregion

        #region Time Format converter MILLISECONDS Time format
        /// <summary>
        /// Converts "hours:minutes:seconds" into milliseconds. Example: "01:02:03" gives (1*3600 +
        /// 2*60 + 3) * 1000 = 3,723,000. At least three colon-separated parts are required. A part
        /// after the third is ignored, fewer parts throw IndexOutOfRangeException, and a
        /// non-numeric part throws FormatException. Minutes and seconds are not range-checked, so
        /// "0:90:0" gives 5,400,000.
        /// </summary>
        private long Parse_Seek_Time_To_Milliseconds(string Time)
        {

            string[] Splits = Time.Split(':');
            long Hours = long.Parse(Splits[0]);
            long Times = long.Parse(Splits[1]);
            long Seconds = long.Parse(Splits[2]);
            return (((Hours * 3600) + (Times * 60) + Seconds) * 1000);

        }
        #endregion
        #region SEEK TO TIME EVENT
        /// <summary>
        /// Raised after a bookmark or index click. The target position is not in the event
        /// arguments; handlers read it from Seek_Milliseconds, which is set just before the event
        /// fires.
        /// </summary>
        public event EventHandler Seek_To_Time;
        #endregion


        #region BOOKMARK DISPLAYER EVENT
        /// <summary>
        /// Seek_To_Time is raised even when the sender is not a Bookmark_Displayer or its Tag is
        /// not a Bookmark. In that case Seek_Milliseconds keeps its previous value, and listeners
        /// seek to the last known position.
        /// </summary>
        private void Bookmark_Displayer_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Bookmark_Displayer Bookmark_Displayer = sender as Bookmark_Displayer;
            if (Bookmark_Displayer != null)
            {
                Bookmark Bookmark = Bookmark_Displayer.Tag as Bookmark;
                if (Bookmark != null)
                {
                    // A bookmark time that is not in "h:m:s" form throws here, before the event is
                    // raised.
                    Seek_Milliseconds = Parse_Seek_Time_To_Milliseconds(Bookmark.time);
                }
            }

            // The original sender and mouse arguments are passed on unchanged, so listeners get
            // the clicked displayer as the sender.
            Seek_To_Time?.Invoke(sender, e);
        }
        #endregion


        #region DISPLAYING INDEX BOOKMARK IN UI

        /// <summary>
        /// Builds the index panel the same way as the bookmark panel: clear, then one
        /// Index_Displayer per entry with the Poll_Index kept in Tag. Unlike bookmarks, index
        /// entries get no delete handler.
        /// </summary>
        private void Display_Index_Bookmark_In_UI()
        {
            Index_Holder.Children.Clear();

            foreach (Poll_Index Index in Index_List)
            {
                Index_Displayer Index_Displayer = new Index_Displayer(Index.time, Index.info);
                Index_Displayer.Tag = Index;
                Index_Displayer.Margin = new Thickness(5, 10, 5, 0);
                Index_Displayer.MouseDown += Index_Displayer_MouseDown;
                Index_Holder.Children.Add(Index_Displayer);
            }
        }
        #endregion


        #region Index_Displayer EVENT
        /// <summary>
        /// Works like the bookmark click: the Poll_Index time is converted into Seek_Milliseconds,
        /// then Seek_To_Time is raised whether or not the conversion ran.
        /// </summary>
        private void Index_Displayer_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Index_Displayer Index_Displayer = sender as Index_Displayer;
            if (Index_Displayer != null)
            {
                Poll_Index Index = Index_Displayer.Tag as Poll_Index;
                if (Index != null)
                {
                    Seek_Milliseconds = Parse_Seek_Time_To_Milliseconds(Index.time);
                }
            }

            Seek_To_Time?.Invoke(sender, e);
        }
        #endregion

        #region DISPLAYING RESOURCES IN UI

        /// <summary>
        /// Rebuilds the resource panel from PDF_List, one Resource_Displayer per entry, with the
        /// Poll_Pdf kept in Tag for the click handler.
        /// </summary>
        private void Display_Resources_In_UI()
        {
            Resource_Holder.Children.Clear();

            foreach (Poll_Pdf Resource in PDF_List)
            {
                // Builds the PNG path from the resource id and title under the user's local
                // application data, in a CacheData folder. For id 7 and title "Notes" the name is
                // "7_Notes.png". The title is inserted as it is, so characters that are not valid
                // in a file name stay in the path.
                string ThumbfilePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\CacheData\\" + Resource.id + "_" + Resource.pdf_title + ".png";

                Resource_Displayer Resource_Displayer = new Resource_Displayer(Resource.pdf_title, Resource.pdf_thumbnail, ThumbfilePath);
                Resource_Displayer.Tag = Resource;
                Resource_Displayer.Margin = new Thickness(5, 10, 5, 0);
                Resource_Displayer.MouseDown += Resource_Displayer_MouseDown;
                Resource_Holder.Children.Add(Resource_Displayer);
            }
        }

        #endregion

        #region RESOURCE CLICKED EVENT
        /// <summary>
        /// Raised after a resource click. The chosen document is read from Current_Selected_PDF,
        /// not from the event arguments, which are null.
        /// </summary>
        public event EventHandler Resource_Clicked;
        #endregion

        #region RESOURCE DISPLAYER EVENT
        /// <summary>
        /// Current_Selected_PDF is updated only when the sender is a Resource_Displayer, and it
        /// becomes null if that displayer's Tag is not a Poll_Pdf. The event is raised in every
        /// case, with this control as the sender.
        /// </summary>
        private void Resource_Displayer_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Resource_Displayer Resource_Displayer = sender as Resource_Displayer;
            if (Resource_Displayer != null)
            {
                Current_Selected_PDF = Resource_Displayer.Tag as Poll_Pdf;
            }

            Resource_Clicked?.Invoke(this, null);
        }
        #endregion

        #region POLL SETTING TIMER EVENT

        /// <summary>
        /// Counts ticks until PollTimerTom catches up with PollTimerJerry. Example: if
        /// PollTimerJerry is 3 and PollTimerTom starts at 0, three ticks only increment the
        /// counter, and the fourth tick builds the list. PollTimerTom is not reset here, so a
        /// restarted timer builds on its first tick unless other code lowers the counter or raises
        /// the threshold.
        /// </summary>
        private void PollSettingTimer_Tick(object sender, EventArgs e)
        {

            if (PollTimerJerry > PollTimerTom)
            {
                PollTimerTom++;
            }
            else
            {
                // The timer is stopped before the list is built, so the build runs once per
                // countdown. Dispatcher.Invoke runs the delegate at once when called on the UI
                // thread, and otherwise waits for the UI thread.
                this.Dispatcher.Invoke(new Action(delegate
                {
                    PollSettingTimer.Stop();

                    // The returned Task is not awaited. The method contains no await, so its whole
                    // body has run by the time the call returns.
                    Add_Poll_List_To_Controller_Async();
                }));

            }

        }

        /// <summary>
        /// Rebuilds the poll panel from Poll_List under Poll_LOCK, so it cannot interleave with the
        /// swap and reverse in Get_Poll_Data_From_Server. The panel is cleared first, so each call
        /// shows the current list exactly once.
        /// </summary>
        private async Task Add_Poll_List_To_Controller_Async()

        {
            this.Dispatcher.Invoke(new Action(delegate
            {
                lock (Poll_LOCK)
                {

                    // Count numbers only the polls that are shown. For statuses "1", "2", "1" the
                    // first and third polls get 1 and 2, and the second is skipped.
                    int Count = 0;

                    Poll_Holder.Children.Clear();

                    foreach (Poll_Data Poll in Poll_List)
                    {
                        // A poll whose status is exactly "2" is left out. Every other value,
                        // including null, is displayed.
                        if (Poll.status != "2")
                        {
                            // The pre-increment passes 1 for the first shown poll, not 0.
                            Add_Poll(++Count, Poll);
                        }
                    }
                }
            }));
        }
        #endregion
        #region LIVE MESSAGE SETTING TIMER EVENT

        private void LiveMessageSettingTimer_Tick(object sender, EventArgs e)
        {
            // Each tick only advances LiveTimerTicks until it reaches LiveTimerArrivals. The messages
            // are built on the first tick where LiveTimerArrivals is no longer greater, and then the
            // timer stops itself.
            if (LiveTimerArrivals > LiveTimerTicks)
            {
                LiveTimerTicks++;
            }
            else
            {
                try
                {
                    // The timer is stopped before any work is done, so an exception below does not
                    // make the next tick retry the build.
                    LiveMessageSettingTimer.Stop();

                    // A null or empty Message_List ends the tick with nothing rendered, and the
                    // timer stays stopped.
                    if (Message_List != null)

                        if (Message_List.Count > 0)
                        {
                            // Replaces Message_List with a new list sorted oldest-first by the
                            // parsed date. The outer catch reports any exception from
                            // Parse_Date_Time as a sorting error.
                            Message_List = Message_List.OrderBy(Sorting_Message => Parse_Date_Time(Sorting_Message.date)).ToList();


                            // Range is the number of messages to render, capped at 50: 120
                            // messages give 50, and 30 give 30.
                            int Range = (Message_List.Count > 50) ? 50 : (Message_List.Count);

                            for (int i = 0; i < Range; i++)
                            {
                                // Takes the newest Range messages, oldest first. With 120 messages
                                // and Range 50, i from 0 to 49 reads indexes 70 to 119. With 30
                                // messages it reads 0 to 29, so every message is shown.
                                MessageDisplayerInfo message = Message_List[(Message_List.Count - Range) + i];

                                // message.type picks the displayer: "pdf", "image", "audio" and
                                // "url" each have their own control, and any other value,
                                // including null, falls to the plain text Message_Displayer.
                                switch (message.type)
                                {
                                    case "pdf":
                                        // Each message is built inside Dispatcher.Invoke, because
                                        // the controls are created and added to UI panels that
                                        // belong to the UI thread.
                                        this.Dispatcher.Invoke(new Action(() =>
                                        {
                                            // Name is the identity used to skip duplicates. A
                                            // message whose Name is already in
                                            // Already_Added_Messages is not shown again, even if
                                            // its pin state has changed since it was first added.
                                            if (!Already_Added_Messages.Any(x => x == message.Name))
                                            {
                                                DocumentDisplayer displayer = new DocumentDisplayer(message.UserName,
                                                message.date, message.Message, message.Self_Message, message.Name, message.pin, message.UserID, message)
                                                {
                                                    HorizontalAlignment = message.Self_Message ? System.Windows.HorizontalAlignment.Right : System.Windows.HorizontalAlignment.Left,
                                                    Margin = new Thickness(10, 0, 10, 0)
                                                };
                                                displayer.PinClick += Message_PinClick;
                                                // PDF messages also send openpdffile to
                                                // openpdf_file, which passes the document URL on
                                                // through On_savepdf.
                                                displayer.openpdffile += this.openpdf_file;
                                                // The menu is shown only when the app-wide flag is
                                                // "1" and the message is the user's own. Other
                                                // messages always get it collapsed, by the check
                                                // further down. A flag value other than "0" or "1"
                                                // leaves the control's default visibility for the
                                                // user's own messages.
                                                if (App.isPinEnable == "1")
                                                {
                                                    displayer.menu_button.Visibility = Visibility.Visible;
                                                }

                                                if (App.isPinEnable == "0")
                                                {
                                                    displayer.menu_button.Visibility = Visibility.Collapsed;
                                                }
                                                

                                                if (!message.Self_Message)
                                                {
                                                    displayer.menu_button.Visibility = Visibility.Collapsed;
                                                }

                                                // Each displayer is wrapped in a Grid that gives 5
                                                // units of vertical spacing between chat entries.
                                                Grid grid = new Grid()
                                                {
                                                    Margin = new Thickness(0, 5, 0, 5),
                                                };

                                                grid.Children.Add(displayer);
                                                
                                                // The Name is recorded before the control is added,
                                                // so a later tick that sees the same message skips
                                                // it.
                                                Already_Added_Messages.Add(message.Name);
                                                // Both branches add the same grid to Chat_Holder.
                                                // Pinning only changes the marker and the menu
                                                // header, from which the user can unpin.
                                                if (message.pin == "1")
                                                {
                                                    displayer.pin_picture.Visibility = Visibility.Visible;
                                                    displayer.pin_it.Header = "UnPin";
                                                    Chat_Holder.Children.Add(grid);
                                                }
                                                else
                                                    Chat_Holder.Children.Add(grid);

                                                // Scrolls after every added message, so the chat
                                                // stays on the newest entry as the batch is
                                                // rendered.
                                                Chat_Holder_Scroll.ScrollToEnd();


                                                // A pinned message also gets a second displayer in
                                                // Pin_Holder. A control can have only one parent, so
                                                // the pin panel needs its own instance and its own
                                                // Grid.
                                                if (message.pin == "1")
                                                {
                                                    DocumentDisplayer displayerPin = new DocumentDisplayer(message.UserName,
                                                    message.date, message.Message, message.Self_Message, message.Name, message.pin, message.UserID, message)
                                                    {
                                                        HorizontalAlignment = message.Self_Message ? System.Windows.HorizontalAlignment.Right : System.Windows.HorizontalAlignment.Left,
                                                        Margin = new Thickness(10, 0, 10, 0)
                                                    };
                                                    displayerPin.PinClick += Message_PinClick;

                                                    displayerPin.openpdffile += this.openpdf_file;

                                                    Grid gridPin = new Grid()
                                                    {
                                                        Margin = new Thickness(0, 5, 0, 5),
                                                    };

                                                    gridPin.Children.Add(displayerPin);
                                                    // A failure to add the pinned copy is caught on its
                                                    // own, so the chat entry already added above is kept
                                                    // and the loop goes on. The error is shown with the
                                                    // suffix "Error102" to tell the message types apart.
                                                    try
                                                    {
                                                        Pin_Holder.Children.Add(gridPin);
                                                        Pin_Holder_Scroll.ScrollToEnd();
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        Application.Current.Dispatcher.Invoke(new Action(() =>
                                                        {
                                                            MessageBox.Show(ex + "Error102");
                                                        }));
                                                    }
                                                }
                                            }

                                        }));
                                        break;
                                    // Image messages follow the same steps as PDF messages, with
                                    // Imagedisplayer and no open-file handler.
                                    case "image":
                                        this.Dispatcher.Invoke(new Action(() =>
                                        {
                                            // As in the other cases, a Name already in
                                            // Already_Added_Messages means the message is skipped
                                            // entirely.
                                            if (!Already_Added_Messages.Any(x => x == message.Name))
                                            {
                                                Imagedisplayer displayer = new Imagedisplayer(message.UserName,
                                                message.date, message.Message, message.Self_Message, message.Name, message.pin, message.UserID, message)
                                                {
                                                    HorizontalAlignment = message.Self_Message ? System.Windows.HorizontalAlignment.Right : System.Windows.HorizontalAlignment.Left,
                                                    Margin = new Thickness(10, 0, 10, 0)
                                                };
                                                displayer.PinClick += Message_PinClick;

                                                if (App.isPinEnable == "1")
                                                {
                                                    displayer.menu_button.Visibility = Visibility.Visible;
                                                }

                                                if (App.isPinEnable == "0")
                                                {
                                                    displayer.menu_button.Visibility = Visibility.Collapsed;
                                                }


                                                if (!message.Self_Message)
                                                {
                                                    displayer.menu_button.Visibility = Visibility.Collapsed;

                                                }

                                                Grid grid = new Grid()
                                                {
                                                    Margin = new Thickness(0, 5, 0, 5),
                                                };

                                                grid.Children.Add(displayer);

                                                // The Name is recorded before the control is added,
                                                // so a later tick that sees the same message skips
                                                // it.
                                                Already_Added_Messages.Add(message.Name);

                                                // Both branches add the grid to Chat_Holder. Pinning
                                                // only shows the marker and renames the menu item to
                                                // "UnPin".
                                                if (message.pin == "1")
                                                {
                                                    displayer.pin_picture.Visibility = Visibility.Visible;
                                                    displayer.pin_it.Header = "UnPin";
                                                    Chat_Holder.Children.Add(grid);
                                                }
                                                else
                                                    Chat_Holder.Children.Add(grid);

                                                Chat_Holder_Scroll.ScrollToEnd();

                                                // The pinned copy needs a separate Imagedisplayer,
                                                // because the first one already has Chat_Holder's
                                                // grid as its parent.
                                                if (message.pin == "1")
                                                {
                                                    Imagedisplayer displayerPin = new Imagedisplayer(message.UserName,
                                                    message.date, message.Message, message.Self_Message, message.Name, message.pin, message.UserID, message)
                                                    {
                                                        HorizontalAlignment = message.Self_Message ? System.Windows.HorizontalAlignment.Right : System.Windows.HorizontalAlignment.Left,
                                                        Margin = new Thickness(10, 0, 10, 0)
                                                    };
                                                    displayerPin.PinClick += Message_PinClick;

                                                    Grid gridPin = new Grid()
                                                    {
                                                        Margin = new Thickness(0, 5, 0, 5),
                                                    };

                                                    gridPin.Children.Add(displayerPin);

                                                    // Errors are caught only for the pin panel, and the
                                                    // suffix "Error103" identifies the image path.
                                                    try
                                                    {
                                                        Pin_Holder.Children.Add(gridPin);
                                                        Pin_Holder_Scroll.ScrollToEnd();
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        Application.Current.Dispatcher.Invoke(new Action(() =>
                                                        {
                                                            MessageBox.Show(ex + "Error103");
                                                        }));
                                                    }
                                                }

                                            }
                                        }));
                                        break;
                                    // Audio messages use Chat_audioPlayer and keep the message in
                                    // Tag, which the other types do not do here.
                                    case "audio":

                                        this.Dispatcher.Invoke(new Action(() =>
                                        {
                                            if (!Already_Added_Messages.Any(x => x == message.Name))
                                            {
                                                Chat_audioPlayer displayer = new Chat_audioPlayer(message.UserName,
                                                    message.date, message.Message, message.Self_Message, message.Name, message.pin, message.UserID, message)
                                                {
                                                    HorizontalAlignment = message.Self_Message ? System.Windows.HorizontalAlignment.Right : System.Windows.HorizontalAlignment.Left,
                                                    Margin = new Thickness(10, 0, 10, 0)
                                                };
                                                displayer.PinClick += Message_PinClick;
                                                displayer.Tag = message;

                                                if (App.isPinEnable == "1")
                                                {
                                                    displayer.menu_button.Visibility = Visibility.Visible;
                                                }

                                                if (App.isPinEnable == "0")
                                                {
                                                    displayer.menu_button.Visibility = Visibility.Collapsed;
                                                }


                                                if (!message.Self_Message)
                                                {
                                                    displayer.menu_button.Visibility = Visibility.Collapsed;

                                                }

                                                // Only the audio entry in the chat panel gets a
                                                // fixed height of 70. Its pinned copy's Grid has no
                                                // height set.
                                                Grid grid = new Grid()
                                                {
                                                    Margin = new Thickness(0, 5, 0, 5),
                                                    Height = 70
                                                };

                                                grid.Children.Add(displayer);
                                                Already_Added_Messages.Add(message.Name);

                                                // Both branches add the grid to Chat_Holder. Pinning
                                                // only shows the marker and renames the menu item.
                                                if (message.pin == "1")
                                                {
                                                    displayer.pin_picture.Visibility = Visibility.Visible;
                                                    displayer.pin_it.Header = "UnPin";
                                                    Chat_Holder.Children.Add(grid);
                                                }
                                                else
                                                    Chat_Holder.Children.Add(grid);
                                                Chat_Holder_Scroll.ScrollToEnd();

                                                // A pinned audio message gets its own second player
                                                // in Pin_Holder.
                                                if (message.pin == "1")
                                                {
                                                    Chat_audioPlayer displayerPin = new Chat_audioPlayer(message.UserName,
                                                    message.date, message.Message, message.Self_Message, message.Name, message.pin, message.UserID, message)
                                                    {
                                                        HorizontalAlignment = message.Self_Message ? System.Windows.HorizontalAlignment.Right : System.Windows.HorizontalAlignment.Left,
                                                        Margin = new Thickness(10, 0, 10, 0)
                                                    };
                                                    displayerPin.PinClick += Message_PinClick;

                                                    Grid gridPin = new Grid()
                                                    {
                                                        Margin = new Thickness(0, 5, 0, 5),
                                                    };

                                                    gridPin.Children.Add(displayerPin);

                                                    // The suffix "Error104" marks a failure on the audio
                                                    // pin path.
                                                    try
                                                    {
                                                        Pin_Holder.Children.Add(gridPin);
                                                        Pin_Holder_Scroll.ScrollToEnd();
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        Application.Current.Dispatcher.Invoke(new Action(() =>
                                                        {
                                                            MessageBox.Show(ex + "Error104");
                                                        }));
                                                    }
                                                }
                                            }
                                        }));
                                        break;

                                    // Link messages use WebViewDisplayer and forward
                                    // openWebViewURL to Message_WebLinkClick, which passes the
                                    // link on through On_openWebViewLink.
                                    case "url":
                                        this.Dispatcher.Invoke(new Action(() =>
                                        {
                                            // A Name already in Already_Added_Messages means the
                                            // message is skipped entirely.
                                            if (!Already_Added_Messages.Any(x => x == message.Name))

                                            {
                                                WebViewDisplayer displayer = new WebViewDisplayer
                                               (message.UserName,
                                                message.date, message.Message, message.Self_Message, message.Name, message.pin, message.UserID, message)
                                                {
                                                    HorizontalAlignment = message.Self_Message ? System.Windows.HorizontalAlignment.Right : System.Windows.HorizontalAlignment.Left,
                                                    Margin = new Thickness(10, 0, 10, 0)
                                                };
                                                displayer.PinClick += Message_PinClick;
                                                displayer.openWebViewURL += this.Message_WebLinkClick;

                                                if (App.isPinEnable == "1")
                                                {
                                                    displayer.menu_button.Visibility = Visibility.Visible;
                                                }

                                                if (App.isPinEnable == "0")
                                                {
                                                    displayer.menu_button.Visibility = Visibility.Collapsed;
                                                }


                                                if (!message.Self_Message)
                                                {
                                                    displayer.menu_button.Visibility = Visibility.Collapsed;

                                                }

                                                Grid grid = new Grid()
                                                {
                                                    Margin = new Thickness(0, 5, 0, 5),
                                                };

                                                grid.Children.Add(displayer);

                                                // The Name is recorded before the control is added,
                                                // so a later tick that sees the same message skips
                                                // it.
                                                Already_Added_Messages.Add(message.Name);
                                                // Both branches add the grid to Chat_Holder. Pinning
                                                // only shows the marker and renames the menu item.
                                                if (message.pin == "1")
                                                {
                                                    displayer.pin_picture.Visibility = Visibility.Visible;
                                                    displayer.pin_it.Header = "UnPin";
                                                    Chat_Holder.Children.Add(grid);
                                                }
                                                else
                                                    Chat_Holder.Children.Add(grid);



                                                Chat_Holder_Scroll.ScrollToEnd();
                                               
                                                // The pinned copy is wired to the same link handler,
                                                // so a click from either panel opens the link.
                                                if (message.pin == "1")
                                                {
                                                    WebViewDisplayer displayerPin = new WebViewDisplayer
                                                    (message.UserName,
                                                    message.date, message.Message, message.Self_Message, message.Name, message.pin, message.UserID, message)
                                                    {
                                                        HorizontalAlignment = message.Self_Message ? System.Windows.HorizontalAlignment.Right : System.Windows.HorizontalAlignment.Left,
                                                        Margin = new Thickness(10, 0, 10, 0)
                                                    };
                                                    displayerPin.PinClick += Message_PinClick;

                                                    displayerPin.openWebViewURL += this.Message_WebLinkClick;

                                                    Grid gridPin = new Grid()
                                                    {
                                                        Margin = new Thickness(0, 5, 0, 5),
                                                    };

                                                    gridPin.Children.Add(displayerPin);

                                                    // The suffix "Error105" marks a failure on the link
                                                    // pin path.
                                                    try
                                                    {
                                                        Pin_Holder.Children.Add(gridPin);
                                                        Pin_Holder_Scroll.ScrollToEnd();
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        Application.Current.Dispatcher.Invoke(new Action(() =>
                                                        {
                                                            MessageBox.Show(ex + "Error105");
                                                        }));
                                                    }
                                                }
                                            }

                                        }));
                                        break;


                                    // Any other type is rendered as a plain text message with
                                    // Message_Displayer.
                                    default:
                                        this.Dispatcher.Invoke(new Action(() =>
                                        {
                                            // A Name already in Already_Added_Messages means the
                                            // message is skipped entirely.
                                            if (!Already_Added_Messages.Any(x => x == message.Name))
                                            {
                                                Message_Displayer displayer = new Message_Displayer(message.UserName,
                                                    message.date, message.Message, message.Self_Message, message.Name, message.pin, message.UserID, message)
                                                {
                                                    HorizontalAlignment = message.Self_Message ? System.Windows.HorizontalAlignment.Right : System.Windows.HorizontalAlignment.Left,
                                                    Margin = new Thickness(10, 0, 10, 0)
                                                };
                                                displayer.PinClick += Message_PinClick;
                                                if (App.isPinEnable == "1")
                                                {
                                                    displayer.menu_button.Visibility = Visibility.Visible;
                                                }

                                                if (App.isPinEnable == "0")
                                                {
                                                    displayer.menu_button.Visibility = Visibility.Collapsed;
                                                }


                                                if (!message.Self_Message)
                                                {
                                                    displayer.menu_button.Visibility = Visibility.Collapsed;

                                                }
                                                Grid grid = new Grid()
                                                {
                                                    Margin = new Thickness(0, 5, 0, 5),
                                                };

                                                grid.Children.Add(displayer);

                                                // The Name is recorded before the control is added,
                                                // so a later tick that sees the same message skips
                                                // it.
                                                Already_Added_Messages.Add(message.Name);
                                                // Both branches add the grid to Chat_Holder. Pinning
                                                // only shows the marker and renames the menu item.
                                                if (message.pin == "1")
                                                {
                                                    displayer.pin_picture.Visibility = Visibility.Visible;
                                                    displayer.pin_it.Header = "UnPin";
                                                    Chat_Holder.Children.Add(grid);
                                                }
                                                else
                                                    Chat_Holder.Children.Add(grid);


                                                Chat_Holder_Scroll.ScrollToEnd();
                                               
                                                // A pinned text message gets its own second
                                                // displayer in Pin_Holder.
                                                if (message.pin == "1")
                                                {
                                                    Message_Displayer displayerPin = new Message_Displayer(message.UserName,
                                                    message.date, message.Message, message.Self_Message, message.Name, message.pin, message.UserID, message)
                                                    {
                                                        HorizontalAlignment = message.Self_Message ? System.Windows.HorizontalAlignment.Right : System.Windows.HorizontalAlignment.Left,
                                                        Margin = new Thickness(10, 0, 10, 0)
                                                    };
                                                    displayerPin.PinClick += Message_PinClick;
                                                    // Only the text copy in the pin panel sets these two
                                                    // properties itself. Hidden hides the menu button
                                                    // but, unlike Collapsed, keeps its space in the
                                                    // layout, and the pin marker is shown directly. The
                                                    // other types leave their pinned copies as their
                                                    // constructors set them.
                                                    displayerPin.menu_button.Visibility = Visibility.Hidden;
                                                    displayerPin.pin_picture.Visibility = Visibility.Visible;
                                                    Grid gridPin = new Grid()
                                                    {
                                                        Margin = new Thickness(0, 5, 0, 5),
                                                    };

                                                    gridPin.Children.Add(displayerPin);

                                                    // The suffix "Error106" marks a failure on the text
                                                    // pin path.
                                                    try
                                                    {
                                                        Pin_Holder.Children.Add(gridPin);
                                                        Pin_Holder_Scroll.ScrollToEnd();
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        Application.Current.Dispatcher.Invoke(new Action(() =>
                                                        {
                                                            MessageBox.Show(ex + "Error106");
                                                        }));
                                                    }

                                                }
                                            }
                                        }));
                                        break;
                                }

                            }
                        }


                }
                catch (Exception ex)
                {
                    // This catch covers the whole render loop, not only the sort, so an exception
                    // from any step before the per-message Dispatcher calls is reported with this
                    // sorting text.
                    MessageBox.Show("An error occurred while sorting the message list: " + ex.Message);

                }
            }
        }

        #endregion

        /// <summary>
        /// Raised by openpdf_file after App.chat_message_PDF_URL and App.pdf_Name have been set.
        /// Handlers read those fields, because the event arguments carry no URL.
        /// </summary>
        public event EventHandler On_savepdf;
        public event EventHandler On_savepdfclose;

        /// <summary>
        /// Raised by Message_WebLinkClick after App.chat_message_Link_URL and App.link_Name have
        /// been set. Handlers read the link from there.
        /// </summary>
        public event EventHandler On_openWebViewLink;

        public event EventHandler End_session;

        /// <summary>
        /// Expects the sender to be a WebViewDisplayer. Any other sender makes the cast give null,
        /// and reading its Message throws before anything is stored.
        /// </summary>
        public async void Message_WebLinkClick(object sender, EventArgs e)
        {

            // The link is the text of the displayer's Message element, so the URL opened is
            // exactly what the message shows.
            string value = (sender as WebViewDisplayer).Message.Text;
            App.link_Name = (sender as WebViewDisplayer).msgInfo.Name;
            // Both App fields are set before the event is raised, so a handler sees this link's
            // values. A later click overwrites them.
            App.chat_message_Link_URL = value;
            if (this.On_openWebViewLink != null)
            {
                On_openWebViewLink(this, e);
            }
        }

        /// <summary>
        /// Expects the sender to be a DocumentDisplayer. Any other sender throws when pdfurl is
        /// read, before either App field is set.
        /// </summary>
        public async void openpdf_file(object sender, EventArgs e)
        {
            string value = (sender as DocumentDisplayer).pdfurl;
            App.pdf_Name = (sender as DocumentDisplayer).msgInfo.Name;
            // The URL and name go into static App fields that outlive this control. The next click
            // overwrites them, and On_savepdf is raised only after both are set.
            App.chat_message_PDF_URL = value;
            if (this.On_savepdf != null)
            {
                On_savepdf(this, e);

            }

        }
    }
}
