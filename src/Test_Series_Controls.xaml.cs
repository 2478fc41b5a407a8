/*
 * A dialog for one test resource that shows its name, image and start and end times, then picks
 * which action buttons to show. It compares App.Server_Time with the end time, the attempt state
 * and the re-attempt deadline. Each button raises an event for the owner and closes the window,
 * except Show_Result, which stays open. result_date is kept so Show_Result_Click can compare it
 * again with the server time.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Globalization;
using WelneNia.Models;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Test_Series_Controls.xaml
    /// </summary>
    public partial class Test_Series_Controls : Window
    {
        /// <summary>
        /// Unix seconds as a string; both places that use it call long.Parse, so a non-numeric
        /// value throws.
        /// </summary>
        string result_date = "";
        public Test_Series_Controls(string resource_name, string state, long is_reattempt, string result_date, long Start_Date, long End_Date, ImageSource Image_Source)
        {
            InitializeComponent();
            // A copy of the app's theme colors is used as the DataContext for the XAML bindings.
            Client_details data = new Client_details()
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath,
                foreground_color_1 = App.clientdetails.foreground_color_1,
            };
            DataContext = data;

            Resource_Name.Text = resource_name;
            Resource_Image.Source = Image_Source;
            this.result_date = result_date;

            // Times are shown only when both are positive; otherwise both lines are blank.
            if (Start_Date > 0 && End_Date > 0)
            {
                this.Start_Date.Text = "Test Starts : " + DateTimeOffset.FromUnixTimeSeconds(Start_Date).AddHours(5).AddMinutes(30).ToString("dd MMM yyyy hh:mm tt");
                this.End_Date.Text = "Test Ends : " + DateTimeOffset.FromUnixTimeSeconds(End_Date).AddHours(5).AddMinutes(30).ToString("dd MMM yyyy hh:mm tt");
            }
            else
            {
                this.Start_Date.Text = "";
                this.End_Date.Text = "";
            }

            // Must run before the next check, which reads the Attempt.Content that this call sets.
            Set_Buttond_According_To_End_Time(state, is_reattempt, result_date, End_Date);
            // Both sides get the same +5:30 shift, so this compares the raw instants against a
            // fixed Unix timestamp.
            if ((DateTimeOffset.FromUnixTimeSeconds(End_Date).AddHours(5).AddMinutes(30) <= DateTimeOffset.FromUnixTimeSeconds(1640066737).AddHours(5).AddMinutes(30)) && (Attempt.Content == "View Rank"))
            {
                Attempt.Visibility = Visibility.Hidden;
            }
        }

        private void Set_Buttond_According_To_End_Time(string state, long is_reattempt, string result_date, long end_Date)
        {
            DateTimeOffset currentDate;
            DateTimeOffset endingDate = DateTimeOffset.FromUnixTimeSeconds(end_Date).AddHours(5).AddMinutes(30);

            // Uses the app's server time rather than the local clock, so every comparison below
            // uses that value.
            currentDate = App.Server_Time;

            // All four buttons start hidden, so only the branches below decide which ones appear.
            Attempt.Visibility = Visibility.Hidden;
            Show_Result.Visibility = Visibility.Hidden;
            Learn.Visibility = Visibility.Hidden;
            Practice.Visibility = Visibility.Hidden;

            // Parsed before branching, so an invalid result_date throws even when the test has not
            // ended.
            DateTimeOffset Resultant_Date = DateTimeOffset.FromUnixTimeSeconds(long.Parse(result_date)).AddHours(5).AddMinutes(30);

            // An ended test always shows Learn and Practice; Show_Result appears when result_date
            // is "0" or falls after the cut-off.
            if (endingDate < currentDate)
            {
                    if (result_date != "0")
                    {
                        // The cut-off string is parsed with the invariant culture and the machine's
                        // local offset.
                        if(Resultant_Date > DateTimeOffset.Parse("22 Dec, 2021 00:00:00 AM", CultureInfo.InvariantCulture) )
                            Show_Result.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Show_Result.Visibility = Visibility.Visible;
                    }
                    Learn.Visibility = Visibility.Visible;
                    Practice.Visibility = Visibility.Visible;
            }
            else
            {
                if (state == "1")
                {
                    // is_reattempt is read as a Unix-seconds deadline; for example 0 gives 1970,
                    // which is before the current time, so the button reads "Attempted".
                    DateTimeOffset Re_Attempt_Ends_Date = DateTimeOffset.FromUnixTimeSeconds(is_reattempt).AddHours(5).AddMinutes(30);
                    Attempt.Visibility = Visibility.Visible;
                    if (Re_Attempt_Ends_Date > currentDate)
                    {
                        Attempt.Content = "Re-Attempt";
                    }
                    else
                    {
                        Attempt.Content = "Attempted";
                    }
                    Show_Result.Visibility = Visibility.Visible;
                }
                else
                {
                    // Any state other than "1" offers a first attempt.
                    Attempt.Visibility = Visibility.Visible;
                    Attempt.Content = "Attempt";
                }
            }
        }

        public event EventHandler View_Answers;
        public event EventHandler View_Rank;

        public event EventHandler Attempt_Now;

        /// <summary>
        /// An "Attempted" button only shows a message and keeps the window open; any other label
        /// raises Attempt_Now and closes.
        /// </summary>
        private void Attempt_Click(object sender, RoutedEventArgs e)
        {
            if(Attempt.Content != "Attempted")
            {
                Attempt_Now?.Invoke(this, e);
                base.Close();
            }
            else
            {
                MessageBox.Show("You have already Attempted the test.", "Information", MessageBoxButton.OK);
            }
        }

        private void Learn_Click(object sender, RoutedEventArgs e)
        {
            View_Answers?.Invoke(this, e);
            base.Close();
        }

        private void Practice_Click(object sender, RoutedEventArgs e)
        {
            // Raises the same Attempt_Now event as the Attempt button, so a subscriber cannot tell
            // the two apart from the event alone.
            Attempt_Now?.Invoke(this, e);
            base.Close();
        }

        private void Close_MouseDown(object sender, MouseButtonEventArgs e)
        {
            base.Close();
        }

        private void Show_Result_Click(object sender, RoutedEventArgs e)
        {
            // Server time is read again at click time, so a result date that has passed since the
            // window opened now leads to the rank view.
            DateTimeOffset currentDate = App.Server_Time;

            DateTimeOffset Resultant_Date = DateTimeOffset.FromUnixTimeSeconds(long.Parse(result_date)).AddHours(5).AddMinutes(30);


            // Before the result date a message gives the date; otherwise View_Rank is raised, and
            // the window is not closed in either case.
            if (Resultant_Date > currentDate)
            {
                MessageBox.Show("Result will be declared on " + Resultant_Date.ToString("dd MMM, yyyy hh:mm tt"),"Information", MessageBoxButton.OK);
            }
            else
            {
                View_Rank?.Invoke(this, e);
            }
        }
    }
}
