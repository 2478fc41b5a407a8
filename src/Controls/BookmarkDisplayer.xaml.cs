/*
 * Shows one bookmark's time and message text and binds to a new Client_details built from the
 * app-wide colours and logo in App.clientdetails. Removal is left to whoever handles
 * Delete_Bookmark.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WelneNia.Models;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Bookmark_Displayer.xaml
    /// </summary>
    public partial class Bookmark_Displayer : UserControl
    {
        public Bookmark_Displayer(string Time, string Message)
        {
            InitializeComponent();
            DataContext = new Models.Client_details
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath,
                complementary_color = App.clientdetails.complementary_color,
            };
            Time_Txt.Text = Time;
            Bookmark_Message.Text = Message;
        }

        /// <summary>
        /// Raised by Delete_Click with this control as sender and empty args; the control does not
        /// remove itself, so a subscriber has to do it.
        /// </summary>
        public event EventHandler? Delete_Bookmark;

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            Delete_Bookmark?.Invoke(this, EventArgs.Empty);
        }
    }
}
