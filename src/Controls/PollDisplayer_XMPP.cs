/*
 * Shows a two-option poll with a live countdown and reports the user's choice to subscribers. The
 * Expire_Time setter turns a Unix expiry time into seconds left relative to App.Server_Time and
 * starts a DispatcherTimer. Each tick lowers that count by one until it reaches zero and the poll
 * reads as expired. Checking either box builds a Poll_SubmitData with the answer, the user, the
 * seconds left and the poll key from the option label's Tag, then raises checkbox_click and
 * OperationCompleted in that order.
 */
namespace WelneNia.Controls
{
    /// <summary>
    /// PollDisplayer_XMPP.xaml 的互動邏輯
    /// </summary>
    public partial class PollDisplayer_XMPP : System.Windows.Controls.UserControl
    {
        long _Expire_Time;
        System.Windows.Threading.DispatcherTimer Expire_Timer = new System.Windows.Threading.DispatcherTimer();
        public PollDisplayer_XMPP(int count, long Expiring_Time, bool submitted, bool disable_result, bool is_survey, WelneNia.Models.Poll_Data poll)
        {
            InitializeComponent();
            Expire_Time = Expiring_Time;
            yesno.Text = poll.option_1;
            yesno2.Text = poll.option_2;
            Expire_Timer.Tick += Expire_Timer_Tick;
            // A first tick after 1 ms fills the countdown label almost at once; the tick handler
            // then sets the interval to one second.
            Expire_Timer.Interval = System.TimeSpan.FromMilliseconds(1);
            yesno.Tag = poll.firebase_key;
            yesno2.Tag = poll.firebase_key;
        }
        private void Expire_Timer_Tick(object sender, System.EventArgs e)
        {
            Expire_Timer.Interval = System.TimeSpan.FromSeconds(1);
            if(Expire_Time <= 0)
            {
                Expire_Timer.Stop();
                Poll_user_timer.Text = "Poll Expired";
            }
            else
            {
                // The backing field is lowered directly. Going through the setter would treat the
                // number as a Unix time again and restart the timer.
                _Expire_Time--;
                Poll_user_timer.Text = Get_Time_String_From_Seconds((int)Expire_Time);
            }
        }
        private string Get_Time_String_From_Seconds(int Time)
        {
            var span = System.TimeSpan.FromSeconds(Time);
            // Days are folded into the hour count, e.g. 90061 seconds (1 day, 1 h, 1 min, 1 s)
            // gives "25:01:01".
            return System.String.Format("{0}:{1:D2}:{2:D2}", span.Hours + (span.Days * 24), span.Minutes, span.Seconds);
        }
        public long Expire_Time
        {
            get
            {
                return _Expire_Time;
            }
            set
            {
                // Seconds left = (Unix expiry + 5 h 30 min + 60 s) − App.Server_Time. For example,
                // if that shifted expiry is 120 s after App.Server_Time, the countdown starts at
                // 120; a past expiry gives a negative count, which the first tick shows as
                // expired.
                _Expire_Time = (long)(System.DateTimeOffset.FromUnixTimeSeconds(value).AddHours(5).AddMinutes(30).AddSeconds(60) - App.Server_Time).TotalSeconds;
                Expire_Timer.Start();
            }
        }

        public event System.EventHandler? checkbox_click;
        public event System.EventHandler? OperationCompleted;

        private void checkBox2_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Expire_Time > 0)
            {
                if(sender is System.Windows.Controls.CheckBox checkBox)
                {
                    var Response_value = "";
                    string Firebase_key = "";
                    // One handler serves both boxes and tells them apart by Name. Unchecking the
                    // other box keeps only one answer selected, and checking it again does not
                    // raise Checked again.
                    if (checkBox.Name == "checkBox1")
                    {
                        Response_value = "1";
                        checkBox1.IsChecked = true;
                        checkBox2.IsChecked = false;
                        Firebase_key = yesno.Tag as string;
                    }
                    else if (checkBox.Name == "checkBox2")
                    {
                        Response_value = "2";
                        checkBox2.IsChecked = true; 
                        checkBox1.IsChecked = false;
                        Firebase_key = yesno2.Tag as string;
                    }
                    // TimeLeft is formatted and then parsed back, so it equals the whole seconds
                    // left, e.g. 3725 gives "1:02:05" and then 3725 again.
                    var Time_Date_Time = Get_Time_String_From_Seconds((int)Expire_Time);
                    var Result = new Poll_SubmitData()
                    {
                        Answer = Response_value,
                        Id = App.User_ID,
                        Name = App.User_Name,
                        TimeLeft = Get_Seconds_From_Time_String(Time_Date_Time).ToString(),
                        key = Firebase_key
                    };
                    // Both events are called without a null check, so each must have a subscriber
                    // before a box is checked. The submission itself is passed as the sender, with
                    // null event args.
                    this.checkbox_click!.Invoke(Result, null);
                    this.OperationCompleted!.Invoke(this, null);
                }
            }
            else
            {
                // After expiry, any attempt to check a box is undone, so no answer can be given.
                checkBox1.IsChecked = false;
                checkBox2.IsChecked = false;
            }
        }

        /// <summary>
        /// Expects exactly "h:mm:ss" with three numeric parts, as Get_Time_String_From_Seconds
        /// produces; other input makes int.Parse or the index throw.
        /// </summary>
        private int Get_Seconds_From_Time_String(string timeString)
        {
            var parts = timeString.Split(':');
            return int.Parse(parts[0]) * 3600 + int.Parse(parts[1]) * 60 + int.Parse(parts[2]);
        }
    }
}
