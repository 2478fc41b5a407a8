/*
 * Shows a titled resource with an image that is cached on disk at a local path given by the
 * caller. If a non-empty file already exists at that path it is loaded directly. Otherwise the
 * remote image is downloaded asynchronously to that path and shown once the download completes.
 * The local path must be set before Item_Image_URL, which is why the constructor assigns
 * Photo_Saving_URL first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace WelneNia.Controls
{
    /// <summary> 
         /// Interaction logic for Resource_Displayer.xaml
         /// </summary>
    public partial class Resource_Displayer : UserControl
    {
        DispatcherTimer Live_Blinker_Timer = new DispatcherTimer();

        private string _Title;
        private string _Item_Image_URL;
        private string Photo_Saving_URL = "";

        public string Title
        {
            set
            {
                _Title = value;
                Resource_Title.Text = value;
            }
            get { return _Title; }
        }
        public string Item_Image_URL
        {
            set
            {
                _Item_Image_URL = value;
                if (!String.IsNullOrWhiteSpace(value))
                {
                    try
                    {
                        // Creates the parent folder of the cache path so that the download has
                        // somewhere to write.
                        if (!new System.IO.FileInfo(Photo_Saving_URL).Directory.Exists)
                        {
                            new System.IO.FileInfo(Photo_Saving_URL).Directory.Create();
                        }
                        // A zero-length file counts as missing and triggers a fresh download.
                        if (!System.IO.File.Exists(Photo_Saving_URL) || new System.IO.FileInfo(Photo_Saving_URL).Length == 0)
                        {
                            try
                            {
                                using (System.Net.WebClient client = new System.Net.WebClient())
                                {
                                    client.DownloadFileCompleted += Client_DownloadFileCompleted;
                                    // The download reads the URL back through the Item_Image_URL
                                    // getter, which already holds the new value because the field
                                    // is assigned at the top of the setter.
                                    client.DownloadFileAsync(new Uri(Item_Image_URL), Photo_Saving_URL);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else
                        {
                            BitmapImage bitmap = new BitmapImage(new Uri(Photo_Saving_URL));
                            Resource_Image.Source = bitmap;
                            Image_Mask_BG.ImageSource = bitmap;
                        }
                    }
                    catch
                    {

                    }
                }
            }
            get { return _Item_Image_URL; }
        }

        private void Client_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // A failed or cancelled download deletes whatever was written, so the next attempt
            // does not reuse a partial file. A zero-length leftover would also be downloaded
            // again.
            if (e.Error != null || e.Cancelled)
            {
                try { System.IO.File.Delete(Photo_Saving_URL); } catch { }
                return;
            }
            // The image is loaded after a one-second Delay_Executer interval rather than
            // immediately.
            Delay_Executer DE = new Delay_Executer();
            DE.Intervel = TimeSpan.FromSeconds(1);
            DE.Delayed_Worker += delegate (object Delayer_Sender, EventArgs Delayer_e) {
                // Dispatcher.Invoke runs the update on the control's UI thread, the only thread
                // allowed to set the Image sources.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        if (System.IO.File.Exists(Photo_Saving_URL))
                        {
                            BitmapImage bitmap = new BitmapImage(new Uri(Photo_Saving_URL));
                            Resource_Image.Source = bitmap;
                            Image_Mask_BG.ImageSource = bitmap;
                        }
                    }
                    catch
                    {
                    }
                }));
            };
            DE.Start();
        }

        public Resource_Displayer(string Title, string Image_URL, string Local_Image_URL)
        {
            InitializeComponent();
            this.DataContext = new Models.Client_details()
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath
            };
            // Must precede the Item_Image_URL assignment below, whose setter reads this path.
            Photo_Saving_URL = Local_Image_URL;
            this.Title = Title;
            this.Item_Image_URL = Image_URL;
        }
    }
}
