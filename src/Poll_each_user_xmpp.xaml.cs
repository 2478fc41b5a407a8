/*
 * Fills one leaderboard row with rank, name and time taken, highlighting it in the client's theme
 * colors when userid matches the saved user id, and in white and black otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Poll_each_user_xmpp.xaml
    /// </summary>
    public partial class Poll_each_user_xmpp : UserControl
    {
        public Poll_each_user_xmpp(string rank, string name, string timetaken, int userid)
        {
            InitializeComponent();
            self_name.Text = name;
            Poll_rank.Text = rank.ToString();
            Timetaken.Text = timetaken;


            // The int id is turned into a string to compare with the string setting, so 42 matches
            // only the setting "42".
            if(userid.ToString() == Properties.Settings.Default.USER_ID)
            {
                Main_Body.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(App.clientdetails.primarycolor));
                Main_Body.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ABABAB"));
                self_name.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(App.clientdetails.foreground_color_1));
                Poll_rank.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(App.clientdetails.foreground_color_1));
                Timetaken.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(App.clientdetails.foreground_color_1));
            }
            else
            {
                Main_Body.Background = new SolidColorBrush(Colors.White);
                // The grey border is the same in both branches; only the background and text
                // colors differ.
                Main_Body.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ABABAB"));
                self_name.Foreground = new SolidColorBrush(Colors.Black);
                Poll_rank.Foreground = new SolidColorBrush(Colors.Black);
                Timetaken.Foreground = new SolidColorBrush(Colors.Black);
            }
        }
    }
}
