/*
 * Shows an image chat message as a bubble with sender name, time, and corners shaped by the
 * sending side. The image is downloaded once into a per-user cache file and then loaded from disk;
 * clicking it opens a modal viewer on that file. A pin string of the form user_flag decides
 * whether the pin icon shows. The pin menu item toggles that icon, updates app-wide counters and
 * raises PinClick. A PDF click raises openpdffile and blocks further clicks for one second.
 */
using System;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace WelneNia.Controls
{
    public partial class Imagedisplayer : UserControl
    {
        /// <summary>
        /// Holds the viewer while its modal dialog is open and is null otherwise.
        /// </summary>
        Window Current_Open_Window = null;
        public string pinUserID;
        public string finalp;
        /// <summary>
        /// Set to "1" or "0" by Pin_click for PinClick listeners. The constructor's pin_value
        /// argument goes to pin instead.
        /// </summary>
        public string pin_value;
        public string pin;
        public string Msgkey;
        public string userID;
        public Models.MessageDisplayerInfo msgInfo;
        public string fileNameWithoutExtension;
        public event EventHandler PinClick;

        public Imagedisplayer(string user_name, string message_time, string message, bool Self_Message, string Msg_Key, string pin_value, string user_ID, Models.MessageDisplayerInfo msg_info)
        {
            InitializeComponent();
            User_Name.Text = user_name;
            var item = msg_info.Message;
            fileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(item);
            Messasge_Time.Text = message_time;
            msgInfo = msg_info;
            Main_Area.CornerRadius = Self_Message ? new CornerRadius(15, 15, 0, 15) : new CornerRadius(15, 15, 15, 0);
            Msgkey = Msg_Key;
            userID = user_ID;
            try
            {
                pin = pin_value;

                // For example, "42_1" gives pinUserID "42" and finalp "1". A value without an
                // underscore throws on strArr[1]; the catch leaves finalp null, and the icon is
                // hidden below.
                if (pin != null)
                {
                    var strArr = pin.Split('_');
                    finalp = strArr[1];
                    pinUserID = strArr[0];
                }
            }
            catch (Exception)
            {
            }

            // The icon shows only when the flag is "1" and the pin's user equals this message's
            // user ID. For example, "42_1" with user "42" shows it and renames the menu item,
            // while "42_0" or user "7" hides it.
            if (finalp != "1" || pinUserID != userID)
            {
                pin_picture.Visibility = Visibility.Hidden;
            }
            else
                pin_it.Header = "UnPin";

            if (!msg_info.Self_Message)
                menu_button.Visibility = Visibility.Collapsed;
            else
                menu_button.Visibility = Visibility.Visible;

            // The download runs synchronously inside the constructor, so the control is built only
            // after it finishes or fails. On failure Source is null.
            Image.Source = LoadImageFromURL(msgInfo.Message);
        }

        /// <summary>
        /// The current icon visibility is the pin state. Pinning is refused while App.pinnvvallue
        /// is above 1, and unpinning decrements it. Both branches set the header, pin_value and
        /// App.unpinnvvallue before raising PinClick.
        /// </summary>
        private void Pin_click(object sender, RoutedEventArgs e)
        {

            if (pin_picture.Visibility == Visibility.Hidden)
            {
                if (App.pinnvvallue > 1)
                {
                    MessageBox.Show("Not allowed", "", MessageBoxButton.OK);
                    return;
                }
                App.unpinnvvallue = 1;
                pin_value = "1";
                pin_picture.Visibility = Visibility.Visible;
                pin_it.Header = "UnPin";
                PinClick?.Invoke(this, e);
            }
            else if (pin_picture.Visibility == Visibility.Visible)
            {
                App.pinnvvallue--;
                App.unpinnvvallue = 0;
                pin_value = "0";
                pin_it.Header = "Pin";
                pin_picture.Visibility = Visibility.Hidden;
                PinClick?.Invoke(this, e);
            }


        }

        public event EventHandler openpdffile;

        private async void PDFMouseDown(object sender, MouseButtonEventArgs e)
        {
            Grid control = sender as Grid;
            // Hit testing stays off for one second, so repeated clicks in that time raise
            // openpdffile once.
            control.IsHitTestVisible = false;
            openpdffile?.Invoke(this, e);
            await System.Threading.Tasks.Task.Delay(1000);
            control.IsHitTestVisible = true;
        }

        /// <summary>
        /// The file is LocalApplicationData\WelneNia\&lt;UserID&gt;_&lt;name&gt;.jpg. For example,
        /// user "7" and ".../photo.png" give 7_photo.jpg. The extension is always .jpg, and files
        /// with the same name from one user share an entry.
        /// </summary>
        private string FileName => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\WelneNia\" + msgInfo.UserID + "_" + fileNameWithoutExtension + ".jpg";
        /// <summary>
        /// Downloads only when the cache file is missing, creating the folder first. Later calls
        /// reuse the file whatever the URL. Any exception returns null.
        /// </summary>
        private BitmapImage LoadImageFromURL(string URL)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    if (!File.Exists(FileName))
                    {
                        FileInfo file1 = new FileInfo(FileName);

                        if (!file1.Directory.Exists)
                        {
                            file1.Directory.Create();
                        }

                        client.DownloadFile(URL, FileName);
                    }

                    var image = new BitmapImage();
                    image.BeginInit();
                    image.UriSource = new Uri(FileName);
                    image.EndInit();
                    return image;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // ShowDialog blocks, so Current_Open_Window is set only while the viewer is open.
            Image_Displayer win = new Image_Displayer("", msgInfo.Message, FileName);
            win.Topmost = true;
            Current_Open_Window = win;
            win.ShowDialog();
            Current_Open_Window = null;
        }
    }
}
