/*
 * Builds one chat message bubble from the sender name, time, text and pin string, and shows or
 * hides the pin icon and the menu button. Clicking the pin item flips the bubble between pinned
 * and unpinned, updates the shared App pin counters and raises PinClick. A mouse press on the web
 * view area raises openWebViewURL. The bubble itself acts on neither event.
 */
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using WelneNia.Models;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for WebViewDisplayer.xaml
    /// </summary>
    public partial class WebViewDisplayer : UserControl
    {
        /// <summary>
        /// Messages Displayer lotted on the Messages Panel Window.
        /// </summary>
        /// <param name="user_name">Name of the user</param>
        /// <param name="message_time">Time of the Message</param>
        /// <param name="message">raw message to display</param>
        /// <param name="Self_Message">if message belong to self user or not?</param>
        public WebViewDisplayer(string user_name, string message_time, string message, bool Self_Message, string Msg_Key, string pin_value, string user_ID, WelneNia.Models.MessageDisplayerInfo msg_info)
        {
            InitializeComponent();
            User_Name.Text = user_name;
            Message.Text = message;
            Messasge_Time.Text = message_time;
            msgInfo = msg_info;
            // Own messages get a square bottom-right corner and others a square bottom-left
            // corner, so the bubble points toward its sender's side.
            Main_Area.CornerRadius = Self_Message ? new CornerRadius(15, 15, 0, 15) : new CornerRadius(15, 15, 15, 0);
            Msgkey = Msg_Key;
            userID = user_ID;
            try
            {
                pin = pin_value;
                // The pin string is "<userId>_<flag>", so "42_1" gives pinUserID "42" and finalp
                // "1". With no underscore, value[1] throws, and with a null pin, Split throws.
                // Either exception is swallowed and finalp stays null.
                string[] value = pin.Split('_');
                finalp = value[1];
                pinUserID = value[0];
            }
            catch (Exception) { }
            // The icon shows only when the flag is "1" and the pinning user is this bubble's user.
            // Any failed parse therefore leaves the message shown as unpinned.
            if (finalp != "1" || pinUserID != userID)
            {
                pin_picture.Visibility = Visibility.Hidden;
            }
            else
            {
                pin_it.Header = "UnPin";
            }
            if (!msg_info.Self_Message)
            {
                menu_button.Visibility = Visibility.Collapsed;
            }
            else
            {
                menu_button.Visibility = Visibility.Visible;
            }
        }

        public string pinUserID;
        public string finalp;
        public string pin_value;

        public string pin;
        public string Msgkey;
        public string userID;
        public MessageDisplayerInfo msgInfo;
        public event EventHandler PinClick;
        /// <summary>
        /// Pin icon visibility is the only pin state this method reads. pin_value records the
        /// toggled state as "1" or "0", while pin keeps the string given to the constructor.
        /// </summary>
        private void Pin_click(object sender, RoutedEventArgs e)
        {
            if (pin_picture.Visibility == Visibility.Hidden)
            {
                // Pinning is refused once the shared App.pinnvvallue count exceeds 1. This branch
                // does not change that count.
                if (App.pinnvvallue > 1) { MessageBox.Show("Not allowed"); return; }
                App.unpinnvvallue = 1;
                pin_value = "1";
            pin_picture.Visibility = Visibility.Visible;
            pin_it.Header = "UnPin";
            if (PinClick != null)
            {
                PinClick.Invoke(this, e);
            }

        }
            else if (pin_picture.Visibility == Visibility.Visible)
        {
            // Unpinning lowers the shared pin count before listeners are told.
            App.pinnvvallue = App.pinnvvallue - 1;
            App.unpinnvvallue = 0;
            pin_value = "0";
            pin_it.Header = "Pin";
            pin_picture.Visibility = Visibility.Hidden;
            if (PinClick != null)
            {
                    PinClick.Invoke(this, e);
            }

        }
}
        /// <summary>
        /// Raised with this bubble as sender, so a handler can read Msgkey, userID or msgInfo from
        /// it.
        /// </summary>
        public event EventHandler openWebViewURL;
        private void WebViewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if(openWebViewURL != null)
            {
                openWebViewURL.Invoke(this, e);
            }
        }
    }
}
