/*
 * Shows one chat message with its sender, its time and a pin toggle. The constructor shapes the
 * bubble by sender and parses a pin string made of a user id, an underscore and a flag. The pin
 * icon shows only when the flag is "1" and the pin belongs to this message's user. Pin_click
 * toggles the pinned state based on the pin icon's visibility, adjusts the shared App pin counters
 * and raises PinClick so an owner can react.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WelneNia.Models;



namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Message_Displayer.xaml
    /// </summary>
    public partial class Message_Displayer : UserControl
    {
        public string pinUserID;
        public string finalp;
        public string pin_value;
        public string pin;
        public string Msgkey;
        public string userID;
        public MessageDisplayerInfo msgInfo;

        public Message_Displayer(string user_name, string message_time, string message, bool Self_Message, string Msg_Key, string pin_value, string user_ID, MessageDisplayerInfo msg_info)
        {
            InitializeComponent();

            this.User_Name.Text = user_name;
            this.Message.Text = message;
            this.Messasge_Time.Text = message_time;
            this.msgInfo = msg_info;
            this.Msgkey = Msg_Key;
            this.userID = user_ID;


            if (Self_Message)
            {
                // Own messages square off the bottom-right corner, while other users' messages
                // square off the bottom-left.
                this.Main_Area.CornerRadius = new System.Windows.CornerRadius(15, 15, 0, 15);

            }
            else
            {
                Main_Area.CornerRadius = new System.Windows.CornerRadius(15, 15, 15, 0);

            }

            pin = pin_value;
            if (!string.IsNullOrWhiteSpace(pin))
            {
                if (pin.Contains("_"))
                {
                    int underscoreIndex = pin.IndexOf('_');
                    // Both parts must be non-empty: "42_1" gives pinUserID "42" and finalp "1",
                    // while "_1" or "42_" leaves both null, so the message shows as unpinned.
                    if (underscoreIndex > 0 && underscoreIndex < pin.Length - 1)
                    {
                        pinUserID = pin.Substring(0, underscoreIndex);
                        finalp = pin.Substring(underscoreIndex + 1);
                    }
                }
            }
            if (finalp == "1" && pinUserID == userID)
            {
                pin_it.Header = "UnPin";
            }
            else
            {
                pin_picture.Visibility = Visibility.Hidden;
            }

            // The menu button follows msg_info.Self_Message, not the Self_Message parameter.
            if (msg_info.Self_Message == true) menu_button.Visibility = Visibility.Visible; else menu_button.Visibility = Visibility.Collapsed;


        }



        public event System.EventHandler PinClick;

        private void Pin_click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (pin_picture.Visibility == Visibility.Hidden)
            {
                // Pinning is refused when App.pinnvvallue is above 1, while unpinning always
                // proceeds and decrements it.
                if (App.pinnvvallue > 1)
                {
                    MessageBox.Show("Not allowed");
                }
                else
                {
                    App.unpinnvvallue = 1;
                    pin_value = "1";
                    pin_picture.Visibility = Visibility.Visible;
                    pin_it.Header = "UnPin";
                    PinClick?.Invoke(this, e);
                }
            }
            else
            {
                App.pinnvvallue--;
                App.unpinnvvallue = 0;
                pin_value = "0";
                pin_it.Header = "Pin";
                pin_picture.Visibility = Visibility.Hidden;
                PinClick?.Invoke(this, e);
            }
        }
    }
}
