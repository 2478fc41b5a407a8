/*
 * Builds a chat bubble for one message. It fills in the user name, the time, the message text and
 * a profile initial. The bubble's shape marks which side sent the message, and the user's own
 * messages are tinted with the client's complementary colour. Clicking the grid raises
 * openWebViewURL for the hosting code to handle, and clicking the image opens the control's
 * context menu.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WelneNia.Models;

namespace WelneNia.Chat_folder
{
    /// <summary>
    /// Interaction logic for Chats_weblink_displayer.xaml
    /// </summary>
    public partial class Chats_weblink_displayer : UserControl
    {
        public Chats_weblink_displayer(string user_name, string message_time, string message, bool Self_Message, string Msg_Key, string pin_value, string user_ID,MessageDisplayerInfo msg_info)
        {
            InitializeComponent();
            User_Name.Text = user_name;
            Message.Text = message;
            Messasge_Time.Text = message_time;

            // The profile initial is the first character of the name; an empty name throws
            // ArgumentOutOfRangeException here.
            Profile_letter.Text = user_name.Substring(0, 1);


            // A message from someone else keeps its bottom-left corner square, and the user's own
            // message keeps its bottom-right corner square.
            if (Self_Message == false)
            {
                Message_border.CornerRadius = new CornerRadius(10, 10, 10, 0);
            }
            else
            {

            Message_border.CornerRadius = new CornerRadius(10, 10, 0, 10);



               // BrushConverter parses the client's colour string into a brush used as the bubble
               // background.
               SolidColorBrush BackgroundColour = (SolidColorBrush)new BrushConverter().ConvertFrom(App.clientdetails.complementary_color);
                Message_border.Background = BackgroundColour;
            }


        }

       
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            
        }
        /// <summary>
        /// Raised on a grid click so that the host can open the link.
        /// </summary>
        public event EventHandler openWebViewURL;

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (openWebViewURL != null)
            {
                openWebViewURL(this, e);
            }
        }

        private void Reply_message_Click(object sender, RoutedEventArgs e)
        {

            }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Any exception while opening the menu is caught and ignored.
                this.contextmenu.Focusable = false;
                contextmenu.IsOpen = true;
            }
            catch
            {
                  }
        }
    }
}
