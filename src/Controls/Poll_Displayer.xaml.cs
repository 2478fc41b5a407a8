/*
 * A card for one poll or survey that counts down to an expiry time and then switches to an expired
 * state. Assigning Expire_Time turns a Unix-seconds deadline into seconds remaining and starts a
 * DispatcherTimer. Each tick lowers that count and redraws it as hours:minutes:seconds. When the
 * count reaches zero, the timer stops, the countdown row collapses, the action button becomes
 * Result or a disabled Expired button, and Poll_Time_Expired fires. Before expiry the action
 * button raises Take_Poll_Click, unless Submit_Answer has marked the card; after expiry it raises
 * Show_Result_Click.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using WelneNia.Models;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Poll_Displayer.xaml
    /// </summary>
    public partial class Poll_Displayer : UserControl
    {
        string _Poll_Heading_Text;
        public string Poll_Heading_Txt
        {
            get { return _Poll_Heading_Text; }
            set { _Poll_Heading_Text = value; Poll_Heading_Text.Text = value; }
        }

        string _Poll_Count;
        public string Poll_Count
        {
            get { return _Poll_Count; }
            set { _Poll_Count = value; Poll_S_Number.Text = value; }
        }

        /// <summary>
        /// This holds seconds remaining, not a timestamp; Exact_Time keeps the raw Unix value that
        /// was passed to the constructor.
        /// </summary>
        long _Expire_Time;

        public long Exact_Time;
        public long Expire_Time
        {
            get { return _Expire_Time; }
            set
            {
                // With a deadline 3600 s after now, the count becomes 3600; a deadline in the past
                // gives a negative count, which the first tick treats as expired. The cast drops
                // any fractional second.
                DateTimeOffset dateTimeOffsetUnix1 = DateTimeOffset.FromUnixTimeSeconds(value);
                var spanOfTime = dateTimeOffsetUnix1.UtcDateTime - DateTime.UtcNow;
                double seconds = spanOfTime.TotalSeconds; ;
                _Expire_Time = (long)seconds;
                // The constructor attaches the Tick handler only after this call. That still
                // works, because DispatcherTimer ticks run on the UI dispatcher only once the
                // constructor has returned.
                if (!Expire_Timer.IsEnabled) { Expire_Timer.Start(); }
            }
        }
        /// <summary>
        /// This is created by the field initializer, before the constructor body runs, so the
        /// Expire_Time setter can already start it.
        /// </summary>
        DispatcherTimer Expire_Timer = new DispatcherTimer();
        bool Submitted = false;
        public bool Disable_Result = false;
        private bool isSurvey = false;

        public Poll_Displayer(int count, long Expiring_Time, bool submitted, bool disable_result, bool is_survey, string key, string video_id)
        {
            InitializeComponent();
            // The DataContext receives its own Client_details holding the client colours and logo;
            // for one app id, the primary colour is replaced with a fixed grey.
            this.DataContext = new Client_details()
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.appid == "126" ? "#cccccc" : App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath
            };

            Poll_Count = count.ToString();
            Poll_Heading_Txt = is_survey ? "Survey" : "Poll";
            isSurvey = is_survey;
            Poll_Action_Btn.Content = is_survey ? "Take Survey" : "Take Poll";
            Expire_Time = Expiring_Time;
            Exact_Time = Expiring_Time;
            Disable_Result = disable_result;
            // An already answered card is relabelled "Submitted" before any tick, so a click
            // before expiry shows the "already submitted" message.
            if (submitted) { Submit_Answer(); }
            Expire_Timer.Tick += new EventHandler(Expire_Timer_Tick);
            // The first tick comes after 1 ms so the countdown text appears at once; the tick
            // handler then resets the interval to one second.
            Expire_Timer.Interval = TimeSpan.FromMilliseconds(1.0);

            leader_Heading_Text.Tag = key + "_" + video_id;
        }

        private void Expire_Timer_Tick(object sender, EventArgs e)
        {
            Expire_Timer.Interval = TimeSpan.FromSeconds(1.0);
            if (Expire_Time <= 0)
            {
                Expire_Timer.Stop();
                Poll_Info_Text_Grid_Row.Height = new GridLength(0);
                Poll_Info_Text.Visibility = Visibility.Hidden;

                if (!Submitted)
                {
                    Poll_Expiring.Background = new SolidColorBrush(Color.FromRgb(105, 222, 0));
                    Poll_Expiring_Text.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                    Poll_Expiring_Text.Text = "Expired";
                    if (App.clientdetails.appid == "493" || App.clientdetails.appid == "540" || App.clientdetails.appid == "655")
                    {
                        // For the three listed app ids, the leaderboard heading is shown only for
                        // polls and is hidden for surveys.
                        if (isSurvey == false)
                            Learder_Heading.Visibility = Visibility.Visible;
                        else
                            Learder_Heading.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    Poll_Info_Text_Grid_Row.Height = new GridLength(0);
                    Poll_Expiring.Background = new SolidColorBrush(Color.FromRgb(105, 222, 0));
                    Poll_Expiring_Text.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                    Poll_Expiring_Text.Text = "Expired";
                    if (App.clientdetails.appid == "493" || App.clientdetails.appid == "540" || App.clientdetails.appid == "655")
                    {
                        if (isSurvey == false)
                            Learder_Heading.Visibility = Visibility.Visible;
                        else
                            Learder_Heading.Visibility = Visibility.Hidden;
                    }
                }

                Poll_Action_Btn.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(App.clientdetails.primarycolor));
                Poll_Action_Btn.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(App.clientdetails.startup_background_color));
                Poll_Action_Btn.Content = "Result";
                // By default the button becomes a visible Result button; the block below replaces
                // it with a disabled red "Expired" button when results are disabled.
                Poll_Action_Btn.Visibility = Disable_Result == true ? Visibility.Hidden : Visibility.Visible;

                if (Disable_Result)
                {
                    Poll_Action_Btn.Content = "Expired";
                    Poll_Action_Btn.IsEnabled = false;
                    Poll_Action_Btn.Background = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                    Poll_Action_Btn.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                    Poll_Action_Btn.Visibility = Visibility.Visible;
                }

                Poll_Time_Expired?.Invoke(this, null);
                return;
            }
            // The backing field is decremented directly, because assigning through the property
            // would treat the number as a Unix timestamp again.
            _Expire_Time--;

            // With 3725 seconds left, this shows "1:02:05".
            Poll_Expiring_Text.Text = Get_Time_String_From_Seconds((int)Expire_Time); ;
        }


        string Get_Time_String_From_Seconds(int Time)
        {
            var t = TimeSpan.FromSeconds(Time);
            // Days are folded into hours: 90000 s is 1 day and 1 hour, shown as "25:00:00".
            return string.Format("{0}:{1:D2}:{2:D2}", t.Hours + (t.Days * 24), t.Minutes, t.Seconds);
        }

        /// <summary>
        /// This only sets the flag and relabels the button; at expiry the tick still replaces the
        /// label with Result or Expired.
        /// </summary>
        public void Submit_Answer()
        {
            Submitted = true;
            Poll_Action_Btn.Content = "Submitted";
        }

        public event EventHandler Show_Result_Click;
        public event EventHandler Take_Poll_Click;
        public event EventHandler Poll_Time_Expired;

        private void Poll_Action_Btn_Click(object sender, RoutedEventArgs e)
        {
            // Before expiry, a submitted card shows a message box instead of raising an event;
            // after expiry every click raises Show_Result_Click.
            if (Expire_Time > 0)
            {
                if (!Submitted) { Take_Poll_Click?.Invoke(this, null); }
                else { MessageBox.Show("Poll Already Submitted.", "Information", MessageBoxButton.OK); }
                return;
            }
            Show_Result_Click?.Invoke(this, null);
        }

        public event EventHandler LeaderBoardClick;

        private void Learder_Heading_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is TextBlock)
            {
                TextBlock? txt = sender as TextBlock;
                if (txt != null)
                {
                    // The tag of the TextBlock that raised the event is passed as the event sender
                    // with null args; the constructor sets leader_Heading_Text.Tag to key + "_" +
                    // video_id.
                    string? key = txt.Tag as string;
                    LeaderBoardClick?.Invoke(key, null);
                }
            }
        }
    }
}
