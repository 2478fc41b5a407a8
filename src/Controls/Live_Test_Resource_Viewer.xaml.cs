/*
 * Displays one live-test resource card with a title, course name, thumbnail, start and end times,
 * a blinking live marker, a lock marker and a countdown to the start. The constructor fills the
 * card. Through the Item_Image_URL setter it either loads a cached image from the local path,
 * downloads the image there first, or shows a bundled icon chosen by the local-path string.
 * Unix-second timestamps become display times shifted by a fixed 5 hours 30 minutes and are
 * compared against App.Server_Time. A live card runs a blink timer, and a card whose end is still
 * ahead runs a countdown timer that stops once the start time is reached.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using WelneNia.Models;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Live_Test_Resource_Viewer.xaml
    /// </summary>
    public partial class Live_Test_Resource_Viewer : UserControl
    {
        string _Title;
        string _Item_Image_URL;
        DateTimeOffset _End_Time;

        /// <summary>
        /// Holds the end time already shifted by 5 hours 30 minutes; the constructor writes the
        /// backing field directly rather than going through this setter.
        /// </summary>
        public DateTimeOffset End_Time
        {
            get { return _End_Time; }
            set { _End_Time = value; }
        }

        public string Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
                // Setting Title also updates txt_Name, so it only works after InitializeComponent
                // has created that element.
                txt_Name.Text = value;
            }
        }

        public string Item_Image_URL
        {
            get { return _Item_Image_URL; }
            set
            {
                _Item_Image_URL = value;
                // A non-empty URL means a real image, and Photo_Saving_URL is then used as the
                // cache file path; an empty or whitespace URL falls through to the icon choice
                // below, where Photo_Saving_URL holds a code instead of a path.
                if(!string.IsNullOrWhiteSpace(value))
                {
                    try
                    {
                        // Creates the cache folder first so the download has somewhere to write;
                        // an unusable path makes FileInfo throw, which the outer catch swallows,
                        // leaving the image empty.
                        if (!new FileInfo(Photo_Saving_URL).Directory.Exists)
                        {
                            new FileInfo(Photo_Saving_URL).Directory.Create();
                        }
                        // A missing file or a zero-length one, such as one left by an interrupted
                        // download, is fetched again; any other existing file is loaded straight
                        // from disk.
                        if (!File.Exists(Photo_Saving_URL) || new FileInfo(Photo_Saving_URL).Length == 0)
                        {
                            try
                            {
                                using (WebClient client = new WebClient())
                                {
                                    client.DownloadFileCompleted += Client_DownloadFileCompleted;
                                    // The download runs in the background, and the image is set
                                    // later by Client_DownloadFileCompleted, not here.
                                    client.DownloadFileAsync(new Uri(Item_Image_URL), Photo_Saving_URL);
                                }
                            }
                            catch (Exception eee)
                            {

                            }
                        }
                        else
                        {
                            BitmapImage bmp = new BitmapImage(new Uri(Photo_Saving_URL));
                            Resource_Image.Source = bmp;
                            Image_Mask_BG.ImageSource = bmp;
                        }
                    }
                    catch
                    { 
                    }
                }
                else
                {
                    // Each recognized code shows the same bundled icon in both the image and the
                    // mask background, with code "6" using the client logo path from
                    // App.clientdetails; any other code leaves both images unset.
                    if (Photo_Saving_URL == "1")
                    {
                        Image_Mask_BG.ImageSource = Helper.GetImageFromResource("Images/PDF.png");
                        Resource_Image.Source = Helper.GetImageFromResource("Images/PDF.png");
                    }
                    else if (Photo_Saving_URL == "3" || Photo_Saving_URL == "10")
                    {
                        Image_Mask_BG.ImageSource = Helper.GetImageFromResource("Images/video.png");
                        Resource_Image.Source = Helper.GetImageFromResource("Images/video.png");
                    }
                    else if (Photo_Saving_URL == "t")
                    {
                        Image_Mask_BG.ImageSource = Helper.GetImageFromResource("Images/quiz.png");
                        Resource_Image.Source = Helper.GetImageFromResource("Images/quiz.png");
                    }
                    else if (Photo_Saving_URL == "6")
                    {
                        Image_Mask_BG.ImageSource = Helper.GetImageFromResource(App.clientdetails.logopath);
                        Resource_Image.Source = Helper.GetImageFromResource(App.clientdetails.logopath);
                    }
                    else if (Photo_Saving_URL == "7")
                    {
                        Image_Mask_BG.ImageSource = Helper.GetImageFromResource("Images/book.png");
                        Resource_Image.Source = Helper.GetImageFromResource("Images/book.png");
                    } 
                    else if (Photo_Saving_URL == "11" || Photo_Saving_URL == "8")
                    {
                        Image_Mask_BG.ImageSource = Helper.GetImageFromResource("Images/link.png"); ;
                        Resource_Image.Source = Helper.GetImageFromResource("Images/link.png");
                    }
                }


            }
        }

        /// <summary>
        /// Runs when the background download ends. A failed or cancelled download deletes the
        /// partial file, so the next Item_Image_URL set finds it missing and retries. On success
        /// the image is loaded one second later on the control's dispatcher, and only if the file
        /// still exists.
        /// </summary>
        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null || e.Cancelled)
            {
                try { File.Delete(Photo_Saving_URL); } catch { }
                return;
            }
            Delay_Executer d = new Delay_Executer()
            {
                Intervel = TimeSpan.FromSeconds(1)
            };
            d.Delayed_Worker += (l, m) =>
            {
                // WPF elements must be touched on their dispatcher's thread, so the image update
                // is marshalled there.
                this.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        if (File.Exists(Photo_Saving_URL))
                        {
                            BitmapImage bmp = new BitmapImage(new Uri(Photo_Saving_URL));
                            Resource_Image.Source = bmp;
                            Image_Mask_BG.ImageSource = bmp;
                        }
                    }
                    catch { }
                });
            };
            d.Start();
        }

        string _Live_Date;
        public string Live_Date
        {
            get
            {
                return _Live_Date;
            }
            set
            {
                _Live_Date = value;
            }
        }

        DispatcherTimer Live_Blinker_Timer = new DispatcherTimer();
        /// <summary>
        /// Set from the constructor's Local_Image_URL; holds either a local file path or an icon
        /// code, depending on whether an image URL is given.
        /// </summary>
        string Photo_Saving_URL = "";
        public Live_Test_Resource_Viewer(string Title,string course_name, string Image_URL,string Local_Image_URL, bool Is_Live, bool Locked ,string start_Date ,string end_Date)
        {
            InitializeComponent();
            Client_details cd = new Client_details
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath,
                complementary_color = App.clientdetails.complementary_color
            };
            this.DataContext = cd;
            // Must be set before Item_Image_URL below, because that setter reads it to choose the
            // cache path or the icon.
            this.Photo_Saving_URL = Local_Image_URL;
            this.Title = Title;
            this.txt_course_Name.Text = course_name;
            this.Item_Image_URL = Image_URL;
            // The blinker shows only for a live, unlocked card, while the lock marker follows
            // Locked alone.
            Live_Blinker.Visibility = Is_Live ? (Locked ? Visibility.Hidden : Visibility.Visible) : Visibility.Hidden;
            Lock_Course.Visibility = Locked ? Visibility.Visible : Visibility.Hidden;
            this.Live_Date = start_Date;
            // start_Date and end_Date must be Unix seconds as decimal text, or long.Parse throws
            // and the control is not built; for example "0" becomes 01 Jan, 1970 05:30 AM.
            this._End_Time = DateTimeOffset.FromUnixTimeSeconds(long.Parse(end_Date)).AddHours(5).AddMinutes(30);


            this.Start_Date.Text = (DateTimeOffset.FromUnixTimeSeconds(long.Parse(start_Date))).AddHours(5).AddMinutes(30).ToString("dd MMM, yyyy hh:mm tt");
            this.End_Date.Text = (DateTimeOffset.FromUnixTimeSeconds(long.Parse(end_Date))).AddHours(5).AddMinutes(30).ToString("dd MMM, yyyy hh:mm tt");

            // A live card hides the countdown and blinks only when unlocked; a locked live card
            // keeps its timer created but stopped.
            if (Is_Live)
            {
                Counter_Grid.Visibility = Visibility.Collapsed;
                Live_Blinker_Timer = new DispatcherTimer();
                Live_Blinker_Timer.Interval = TimeSpan.FromSeconds(1);
                Live_Blinker_Timer.Tick += Live_Blinker_Timer_Tick;
                if (!Locked)
                    Live_Blinker_Timer.Start();
            }
            else
            {
                // A card that has not yet ended shows a countdown to its start; once the end time
                // has passed, no countdown is shown.
                if (App.Server_Time < this._End_Time)
                {
                    Counter_Grid.Visibility = Visibility.Visible;
                    var T = (DateTimeOffset.FromUnixTimeSeconds(long.Parse(Live_Date))).AddHours(5).AddMinutes(30);
                    Live_Counter_Timer.Tick += Live_Counter_Timer_Tick;
                    Live_Counter_Timer.Interval = TimeSpan.FromSeconds(1);
                    Live_Counter_Timer.Start();
                }
                else
                {
                    Counter_Grid.Visibility = Visibility.Collapsed;
                }
            }
        }

        DispatcherTimer Live_Counter_Timer = new DispatcherTimer();

        /// <summary>
        /// Each second, shows the time left until the start time held in Live_Date, which is parsed
        /// again on every tick. When the server time reaches that start, it hides the countdown and
        /// stops the timer.
        /// </summary>
        private void Live_Counter_Timer_Tick(object sender, EventArgs e)
        {
            var T = (DateTimeOffset.FromUnixTimeSeconds(long.Parse(Live_Date))).AddHours(5).AddMinutes(30);
            if (App.Server_Time < T)
            {
                Video_Starting_Timer.Text = Get_Time_String_From_Seconds((int)(T - App.Server_Time).TotalSeconds);
                return;
            }
            else
            {
                Counter_Grid.Visibility = Visibility.Collapsed;
                Live_Counter_Timer.Stop();
            }
        }

        /// <summary>
        /// Formats seconds as total hours, minutes and seconds with days folded into hours; for
        /// example 90061 seconds (1 day, 1:01:01) gives "25:01:01". The caller's int cast drops
        /// fractional seconds.
        /// </summary>
        private String Get_Time_String_From_Seconds(int Time)
        {
            TimeSpan t = System.TimeSpan.FromSeconds(Time);
            string answer = String.Format("{0}:{1:D2}:{2:D2}",
                                    t.Hours + t.Days * 24,
                                    t.Minutes,
                                    t.Seconds);
            return answer;
        }

        /// <summary>
        /// Toggles the live marker on uneven intervals: after hiding it the next tick comes in 500
        /// ms, and after showing it in 1 second, so the marker stays visible twice as long as it
        /// stays hidden.
        /// </summary>
        private void Live_Blinker_Timer_Tick(object sender, EventArgs e)
        {
            if (Live_Blinker.Visibility == Visibility.Visible)
            {
                Live_Blinker_Timer.Interval = TimeSpan.FromMilliseconds(500);
                Live_Blinker.Visibility = Visibility.Hidden;

            }
            else
            {
                Live_Blinker_Timer.Interval = TimeSpan.FromSeconds(1);
                Live_Blinker.Visibility = Visibility.Visible;
            }
        }
    }
}
