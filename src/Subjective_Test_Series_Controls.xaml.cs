/*
 * Presents one subjective test-series resource, with its name, image, start and end times and an
 * Upload/View button. The constructor formats the Unix-second times and labels the button from the
 * attempt string. The button handlers mostly raise events (View_Answers, Upload_Answer,
 * Paper_click, Show_result) for the window's owner, and the Learn and Practice buttons close the
 * window afterwards. After the Upload_Answer handlers run, the button label is re-read from
 * App.upload_check, so it reflects whatever value those handlers left in that flag.
 */
using System;
using System.Net.Http;
using System.Web;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using WelneNia.Models;
using Image = System.Windows.Controls.Image;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Subjective_Test_Series_Controls.xaml
    /// </summary>
    public partial class Subjective_Test_Series_Controls : Window
    {
        /// <summary>
        /// Holds the constructor's result_date string, in Unix seconds as text.
        /// </summary>
        private string result_date = "";
        public Subjective_Test_Series_Controls(string resource_name, string state, long is_reattempt, string result_date
            , long Start_Date, long End_Date, ImageSource Image_Source, string attempt)
        {
            InitializeComponent();

            Models.Client_details d = new Models.Client_details()
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath,
                foreground_color_1 = App.clientdetails.foreground_color_1
            };
            DataContext = d;
            Resource_Name.Text = resource_name;
            Resource_Image.Source = Image_Source;
            this.result_date = result_date;

            // Both times must be positive; if either is zero or negative, both lines are blanked.
            if (Start_Date > 0 && End_Date > 0)
            {
                // The UTC instant is shifted by 5 hours 30 minutes while the offset stays +00:00,
                // so only the printed clock time moves. For example, 0 seconds would print as "01
                // Jan 1970 05:30 AM".
                this.Start_Date.Text = "Test Starts : " + DateTimeOffset.FromUnixTimeSeconds(Start_Date).AddHours(5).AddMinutes(30)
                    .ToString("dd MMM yyyy hh:mm tt");
                this.End_Date.Text = "Test Ends : " + DateTimeOffset.FromUnixTimeSeconds(End_Date).AddHours(5).AddMinutes(30)
                    .ToString("dd MMM yyyy hh:mm tt");
            }
            else
            {
                this.Start_Date.Text = "";
                this.End_Date.Text = "";
            }
            Set_Buttond_According_To_End_Time(state, is_reattempt, result_date, End_Date);

            // Only the exact string "0" shows "Upload"; every other value, including an empty
            // string, shows "View".
            if (attempt == "0")
            {
                Upload_Paper.Content = "Upload";
            }
            else
            {
                Upload_Paper.Content = "View";
            }
        }
        private void Set_Buttond_According_To_End_Time(string state, long is_reattempt, string result_date, long end_Date)
        {
            var After = DateTimeOffset.FromUnixTimeSeconds(end_Date).AddHours(5).AddMinutes(30);
            var server_time = App.Server_Time;
            // result_date must hold a number: long.Parse throws on an empty or non-numeric string,
            // and the constructor does not catch it.
            var result_time = DateTimeOffset.FromUnixTimeSeconds(long.Parse(result_date)).AddHours(5).AddMinutes(30);
        }

        public event EventHandler View_Answers;
        public event EventHandler Upload_Answer;
        public event EventHandler Paper_click;
        public event EventHandler Show_result;

        private void Attempt_Click(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// The event is raised before closing, so handlers run while the window is still open.
        /// </summary>
        private void Learn_Click(object sender, RoutedEventArgs e)
        {
            (View_Answers as EventHandler)?.Invoke(this, e);
            base.Close();
        }
        /// <summary>
        /// Raises the same event as Marks_Click, but then closes the window.
        /// </summary>
        private void Practice_Click(object sender, RoutedEventArgs e)
        {
            (Show_result as EventHandler)?.Invoke(this, e);
            base.Close();
        }

        private void Close_MouseDown(object sender, MouseButtonEventArgs e)
        {
            base.Close();
        }

        private void Show_Result_Click(object sender, RoutedEventArgs e)
        {
        }
        private void Paper_Click(object sender, RoutedEventArgs e)
        {
            (Paper_click as EventHandler)?.Invoke(this, e);
        }

        /// <summary>
        /// Unlike the other handlers, this passes the clicked button as sender rather than the
        /// window.
        /// </summary>
        private void Upload_Paper_Click(object sender, RoutedEventArgs e)
        {
            (Upload_Answer as EventHandler)?.Invoke(sender, e);
            if (App.upload_check)
            {
                Upload_Paper.Content = "View";
            }
            else
            {
                Upload_Paper.Content = "Upload";
            }
        }

        /// <summary>
        /// Raises Show_result but leaves the window open.
        /// </summary>
        private void Marks_Click(object sender, RoutedEventArgs e)
        {
            (Show_result as EventHandler)?.Invoke(this, e);
        }

        private void Answer_key_Click(object sender, RoutedEventArgs e)
        {
            (View_Answers as EventHandler)?.Invoke(this, e);
        }
    }
}
