/*
 * Shows a poll card with a heading, a question and up to four options. Its colours come from a
 * copy of App.clientdetails set as the DataContext. Option setters collapse any blank option. A
 * mouse press on an option clears all highlights, greys the chosen border and stores its number in
 * Selected_Option. Submit is blocked until an option is chosen, and then Submit_Click is raised.
 * Cancel raises Cancel_Click without any check. A one-second DispatcherTimer counts Expire_Time
 * down to zero and then stops.
 */
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Take_Poll_Displayer.xaml
    /// </summary>
    public partial class Take_Poll_Displayer : UserControl
    {
        private string _Heading = "";
        private string _Question = "";
        private string _Option_1 = "";
        private string _Option_2 = "";
        private string _Option_3 = "";
        private string _Option_4 = "";

        /// <summary>
        /// 0 means nothing is chosen, and 1 to 4 match the option borders.
        /// </summary>
        public int Selected_Option = 0;
        public string Selected_Option_Text = "";
        public double expire_timer = 0;
        public double exact_time = 0;

        /// <summary>
        /// A DispatcherTimer ticks on the UI thread, so its handler can change state without
        /// marshalling.
        /// </summary>
        System.Windows.Threading.DispatcherTimer Expire_Timer = new System.Windows.Threading.DispatcherTimer();

        public Take_Poll_Displayer(string heading, string question, string option_1, string option_2, string option_3, string option_4, long timer, long exact_time)
        {
            InitializeComponent();
            // A new object carrying the four colour and logo fields is bound, rather than the
            // shared App.clientdetails instance itself.
            WelneNia.Models.Client_details clientDetails = new WelneNia.Models.Client_details
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath,
                foreground_color_1 = App.clientdetails.foreground_color_1
            };
            this.DataContext = clientDetails;
            // These setters write straight into named TextBlocks, so they must run after
            // InitializeComponent.
            Heading = heading;
            Question = question;
            // The parameters shadow the property names, so this. is needed to reach the setters.
            this.option_1 = option_1;
            this.option_2 = option_2;
            this.option_3 = option_3;
            this.option_4 = option_4;
            this.Expire_Time = timer;
            // The long argument is stored in a double field of the same name.
            this.exact_time = exact_time;
            // One tick per second means Expire_Time effectively counts the seconds remaining.
            Expire_Timer.Tick += new EventHandler(Expire_Timer_Tick);
            Expire_Timer.Interval = TimeSpan.FromSeconds(1);
            Expire_Timer.Start();
        }

        private long _Expire_Time = 0;

        public long Expire_Time { get => _Expire_Time; set => _Expire_Time = value; }

        private void Expire_Timer_Tick(object sender, EventArgs e)
        {
            // A start value of 3 ticks to 2, then 1, then 0, and the fourth tick stops the timer.
            // A zero or negative start stops on the first tick.
            if (Expire_Time <= 0)
            {
                Expire_Timer.Stop();
                return;
            }
            Expire_Time--;
        }

        private string Get_Time_String_From_Seconds(int Time)
        {
            // Days are folded into the hour field and hours are not padded. So 90061 seconds (1
            // day, 1 h, 1 m, 1 s) gives "25:01:01", and 59 gives "0:00:59".
            TimeSpan Poll_Timer_TimeSpan = TimeSpan.FromSeconds(Time);
            return string.Format("{0}:{1:D2}:{2:D2}", Poll_Timer_TimeSpan.Hours + Poll_Timer_TimeSpan.Days * 24, Poll_Timer_TimeSpan.Minutes, Poll_Timer_TimeSpan.Seconds);
        }

        public event EventHandler Submit_Click;

        private void submit_btn_Click(object sender, RoutedEventArgs e)
        {
            // Blocks submission while Selected_Option is still 0.
            if (Selected_Option == 0)
            {
                MessageBox.Show("Select atleast one option.", "Information", MessageBoxButton.OK);
                return;
            }
            Submit_Click?.Invoke(this, e);
        }

        public event EventHandler Cancel_Click;

        private void cancel_btn_Click(object sender, RoutedEventArgs e)
        {
            Cancel_Click?.Invoke(this, e);
        }

        private void Option_1_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Resetting first keeps exactly one option highlighted. Grey (170,170,170) marks the
            // selection and white is the unselected state.
            Reset_Options();
            option_1_border.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(170, 170, 170));
            Selected_Option = 1;
        }

        private void Option_2_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Reset_Options();
            option_2_border.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(170, 170, 170));
            Selected_Option = 2;
        }

        private void Option_3_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Reset_Options();
            option_3_border.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(170, 170, 170));
            Selected_Option = 3;
        }

        private void Option_4_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Reset_Options();
            option_4_border.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(170, 170, 170));
            Selected_Option = 4;
        }

        /// <summary>
        /// Restores all four borders to white, including collapsed ones, without changing their
        /// visibility.
        /// </summary>
        private void Reset_Options()
        {
            option_1_border.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
            option_2_border.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
            option_3_border.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
            option_4_border.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        }

        /// <summary>
        /// Heading and Question setters update the backing field and the visible text together.
        /// </summary>
        public string Heading { get => _Heading; set { _Heading = value; Poll_Heading_Text.Text = value; } }
        public string Question { get => _Question; set { _Question = value; Question_Text.Text = value; } }
        /// <summary>
        /// Null, empty or whitespace text collapses the option's border and leaves its old text in
        /// place. No setter makes a border visible again, so a collapsed option stays hidden.
        /// </summary>
        public string option_1 { get => _Option_1; set { _Option_1 = value; if (string.IsNullOrWhiteSpace(value)) { option_1_border.Visibility = Visibility.Collapsed; } else { Option_1_Text.Text = value; } } }
        public string option_2 { get => _Option_2; set { _Option_2 = value; if (string.IsNullOrWhiteSpace(value)) { option_2_border.Visibility = Visibility.Collapsed; } else { Option_2_Text.Text = value; } } }
        public string option_3 { get => _Option_3; set { _Option_3 = value; if (string.IsNullOrWhiteSpace(value)) { option_3_border.Visibility = Visibility.Collapsed; } else { Option_3_Text.Text = value; } } }
        public string option_4 { get => _Option_4; set { _Option_4 = value; if (string.IsNullOrWhiteSpace(value)) { option_4_border.Visibility = Visibility.Collapsed; } else { Option_4_Text.Text = value; } } }
    }
}
