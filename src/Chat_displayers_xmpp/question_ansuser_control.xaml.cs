/*
 * Shows one question entry with an optional downloaded image, an upvote count and a like/unlike
 * toggle. The constructor starts the image download, with the client logo as the fallback. It
 * shows the count only when the session state is "publishCompletedDoubt", and it puts the Datum1
 * record on three images as their Tag. Clicking the toggle adds or removes an upvoteData entry,
 * keyed by position, in the shared App.Position_list. After App.Unpvotes_Attempted is set, the
 * toggle only shows a message chosen by the session state. Clicking the item image opens the
 * picture in a modal Web_Link_Viewer.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using SocketIOClient;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using WelneNia.Models;
using static WelneNia.Models.websocket_Poll_Model;

namespace WelneNia.Chat_displayers_xmpp
{
    /// <summary>
    /// Interaction logic for Question_AnsUser_Control.xaml
    /// </summary>
    public partial class Question_AnsUser_Control : UserControl
    {
        /// <summary>
        /// Session state string from the constructor; Image_MouseDown compares it with
        /// "publishCompletedDoubt", "unPublishDoubt" and "publishDoubt" to choose a message.
        /// </summary>
        public string upvotes_status;
        /// <summary>
        /// Set to false while the image viewer dialog is open and back to true after the dialog
        /// closes.
        /// </summary>
        public bool Topmost { get; private set; }

        public Question_AnsUser_Control(string image, string upvotes, Datum1 data,string upvote_state)
        {
            InitializeComponent();

            // With a null URL no download starts, and Item_Image gets no source from this code.
            if (image != null)
            {
                // LoadImageAsync is async void, so the constructor returns before the download
                // finishes and the image appears later.
                LoadImageAsync(image);
            }
            upvotes_status = upvote_state;
            
            

            // For any state other than "publishCompletedDoubt", the count is shown blank.
            if(upvote_state== "publishCompletedDoubt")
            {
                upvote.Text = upvotes;
            }
            else
            {
                upvote.Text = "";
            }


            // Each image carries the Datum1 record so that the click handlers can read its
            // position and image URL from the sender.
            Item_Image.Tag = data;
            like.Tag = data;
            unlike.Tag  = data;


        }

        /// <summary>
        /// Any failure, from the network or from decoding, is caught and replaced with the client
        /// logo loaded from resources.
        /// </summary>
        private async void LoadImageAsync(string imageUrl)
        {
            try
            {
                BitmapImage bitmapImage = await DownloadImageAsync(imageUrl);
                this.Item_Image.Source = bitmapImage;
            }
            catch (Exception e)
            {
                BitmapImage bitmapImage = Helper.GetImageFromResource(App.clientdetails.logopath);
                this.Item_Image.Source = bitmapImage;
            }
        }

        private async Task<BitmapImage> DownloadImageAsync(string imageUrl)
        {
            using (HttpClient client = new HttpClient())
            {
                byte[] imageBytes = await client.GetByteArrayAsync(imageUrl);

                BitmapImage image = new BitmapImage();
                using (MemoryStream stream = new MemoryStream(imageBytes))
                {
                    stream.Position = 0;
                    image.BeginInit();
                    image.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                    // OnLoad reads every byte during EndInit, so the MemoryStream can be disposed
                    // right after without losing the image.
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.UriSource = null;
                    image.StreamSource = stream;
                    image.EndInit();
                }
                // Freezing makes the bitmap read-only, so it can be used from any thread.
                image.Freeze();

                return image;
            }
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Until the upvotes have been attempted, a click only flips the local toggle and
            // updates App.Position_list.
            if (App.Unpvotes_Attempted == false)
            {
                // When unlike is visible, the click records an upvote: it stores the item's
                // position and the text currently shown as the count.
                if (unlike.Visibility == Visibility.Visible)
                {
                    like.Visibility = Visibility.Visible;
                    unlike.Visibility = Visibility.Hidden;
                    var Data_res = ((sender as Image).Tag as Datum1);

                    upvoteData Position = new upvoteData();
                    Position.Position = Data_res.position;
                    Position.upvotes = upvote.Text;
                    App.Position_list.Add(Position);

                }
                else
                {
                    like.Visibility = Visibility.Hidden;
                    unlike.Visibility = Visibility.Visible;
                    Image img = sender as Image;
                    var Data_res = (img.Tag as Datum1);

                    // Find returns the first entry with a matching position, or null, in which
                    // case the list is left unchanged.
                    upvoteData Position = App.Position_list.Find(p => (p.Position == Data_res.position));
                    if (Position != null)
                    {
                        App.Position_list.Remove(Position);

                    }

                }
            }
            else
            {
                // Example: with the state "publishCompletedDoubt" and Attempted_Upvotes_Count
                // true, the message is "ended". With "publishDoubt" or "unPublishDoubt", the
                // message is "already Submitted" whatever the flag is.
                if ((App.Attempted_Upvotes_Count == true && (upvotes_status == "publishCompletedDoubt")) || (upvotes_status == "unPublishDoubt") || (upvotes_status == "publishDoubt"))
                {
                    if(upvotes_status =="publishCompletedDoubt")
                    {
                        MessageBox.Show("Doubt session has been ended.");
                    }
                    else
                    {
                        MessageBox.Show("Doubts already Submitted.");
                    }
                }
                else
                {
                    // This is reached only for states outside the first condition;
                    // "publishCompletedDoubt" with the flag false shows "ended", and the remaining
                    // states show nothing.
                    if((App.Attempted_Upvotes_Count == false && (upvotes_status == "publishCompletedDoubt")) || upvotes_status == "unPublishDoubt")
                    {
                        MessageBox.Show("Doubt session has been ended.");

                    }
                }
            }

        }

        private void Item_Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var Data_res = ((sender as Image).Tag as Datum1);
            if(Data_res != null)
            {
                
                // ShowDialog blocks until the viewer closes, and only then is Topmost set back to
                // true.
                Web_Link_Viewer web_viewer = new Web_Link_Viewer("",Data_res.image,false);
                web_viewer.Topmost= true;
                this.Topmost = false;
                web_viewer.ShowDialog();
                this.Topmost= true;

            }
         
        }
    }
}
