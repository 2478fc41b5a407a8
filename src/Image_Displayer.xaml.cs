using System;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Image_Displayer.xaml
    /// </summary>
    public partial class Image_Displayer : Window
    {
        private string _Image_URL;
        public string Image_URL { get
            {
                return _Image_URL;
            }
            set
            {
                _Image_URL = value;
                // An empty or whitespace URL only stores the value. Nothing is downloaded or
                // shown.
                if(!string.IsNullOrWhiteSpace(value))
                {
                    try
                    {
                        if (!new System.IO.FileInfo(Photo_Saving_URL).Directory.Exists)
                            new System.IO.FileInfo(Photo_Saving_URL).Directory.Create();

                        // The cached file is reused unless it is missing or zero bytes long, which
                        // is treated as a failed earlier download.
                        if(!File.Exists(Photo_Saving_URL) || new System.IO.FileInfo(Photo_Saving_URL).Length == 0)
                        {
                            try
                            {
                                using (WebClient client = new WebClient())
                                {
                                    client.DownloadFileCompleted += Client_DownloadFileCompleted;
                                    client.DownloadFileAsync(new Uri(_Image_URL), Photo_Saving_URL);
                                }
                            }
                            catch (Exception) { }
                        }    
                        else
                        {
                            BitmapImage bmp = new BitmapImage(new System.Uri(Photo_Saving_URL));
                            Image_To_Display.Source = bmp;
                        }
                    }
                    catch { }
                }    
            }
        }

        /// <summary>
        /// Runs whether the download succeeded or not. After a 1 s delay it shows the file only if
        /// it exists.
        /// </summary>
        private void Client_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Error != null || e.Cancelled)
            {
                try { File.Delete(Photo_Saving_URL); } catch { }
                return;
            }
            WelneNia.Delay_Executer Delayed_Executer = new WelneNia.Delay_Executer()
            {
                Intervel = TimeSpan.FromSeconds(1)
            };
            Delayed_Executer.Delayed_Worker += delegate (object source, EventArgs args)
            {
                // Dispatcher.Invoke makes sure Image_To_Display is updated on the UI thread.
                Dispatcher.Invoke(new Action(() =>
                { 
                    try
                    {
                        if (System.IO.File.Exists(Photo_Saving_URL))
                        {
                            BitmapImage bmp = new BitmapImage(new System.Uri(Photo_Saving_URL));
                            Image_To_Display.Source = bmp;
                        }
                    }
                    catch { }
                }));
            };
            Delayed_Executer.Start();
        }

        string Photo_Saving_URL = "";

        public Image_Displayer(string title, string Image_URL, string Photo_Saving_URL)
        {
            // Must be set before Image_URL, because that setter reads Photo_Saving_URL.
            this.Photo_Saving_URL = Photo_Saving_URL;

            InitializeComponent();
            Title.Text = title;
            // Assigned after InitializeComponent because the setter writes to Image_To_Display.
            this.Image_URL = Image_URL;
           
        }

        private void Window_Activated(object sender, EventArgs e)
        {
        }

        private void Close_MouseDown(object sender, MouseButtonEventArgs e)
        {
            base.Close();
        }
    }
}
