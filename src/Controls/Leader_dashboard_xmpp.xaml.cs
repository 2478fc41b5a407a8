/*
 * Builds a leaderboard view from a ranked list. The first three entries fill fixed podium labels,
 * and every later entry becomes a Poll_each_user_xmpp row in Rank_Stackpanel1. One constructor
 * takes leadData and always shows times. The other takes websocket poll Datum items and, depending
 * on viewAllLeaderboard, either shows correct-answer counts with the current user's podium card
 * recoloured, or shows times with the close button visible. Clicking the close border raises
 * close_click to its subscribers.
 */
using System;
using System.Collections.Generic;
using static WelneNia.Models.LeaderBoardModals;
using WelneNia.Properties;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Leader_dashboard_xmpp.xaml
    /// </summary>
    public partial class Leader_dashboard_xmpp : UserControl
    {
        /// <summary>
        /// Written only by the second constructor, once per row, so afterward it holds the last
        /// row's text. The first constructor uses a local of the same name instead.
        /// </summary>
        public string formattedTime = "";

        /// <summary>
        /// default Leaderboard Scroll Bar
        /// </summary>
        public Leader_dashboard_xmpp(List<leadData> leaddata)
        {
            // The list must hold at least three entries, since indexes 0 to 2 are read directly;
            // fewer throws ArgumentOutOfRangeException from the list indexer.
            InitializeComponent();
            this.student_name_1st_Rank.Content = leaddata[0].Name;
            this.student_name_2nd_Rank.Content = leaddata[1].Name;
            this.student_name_3rd_Rank.Content = leaddata[2].Name;
            Rank_Stackpanel1.Children.Clear();
            // Rows start at index 3, and the rank text is the position plus one with a fixed
            // suffix, so index 3 becomes "4th".
            for (int i = 3; i <= leaddata.Count - 1; i++)
            {
                var ldata = leaddata[i];
                // Pads single-digit values with a zero: 7 gives "00:07", 42 gives "00:42".
                string formattedTime = ldata.timetaken < 10 ? "00:0" + ldata.timetaken.ToString() : "00:" + ldata.timetaken.ToString();
                var poll_each_user_xmpp = new Poll_each_user_xmpp((i + 1).ToString() + "th", ldata.Name, formattedTime, ldata.user_id);
                Rank_Stackpanel1.Children.Add(poll_each_user_xmpp);
            }
        }

        public Leader_dashboard_xmpp(List<WelneNia.Models.websocket_Poll_Model.Datum> leaddata, bool viewAllLeaderboard)
        {
            InitializeComponent();
            this.student_name_1st_Rank.Content = leaddata[0].name;
            this.student_name_2nd_Rank.Content = leaddata[1].name;
            this.student_name_3rd_Rank.Content = leaddata[2].name;

            Rank_Stackpanel1.Children.Clear();
            if (viewAllLeaderboard)
            {
                // Highlights the podium card whose user_id text equals the stored USER_ID. Its
                // border takes the client primary colour and both its labels take
                // foreground_color_1, while the other podium cards keep their XAML styling.
                this.closebutton.Visibility = Visibility.Hidden;
                (Border, Label, Label)[] tupples = new[] { (Main_Body_Shadow_Effect1, student_name_1st_Rank, studenttext1), (Main_Body_Shadow_Effect2, student_name_2nd_Rank, studenttext2), (Main_Body_Shadow_Effect3, student_name_3rd_Rank, studenttext3) };
                for (int i = 0; i < tupples.Length; i++)
                {
                    if (leaddata.Count > i)
                    {
                        if (leaddata[i].user_id.ToString() == Settings.Default.USER_ID)
                        {
                            tupples[i].Item1.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(App.clientdetails.primarycolor));
                            tupples[i].Item2.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(App.clientdetails.foreground_color_1));
                            tupples[i].Item3.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(App.clientdetails.foreground_color_1));
                        }
                    }
                }
            }
            else
            {
                this.closebutton.Visibility = Visibility.Visible;
            }

            // The column header is set inside the loop, so with three or fewer entries it keeps
            // its XAML text.
            for (int i = 3; i <= leaddata.Count - 1; i++)
            {
                var ldata = leaddata[i];
                if (viewAllLeaderboard)
                {
                    formattedTime = ldata.correct_count;

                    this.timecol.Text = "Total correct Answered";
                }
                else
                {
                    formattedTime = ldata.timetaken < 10 ? "00:0" + ldata.timetaken.ToString() : "00:" + ldata.timetaken.ToString();
                    this.timecol.Text = "Time";
                }
                var poll_each_user_xmpp = new Poll_each_user_xmpp((i + 1).ToString() + "th", ldata.name, formattedTime, ldata.user_id);
                Rank_Stackpanel1.Children.Add(poll_each_user_xmpp);
            }
        }

        private void ColorChange()
        {
            student_name_2nd_Rank.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(App.clientdetails.foreground_color_1));

        }

        private void StackPanel_Scroll(object sender, ScrollEventArgs e)
        {

        }
        public event EventHandler close_click;

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Passes this control as sender and null as the event data.
            this.close_click.Invoke(this, null);
        }
    }
}
