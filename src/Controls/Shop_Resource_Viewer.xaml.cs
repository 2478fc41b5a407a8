/*
 * Renders one resource card: a title, a cached thumbnail, live and lock indicators, watch-time
 * figures and, for downloadable videos, a quality menu that queues an offline download. Each
 * constructor fills the same XAML elements from a different model, and all of them read global
 * settings from App, such as clientdetails, isSubjectLayoutGrid, PurchaseDate and Server_Time.
 * Photo_Saving_URL and is_Folder must be set before Item_Image_URL, because its setter uses them
 * to load the thumbnail from disk, download it or pick a fallback icon. Day-wise locking compares
 * the days elapsed since purchase with the item's day_wise and writes the result back into the
 * caller's model. Picking a quality asks for confirmation, queues the file with
 * App.Offline_File_Downloader, records it in App.localDatabase and later raises
 * downloadsuccesstobook.
 */
namespace WelneNia.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;
    using Models;
    using MessageBox = System.Windows.MessageBox;
    using System.Windows.Documents;
    using System.Net.Http;
    using System.Net;
    using Newtonsoft.Json.Linq;
    using static WelneNia.Models.BitrateUrl;
    using Span = System.Windows.Documents.Span;
    using System.Web;

    /// <summary>
    /// Interaction logic for Shop_Resource_Viewer.xaml
    /// </summary>
    public partial class Shop_Resource_Viewer : UserControl
    {
        //objects
        private string _Title;
        private WelneNia.Partial_View.Download_Video_Page Offline_File_Downloader;
        private LocalDatabase localDatabase;
        /// <summary>
        /// Raised from Offline_File_Downloader_downloadsuccess with this control as sender and null
        /// event args, after vid_id has been updated.
        /// </summary>
        public event EventHandler downloadsuccesstobook;
        /// <summary>
        /// Setting Title also writes txt_Name, so it must not be used before InitializeComponent.
        /// The grid layout's txt_Name_grid is written directly by the constructors, not through
        /// this property.
        /// </summary>
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                _Title = value;
                txt_Name.Text = value;
            }
        }
        private string _Item_Image_URL;

        /// <summary>
        /// The setter does the thumbnail work, so assigning it has side effects. A non-blank value
        /// is a remote image URL cached at Photo_Saving_URL. A blank value makes Photo_Saving_URL
        /// act as a code that picks a fallback icon. Photo_Saving_URL and is_Folder must already be
        /// set when this runs.
        /// </summary>
        public string Item_Image_URL
        {
            get
            {
                return _Item_Image_URL;
            }
            set
            {
                _Item_Image_URL = value;
                if (!string.IsNullOrWhiteSpace(value))
                {
                    // Any failure here is swallowed by the outer catch, including an empty or
                    // malformed Photo_Saving_URL that FileInfo rejects. The card then keeps
                    // whatever image the XAML gives it.
                    try
                    {
                        // Creates the cache folder on first use so the download below has
                        // somewhere to write.
                        if (!new FileInfo(Photo_Saving_URL).Directory.Exists)
                        {
                            new FileInfo(Photo_Saving_URL).Directory.Create();
                        }
                        // A zero-length file counts as missing, so a cache entry left empty by an
                        // earlier attempt is fetched again instead of being shown as a broken
                        // image.
                        if (!File.Exists(Photo_Saving_URL) || new FileInfo(Photo_Saving_URL).Length == 0)
                        {
                            try
                            {
                                // Folder items never download a thumbnail. They show the bundled
                                // folder icon stretched to fill both image targets.
                                if (is_Folder)
                                {
                                    Image_Mask_BG.ImageSource = Helper.GetImageFromResource("Images/folder.png");
                                    Resource_Image.Source = Helper.GetImageFromResource("Images/folder.png");
                                    Resource_Image.Stretch = Stretch.Fill;
                                    Image_Mask_BG.Stretch = Stretch.Fill;
                                }
                                else
                                {
                                    // Starts an asynchronous download straight into the cache
                                    // path. Client_DownloadFileCompleted then either shows the
                                    // file or deletes the partial result.
                                    using (WebClient Client = new WebClient())
                                    {
                                        Client.DownloadFileCompleted += Client_DownloadFileCompleted;
                                        Client.DownloadFileAsync(new Uri(Item_Image_URL), Photo_Saving_URL);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else
                        {
                            // Cache hit: the local file is loaded directly. BitmapImage needs an
                            // absolute path here, and a relative one throws into the outer catch.
                            BitmapImage Resource = new BitmapImage(new Uri(Photo_Saving_URL));
                            // A folder still shows the folder icon even when a cached image
                            // exists. The bitmap created above is simply not used in that case.
                            if (is_Folder)
                            {
                                Image_Mask_BG.ImageSource = Helper.GetImageFromResource("Images/folder.png");
                                Resource_Image.Source = Helper.GetImageFromResource("Images/folder.png");
                            }
                            else
                            {
                                Resource_Image.Source = Resource;
                                Image_Mask_BG.ImageSource = Resource;
                            }
                        }
                    }
                    catch
                    {
                        //ignore
                    }
                }
                else
                {
                    // Blank URL: Photo_Saving_URL holds a code, not a path. Each listed code first
                    // tries the client logo from App.clientdetails.logopath. If building that
                    // image throws, it falls back to its own bundled icon. A null or unlisted code
                    // leaves both images unchanged.
                    if (Photo_Saving_URL == null)
                    {

                    }
                    else if(Photo_Saving_URL=="1")
                    {
                        try
                        {
                            // Both targets get their own BitmapImage built from the same logo
                            // path. If either construction throws, both are reset to the fallback
                            // icon.
                            Image_Mask_BG.ImageSource = new BitmapImage(new Uri(App.clientdetails.logopath));
                            Resource_Image.Source = new BitmapImage(new Uri(App.clientdetails.logopath));
                        }
                        catch
                        {
                            Image_Mask_BG.ImageSource = Helper.GetImageFromResource("Images/PDF.png");
                            Resource_Image.Source = Helper.GetImageFromResource("Images/PDF.png");
                        }
                    }
                    else if (Photo_Saving_URL == "3" || Photo_Saving_URL=="10")
                    {
                        try
                        {
                            Image_Mask_BG.ImageSource = new BitmapImage(new Uri(App.clientdetails.logopath));
                            Resource_Image.Source = new BitmapImage(new Uri(App.clientdetails.logopath));
                        }
                        catch
                        {
                            Image_Mask_BG.ImageSource = Helper.GetImageFromResource("Images/video.png");
                            Resource_Image.Source = Helper.GetImageFromResource("Images/video.png");
                        }
                    }
                    else if (Photo_Saving_URL == "t")
                    {
                        try
                        {
                            Image_Mask_BG.ImageSource = new BitmapImage(new Uri(App.clientdetails.logopath));
                            Resource_Image.Source = new BitmapImage(new Uri(App.clientdetails.logopath));
                        }
                        catch
                        {
                            Image_Mask_BG.ImageSource = Helper.GetImageFromResource("Images/quiz.png");
                            Resource_Image.Source = Helper.GetImageFromResource("Images/quiz.png");
                        }
                    }
                    else if (Photo_Saving_URL == "6")
                    {
                        try
                        {
                            Image_Mask_BG.ImageSource = new BitmapImage(new Uri(App.clientdetails.logopath));
                            Resource_Image.Source = new BitmapImage(new Uri(App.clientdetails.logopath));
                        }
                        catch
                        {
                            Image_Mask_BG.ImageSource = Helper.GetImageFromResource("Images/Image.png");
                            Resource_Image.Source = Helper.GetImageFromResource("Images/Image.png");
                        }
                    }
                    else if (Photo_Saving_URL == "7")
                    {
                        try
                        {
                            Image_Mask_BG.ImageSource = new BitmapImage(new Uri(App.clientdetails.logopath));
                            Resource_Image.Source = new BitmapImage(new Uri(App.clientdetails.logopath));
                        }
                        catch
                        {
                            Image_Mask_BG.ImageSource = Helper.GetImageFromResource("Images/book.png");
                            Resource_Image.Source = Helper.GetImageFromResource("Images/book.png");
                        }
                    }
                    else if (Photo_Saving_URL == "11"|| Photo_Saving_URL=="8")
                    {
                        try
                        {
                            Image_Mask_BG.ImageSource = new BitmapImage(new Uri(App.clientdetails.logopath));
                            Resource_Image.Source = new BitmapImage(new Uri(App.clientdetails.logopath));
                        }
                        catch
                        {
                            Image_Mask_BG.ImageSource = Helper.GetImageFromResource("Images/link.png");
                            Resource_Image.Source = Helper.GetImageFromResource("Images/link.png");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs when the download started by the Item_Image_URL setter ends. It decides whether the
        /// cached file is kept and shown.
        /// </summary>
        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // On error or cancellation the partial file is deleted. The next Item_Image_URL
            // assignment then sees no file and downloads again, instead of loading a corrupt one.
            if (e.Error != null || e.Cancelled)
            {
                try { System.IO.File.Delete(Photo_Saving_URL); } catch { }
                return;
            }

            // Waits one Intervel of the Delay_Executer before loading the new file into the image
            // controls.
            Delay_Executer Reversing_Delay = new Delay_Executer
            {
                Intervel = TimeSpan.FromSeconds(1)
            };
            // The handler must be attached before Start so that the delayed callback is not
            // missed.
            Reversing_Delay.Delayed_Worker += delegate (object sen, EventArgs ev)
            {
                // Dispatcher.Invoke runs the image update on this control's UI thread, because WPF
                // elements may only be changed there.
                Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        // Checks again that the file exists, because it may have been removed
                        // during the delay. Load errors are ignored, leaving the previous image.
                        if (File.Exists(Photo_Saving_URL))
                        {
                            BitmapImage Resource = new BitmapImage(new Uri(Photo_Saving_URL));
                            Resource_Image.Source = Resource;
                            Image_Mask_BG.ImageSource = Resource;
                        }
                    }
                    catch
                    {
                        //no worries
                    }
                }));
            };
            Reversing_Delay.Start();
        }


        /// <summary>
        /// This field's first timer is never started. Live constructors replace it with a new timer
        /// before attaching Tick, so only the replacement blinks.
        /// </summary>
        private DispatcherTimer Live_Blinker_Timer = new DispatcherTimer();

        /// <summary>
        /// Dual role: a local cache path for the thumbnail when Item_Image_URL is non-blank, or a
        /// fallback-icon code when it is blank. See the Item_Image_URL setter.
        /// </summary>
        private string Photo_Saving_URL = "";
        //Values
        private string Offline_Video_File_Path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\WelneNia_CloudData\\Offline_Content\\";


        //constructor
        //demo one
        public Shop_Resource_Viewer(string Title, string Image_URL, string Local_Image_URL, bool Is_Live, bool Locked,string segment_info,bool is_Folder)
        {
            // Basic card: title, thumbnail, live and lock flags and segment text, with no download
            // menu or watch-time data. gContentLayer stays null here, which changes the branch
            // Live_Blinker_Timer_Tick takes in the grid layout.
            InitializeComponent();

            // For appid "932" the download button and grid are hidden as soon as the card is
            // built.
            if (App.clientdetails.appid == "932")
            {
                downloadButton.Visibility = Visibility.Hidden;
                Download_Grid.Visibility = Visibility.Hidden;
            }
            // part1, part2 and part3 hold the watch-time figures. This constructor has no such
            // data, so they stay hidden.
            part1.Visibility = Visibility.Hidden;
            part2.Visibility = Visibility.Hidden;
            part3.Visibility = Visibility.Hidden;
            //setting the color
            Models.Client_details data = new Models.Client_details
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath,
                complementary_color = App.clientdetails.complementary_color,
                foreground_color_1 = App.clientdetails.foreground_color_1
            };
            // A fresh Client_details copy of the app colours becomes the DataContext, for the XAML
            // bindings to use.
            this.DataContext = data;
            // Order matters: Photo_Saving_URL and is_Folder must be in place before Item_Image_URL
            // is assigned two lines below, because its setter reads both.
            this.Photo_Saving_URL = Local_Image_URL;
            this.is_Folder = is_Folder;
            // A null title becomes "" so the Title setter writes an empty string to txt_Name.
            if (Title == null)
            {
                Title = "";
            }
            this.Title = Title;
            this.Item_Image_URL = Image_URL;
            // The live dot shows only for an unlocked live item. A locked live item shows the lock
            // instead.
            Live_Blinker.Visibility = Is_Live ? (Locked ? Visibility.Collapsed : Visibility.Visible) : Visibility.Collapsed;
            Lock_Course.Visibility = Locked ? Visibility.Visible : Visibility.Collapsed;
            if (Is_Live)
            {
                // A new timer starts blinking at once. The Unloaded and Loaded handlers stop it
                // while the card is out of the visual tree and restart it when the card comes
                // back.
                this.Live_Blinker_Timer = new DispatcherTimer();
                Live_Blinker_Timer.Interval = TimeSpan.FromSeconds(1);
                Live_Blinker_Timer.Tick += Live_Blinker_Timer_Tick;
                Live_Blinker_Timer.Start();
                this.Unloaded += (sen, ev) => Live_Blinker_Timer.Stop();
                this.Loaded += (sen, ev) => Live_Blinker_Timer.Start();



            }

            // Blank or whitespace segment text is shown as "".
            if (!string.IsNullOrWhiteSpace(segment_info))
            {
                txt_Segment_Info.Text = segment_info;
            }
            else
            {
                txt_Segment_Info.Text = "";
            }
        }
        //For PDF
        public Shop_Resource_Viewer(string Title, string Image_URL, string Local_Image_URL, bool is_pdf,NewPdfData data)
        {
            // Card for PDF items: title and thumbnail only, with the live dot, lock and segment
            // text cleared.
            InitializeComponent();

            if (App.clientdetails.appid == "932")
            {
                downloadButton.Visibility = Visibility.Hidden;
                Download_Grid.Visibility = Visibility.Hidden;
            }
            part1.Visibility = Visibility.Hidden;
            part2.Visibility = Visibility.Hidden;
            part3.Visibility = Visibility.Hidden;
            //setting the color
            Models.Client_details Client_details_Data = new Models.Client_details
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath,
                complementary_color = App.clientdetails.complementary_color,
                foreground_color_1 = App.clientdetails.foreground_color_1
            };
            // The DataContext, Photo_Saving_URL and Title are all set before Item_Image_URL, as
            // its setter requires.
            this.DataContext = Client_details_Data;
            this.Photo_Saving_URL = Local_Image_URL;
            this.is_Folder = is_Folder;
            if (Title == null)
            {
                Title = "";
            }
            this.Title = Title;
            this.Item_Image_URL = Image_URL;
            Live_Blinker.Visibility = Visibility.Collapsed;
            Lock_Course.Visibility = Visibility.Collapsed;
            txt_Segment_Info.Text = "";
        }

        //Demo 2
        public Shop_Resource_Viewer(string Title, string Image_URL, string Local_Image_URL, bool Is_Live, bool Locked,string segment_info,WelneNia.Models.Shop_Course_Content data, string Content_layer, WelneNia.Models.Course_Details_Data course_details)
        {
            // Detailed card built from a Shop_Course_Content. It handles both list and grid
            // layouts, watch-time figures, day-wise locking, offline-download status and the
            // quality menu. It also changes data.isDayWiseValidate and data.isValidDateForVideo on
            // the caller's object.
            InitializeComponent();

            if (App.clientdetails.appid == "932")
            {
                downloadButton.Visibility = Visibility.Hidden;
                Download_Grid.Visibility = Visibility.Hidden;
            }

            // These four values are kept for later handlers. gContentLayer and gCourseDetails are
            // read by the blink timer, and gContentLayer also by the hover handlers.
            // course_details and its course_detail must be non-null, or this line throws.
            gCourseDetails = course_details.course_detail.is_purchased;
            gContentLayer = Content_layer;
            gIsLive = Is_Live;
            gIsLock = Locked;

            if (Title == null)
            {
                Title = "";
            }

            // The quality menu is only built for purchased courses. An empty bitrate list hides
            // the download button and grid, while a null list leaves them as they are.
            if (data.bitrate_urls != null && course_details.course_detail.is_purchased == "1")
            {

                if (data.bitrate_urls.Count == 0)
                {
                    Download_Grid.Visibility = Visibility.Hidden;
                    downloadButton.Visibility = Visibility.Hidden;
                }
                else
                {
                    // Clears any existing menu items first, so the menu ends up with exactly one
                    // entry per bitrate.
                    dynamicContextMenu.Items.Clear();
                    foreach (var bitrate in data.bitrate_urls)
                    {
                        var title = bitrate.title; // eg: 2160
                        var url = bitrate.url;



                        // Each menu entry carries its own Offline_data in Tag. MenuItem_Click
                        // reads the course, video and vdc ids and the URL from it.
                        var offline_data = new Offline_data();

                        offline_data.Url = bitrate.url;
                        offline_data.Course_Id = course_details.course_detail.id;
                        offline_data.Vdc_Id = data.vdc_id;
                        offline_data.Video_Id = data.id;
                        offline_data.File_Name = data.title;
                        offline_data.remaining_time = data.remaining_time;
                        offline_data.Thumbnail_Url = data.thumbnail_url;

                        AddQualityOption(title, offline_data);
                    }
                }
            }

            // A missing or "0" date becomes a single space. That space is the marker later tests
            // compare against, so it must not be replaced by "". Real timestamps are Unix seconds,
            // shifted by a fixed 5 h 30 min before formatting. Non-numeric text makes long.Parse
            // throw.
            if (string.IsNullOrEmpty(data.start_date) || data.start_date=="0")
            {
                startDate = " ";
            }
            else
            {
               startDate= DateTimeOffset.FromUnixTimeSeconds(long.Parse(data.start_date)).AddHours(5).AddMinutes(30).ToString("dd MMM yyyy hh:mm tt");
            }
            if (string.IsNullOrEmpty(data.end_date) || data.end_date == "0")
            {
                endDate = " ";
            }
            else
            {
                endDate= DateTimeOffset.FromUnixTimeSeconds(long.Parse(data.end_date)).AddHours(5).AddMinutes(30).ToString("dd MMM yyyy hh:mm tt");
            }


            // Without extra_params there are no watch-time figures, so only the title is placed,
            // in whichever layout is active.
            if (data.extra_params == null)
            {
                part1.Visibility = Visibility.Hidden;
                part2.Visibility = Visibility.Hidden;
                part3.Visibility = Visibility.Hidden;

                // In the grid layout, content layers "2" and "3" use the list-style title. Every
                // other layer writes to txt_Name_grid with truncation.
                if(App.isSubjectLayoutGrid=="1")
                {
                    if (Content_layer == "2"|| Content_layer=="3")
                    {
                        this.Title = Title;
                    }
                    else
                    {

                        // Titles of up to 35 characters are shown whole. Longer ones keep their
                        // first 30 characters plus "....", so a 40-character title shows 30
                        // characters and the dots.
                        if(Title.Length<= 35)
                        {

                            txt_Name_grid.Text = Title;
                        }
                        else
                        {
                            // This reassigns the parameter, so every later use in this constructor
                            // sees the 30-character form, including the layout block further down.
                            Title = Title.Substring(0, 30);
                            txt_Name_grid.Text = Title + "....";
                        }
                      
                    }
                }
                
                // A null isSubjectLayoutGrid counts as the list layout, the same as "0". Any other
                // value skips both blocks.
                if(App.isSubjectLayoutGrid==null||App.isSubjectLayoutGrid=="0")
                {
                    this.Title = Title;
                }

                
            }
            else
            {
                // The watch-time parts are shown only for file_type "3" items whose is_limited is
                // anything but "0".
                if (data.file_type == "3")
                {
                   
                    if (data.extra_params.is_limited == "0")
                    {
                        part1.Visibility = Visibility.Hidden;
                        part2.Visibility = Visibility.Hidden;
                        part3.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        part1.Visibility = Visibility.Visible;
                        part2.Visibility = Visibility.Visible;
                        part3.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    part1.Visibility = Visibility.Hidden;
                    part2.Visibility = Visibility.Hidden;
                    part3.Visibility = Visibility.Hidden;
                }

                // Example: a video_length of "3725" and a remaining_time of "725" give 01:02:05
                // total, 00:50:00 watched (3725 − 725 = 3000 s) and 00:12:05 remaining. The hh
                // format leaves out whole days, so 90000 s shows as 01:00:00.
                var formattedDuration = TimeSpan.FromSeconds(Convert.ToDouble(data.video_length));
                string formattedString = formattedDuration.ToString(@"hh\:mm\:ss");
                video_length.Text = formattedString;

                var formattedviewDuration = TimeSpan.FromSeconds(Convert.ToDouble(int.Parse(data.video_length) - int.Parse(data.remaining_time)));
                string formattedviewString = formattedviewDuration.ToString(@"hh\:mm\:ss");
                tot_Vtime.Text = formattedviewString;

                var formattedremDuration = TimeSpan.FromSeconds(Convert.ToDouble(data.remaining_time));
                string formattedremString = formattedremDuration.ToString(@"hh\:mm\:ss");
                rem_time.Text = formattedremString;



               // Dates are appended only when both are present. One real date plus one missing
               // date shows the plain title.
               if(startDate!=" "&& endDate!=" ")
                {
                    // The layout block further down assigns the plain Title again whenever
                    // isSubjectLayoutGrid is "1", "0" or null. That replaces the date lines
                    // written here in the fields it touches.
                    this.Title = Title + "\nStart Date : " + startDate+"\nEnd Date : "+endDate;
                    txt_Name_grid.Text = Title + "\nStart Date : " + startDate + "\nEnd Date : " + endDate;
                }
               else
                {
                    this.Title = Title;
                }

            }

            //setting the color
            Models.Client_details Client_details_Data = new Models.Client_details
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath,
                complementary_color = App.clientdetails.complementary_color
            };
            this.DataContext = Client_details_Data;


            // Set before Item_Image_URL, as the setter needs. is_Folder keeps its default false in
            // this constructor, so a missing cache file is downloaded instead of being replaced by
            // the folder icon.
            this.Photo_Saving_URL = Local_Image_URL;
            
            // Chooses which title, lock and live elements are used. List elements are used for
            // layers "2" and "3" in the grid layout, and the grid elements otherwise. The live
            // indicator of the other layout is collapsed, so only one of them can blink.
            if(App.isSubjectLayoutGrid=="1")
            {
                if(Content_layer=="2"||Content_layer=="3")
                {
                
                    this.Title = Title;
                    Lock_Course.Visibility = Locked ? Visibility.Visible : Visibility.Collapsed;
                    Live_Blinker.Visibility = Is_Live ? (Locked ? Visibility.Collapsed : Visibility.Visible) : Visibility.Collapsed;
                    Live_Blinker_grid.Visibility = Visibility.Collapsed;
                }
                else
                {
                    txt_Name_grid.Text = Title;
                    Lock_Course_grid.Visibility = Locked ? Visibility.Visible : Visibility.Collapsed;
                    Live_Blinker_grid.Visibility = Is_Live ? (Locked ? Visibility.Collapsed : Visibility.Visible) : Visibility.Collapsed;
                    Live_Blinker.Visibility = Visibility.Collapsed;
                }

               
               
            }


            // In the list layout the lock and live states go on the _grid elements, while
            // Live_Blinker is collapsed. The blink timer, however, toggles Live_Blinker in this
            // layout.
            if (App.isSubjectLayoutGrid == null|| App.isSubjectLayoutGrid=="0")
            {
                this.Title = Title;
                Lock_Course_grid.Visibility = Locked ? Visibility.Visible : Visibility.Collapsed;
                Live_Blinker_grid.Visibility = Is_Live ? (Locked ? Visibility.Collapsed : Visibility.Visible) : Visibility.Collapsed;
                Live_Blinker.Visibility = Visibility.Collapsed;
            }


            this.Item_Image_URL = Image_URL;


            // Outside layer "3", day-wise locking alone decides the lock icons and replaces the
            // Locked argument. Both lock icons are cleared first, so only the locked-by-day branch
            // shows them again.
            if (Content_layer != "3")
            {
               
                Lock_Course.Visibility = Visibility.Collapsed;
                Lock_Course_grid.Visibility = Visibility.Collapsed;
                // RemainingDays counts whole days between the purchase time, shifted by the same 5
                // h 30 min, and App.Server_Time. Example: 2 days 3 hours after purchase gives 2,
                // so RemainingDays + 1 is 3, the current purchase day counted from 1.
                DateTimeOffset date = DateTimeOffset.FromUnixTimeSeconds(System.Convert.ToInt32(App.PurchaseDate));
                DateTimeOffset value = date.AddHours(5);
                DateTimeOffset addvalue = value.AddMinutes(30);
                int RemainingDays = (App.Server_Time - addvalue).Days;

                // A day_wise of "0" or "1" is always unlocked. Larger values unlock once
                // RemainingDays + 1 reaches them. With RemainingDays 2, a day_wise of "3" unlocks
                // and "5" stays locked. Non-numeric day_wise makes Convert.ToInt32 throw.
                if (data.day_wise == "0"|| data.day_wise == "1")
                {
                  
                    Lock_Course.Visibility = Visibility.Collapsed;
                    Lock_Course_grid.Visibility = Visibility.Collapsed;
                    // The result is written into the caller's data object: "1" for unlocked and
                    // "0" for locked, so code that keeps the model can act on it later.
                    data.isDayWiseValidate = "1";
                }
                else if (Convert.ToInt32(data.day_wise) == RemainingDays + 1)
                {                 
                    Lock_Course.Visibility = Visibility.Collapsed;
                    Lock_Course_grid.Visibility = Visibility.Collapsed;
                    data.isDayWiseValidate = "1";
                }
                else if (RemainingDays + 1 > Convert.ToInt32(data.day_wise))
                {                   
                    Lock_Course.Visibility = Visibility.Collapsed;
                    Lock_Course_grid.Visibility = Visibility.Collapsed;
                    data.isDayWiseValidate = "1";
                }
                else
                {                   
                    Lock_Course.Visibility = Visibility.Visible;
                    Lock_Course_grid.Visibility = Visibility.Visible;
                    // Unlock moment is the purchase time plus (day_wise − 1) days, shifted 5 h 30
                    // min. With day_wise "5" that is 4 × 86400 = 345600 s after purchase. The
                    // formatted text goes to data.isValidDateForVideo.
                    date = DateTimeOffset.FromUnixTimeSeconds(System.Convert.ToInt32(App.PurchaseDate) + (86400 * Convert.ToInt32(data.day_wise)) - 86400);
                    date = date.AddHours(5);
                    date = date.AddMinutes(30);

                    string Date = date.ToString("dd MMM yyyy hh:mm tt");
                    data.isValidDateForVideo = Date.ToString();
                    data.isDayWiseValidate = "0";
                    // A day-locked item also hides its watch-time figures, even if the file_type
                    // "3" check above showed them.
                    part1.Visibility = Visibility.Hidden;
                    part2.Visibility = Visibility.Hidden;
                    part3.Visibility = Visibility.Hidden;
                }
            }

            // Layer "3" items check the local offline database first to show download status, then
            // apply locking according to purchase state.
            if (Content_layer == "3")
            {
                // The lookup returns "" when no offline record exists. Otherwise it returns
                // '|'-separated fields whose first three are path, quality and status.
                var data2 = App.localDatabase.Get_Offline_Video_File_Path_And_Remaining_Time(App.User_ID, course_details.course_detail.id, data.id, data.vdc_id);
                if(data2!="")
                {
                    // The offline status is shown only for downloadable, non-live items of
                    // video_type "7". A record with fewer than three fields leaves the download
                    // controls as they are.
                    if (data.is_download == "1" && data.is_live != "1" && data.video_type == "7")
                    {
                        var parts2 = data2.Split('|');

                        if (parts2.Length >= 3)
                        {
                            var file_path2 = parts2[0];
                            var videoquality = parts2[1];
                            var processingquality = parts2[2];
                            // "Completed" shows the success tick. Any other status, including the
                            // "Processing" that MenuItem_Click stores, shows the loading spinner.
                            // The download grid is hidden in both cases.
                            if (processingquality == "Completed")
                            {
                                Download_Grid.Visibility = Visibility.Hidden;
                                successImage.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                Download_Grid.Visibility = Visibility.Hidden;
                                loading.Visibility = Visibility.Visible;
                            }
                        }
                    }
                }
              
               else if (data.is_download == "1" && data.is_live != "1" && data.video_type == "7"&&course_details.course_detail.is_purchased == "1")
                {
                    // This runs after the appid "932" check, so it can show Download_Grid again
                    // for a purchased, downloadable video with no offline record.
                    Download_Grid.Visibility = Visibility.Visible;
                    
                }

                // Purchased layer "3" items use the same day-wise rule as other layers.
                // Unpurchased ones rely on the Locked argument.
                if (course_details.course_detail.is_purchased == "1")
                {
                    DateTimeOffset date = DateTimeOffset.FromUnixTimeSeconds(System.Convert.ToInt32(App.PurchaseDate));
                    DateTimeOffset value = date.AddHours(5);
                    DateTimeOffset addvalue = value.AddMinutes(30);
                    int RemainingDays = (App.Server_Time - addvalue).Days;

                    if (data.day_wise == "0"|| data.day_wise == "1")
                    {                     
                        Lock_Course.Visibility = Visibility.Collapsed;
                        Lock_Course_grid.Visibility = Visibility.Collapsed;
                        data.isDayWiseValidate = "1";
                    }
                    else if (Convert.ToInt32(data.day_wise) == RemainingDays + 1)
                    {                      
                        Lock_Course.Visibility = Visibility.Collapsed;
                        Lock_Course_grid.Visibility = Visibility.Collapsed;
                        data.isDayWiseValidate = "1";
                    }
                    else if (RemainingDays + 1 > Convert.ToInt32(data.day_wise))
                    {                     
                        Lock_Course.Visibility = Visibility.Collapsed;
                        Lock_Course_grid.Visibility = Visibility.Collapsed;
                        data.isDayWiseValidate = "1";
                    }
                    else
                    {                       
                        Lock_Course.Visibility = Visibility.Visible;
                        Lock_Course_grid.Visibility = Visibility.Visible;
                        date = DateTimeOffset.FromUnixTimeSeconds(System.Convert.ToInt32(App.PurchaseDate) + (86400 * Convert.ToInt32(data.day_wise)) - 86400);
                        date = date.AddHours(5);
                        date = date.AddMinutes(30);
                        string Date = date.ToString("dd MMM yyyy hh:mm tt");
                        data.isValidDateForVideo = Date.ToString();
                        data.isDayWiseValidate = "0";
                        part1.Visibility = Visibility.Hidden;
                        part2.Visibility = Visibility.Hidden;
                        part3.Visibility = Visibility.Hidden;
                    }

                    // The PDF button appears only when both the app-wide flag and the item's
                    // had_pdf are "1". pdfbuttonorginal.Tag keeps the item for the PdfButtonClick
                    // handler.
                    if (App.PdfViewOnVideoList == "1")
                    {
                        if (data.had_pdf == "1")
                        {
                            pdfbuttonorginal.Tag = data;

                            PdfButton.Visibility = Visibility.Visible;
                        }
                    }

                }
                else
                {
                    // Unpurchased and locked: the lock icons show and the watch-time parts are
                    // hidden. Unlocked: both lock icons are cleared.
                    if (Locked)
                    {
                        Lock_Course.Visibility = Visibility.Visible;
                        Lock_Course_grid.Visibility = Visibility.Visible;
                        part1.Visibility = Visibility.Hidden;
                        part2.Visibility = Visibility.Hidden;
                        part3.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        Lock_Course.Visibility = Visibility.Collapsed;
                        Lock_Course_grid.Visibility = Visibility.Collapsed;
                    }
                }

            }

            // Same blink setup as the first constructor: start now, stop on Unloaded and restart
            // on Loaded.
            if (Is_Live)
            {
                this.Live_Blinker_Timer = new DispatcherTimer();
                Live_Blinker_Timer.Interval = TimeSpan.FromSeconds(1);
                Live_Blinker_Timer.Tick += Live_Blinker_Timer_Tick;
                Live_Blinker_Timer.Start();
                this.Unloaded += (sen, ev) => Live_Blinker_Timer.Stop();
                this.Loaded += (sen, ev) => Live_Blinker_Timer.Start();
            }

            // Segment text goes to both layouts' fields, and is blanked when it is whitespace.
            if (!string.IsNullOrWhiteSpace(segment_info))
            {
                txt_Segment_Info.Text = segment_info;
                txt_Segment_Info_grid.Text = segment_info;
            }
            else
            {
                txt_Segment_Info.Text = "";
                txt_Segment_Info_grid.Text = "";
            }

            // Layer "3" items may replace the segment text with validity dates. The second test
            // runs after the first, so when both match its text wins.
            if (Content_layer == "3")
            {
                // "Valid Till" is used for every item except file types "1", "8", "7" and "6" and
                // video type "7".
                if (data.file_type != "1" && data.file_type != "8" && data.file_type != "7" && data.file_type != "6" && data.video_type != "7")
                {
                    // An empty or "0" start_date is still formatted, as the epoch shifted by 5 h
                    // 30 min ("01 Jan 1970 05:30 AM"). A non-numeric start_date throws here.
                    txt_Segment_Info.Text = "Valid Till : " + (!string.IsNullOrEmpty(data.start_date) && data.start_date != "0" ? DateTimeOffset.FromUnixTimeSeconds(long.Parse(data.start_date)).AddHours(5).AddMinutes(30).ToString("dd MMM yyyy hh:mm tt") : DateTimeOffset.FromUnixTimeSeconds(long.Parse("0")).AddHours(5).AddMinutes(30).ToString("dd MMM yyyy hh:mm tt"));
                }
                // Because && binds tighter than ||, appid "89" takes this branch for any
                // video_type, while appid "427" needs video_type "7". Both validity fields must
                // hold Unix-second text, or long.Parse throws.
                if (data.video_type == "7"&&App.clientdetails.appid=="427" || App.clientdetails.appid=="89")
                {
                    txt_Segment_Info.Text = "Start Date : " + DateTimeOffset.FromUnixTimeSeconds(long.Parse(data.validity_start_date)).AddHours(5).AddMinutes(30).ToString("dd MMM yyyy hh:mm tt")+"  End Date : "+ DateTimeOffset.FromUnixTimeSeconds(long.Parse(data.validity_end_date)).AddHours(5).AddMinutes(30).ToString("dd MMM yyyy hh:mm tt");
                    
                }
            }

        }
        /// <summary>
        /// Adds one checkable entry to dynamicContextMenu. The header is the bitrate title plus
        /// "p", so "720" becomes "720p", and MenuItem_Click later stores that header as the
        /// download's quality. The Offline_data rides in Tag, and a new style per item gives a thin
        /// black border.
        /// </summary>
        private void AddQualityOption(string quality, Offline_data offline_Data)
        {
            var qualityIcon = new System.Windows.Controls.Image
            {
                Source = new BitmapImage(new Uri("Images/black-circle.png", UriKind.RelativeOrAbsolute)),
                Width = 10,
                Height = 10
            };

            var menuItem = new MenuItem
            {
                Header = quality + "p",
                Tag = offline_Data,
                Icon = qualityIcon, // Set the Image control as the Icon property
                IsCheckable = true
            };
            Style menuItemStyle = new Style(typeof(MenuItem));
            menuItemStyle.Setters.Add(new Setter(BorderBrushProperty, System.Windows.Media.Brushes.Black));
            menuItemStyle.Setters.Add(new Setter(BorderThicknessProperty, new System.Windows.Thickness(0.1)));
            menuItem.Style = menuItemStyle;

            menuItem.Click += MenuItem_Click;

            dynamicContextMenu.Items.Add(menuItem);
        }




        /// <summary>
        /// Handles a quality choice. After a Yes it marks this entry as the only checked one,
        /// refuses a video that is already stored or already downloading, and otherwise queues the
        /// file and records it as "Processing". A No unchecks the entry again, because a checkable
        /// MenuItem toggles itself when clicked.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            var MessageBox = System.Windows.MessageBox.Show("Do You Want to Download this Video?", "Confirmation", MessageBoxButton.YesNo);
            if (MessageBox == System.Windows.MessageBoxResult.Yes)
            {
                var menuItem = sender as MenuItem;
                // Retrieve the video URL from MenuItem's Tag property
                var offline_data = menuItem.Tag as Offline_data;
                // The global flag and the spinner are reset before the duplicate checks. The early
                // returns below leave the spinner showing and Download_Grid hidden.
                App.downloadsuccess = false;
                Download_Grid.Visibility = Visibility.Hidden;
                loading.Visibility = Visibility.Visible;
                try
                {
                    // Called from the UI thread, so Dispatcher.Invoke runs synchronously. It
                    // unchecks every other checkable sibling, whether the entry sits in a
                    // ContextMenu or a parent MenuItem, giving radio-button behaviour.
                    if (sender is MenuItem)
                    {
                        App.Current.Dispatcher.Invoke(() =>
                        {
                            MenuItem thisMenuItem = (MenuItem)sender;

                            IEnumerable<MenuItem> menuItems = null;
                            if (thisMenuItem.Parent is ContextMenu)
                            {
                                ContextMenu contextMenu = (ContextMenu)thisMenuItem.Parent;
                                menuItems = contextMenu.Items.OfType<MenuItem>();
                            }
                            else if (thisMenuItem.Parent is MenuItem)
                            {
                                MenuItem parentMenu = (MenuItem)thisMenuItem.Parent;
                                menuItems = parentMenu.Items.OfType<MenuItem>();
                            }

                            if (menuItems != null)
                            {
                                foreach (MenuItem item in menuItems)
                                {
                                    if (item.IsCheckable && item != thisMenuItem)
                                    {
                                        item.IsChecked = false;
                                    }
                                }
                            }
                        });
                    }

                    var CourseId = offline_data.Course_Id;
                    var VideoId = offline_data.Video_Id;
                    var VDCId = offline_data.Vdc_Id;

                    // A non-empty record means the video is already stored locally, whatever
                    // quality was picked.
                    var localdata = App.localDatabase.Get_Offline_Video_File_Path_And_Remaining_Time(App.User_ID, CourseId, VideoId, VDCId);
                    if (localdata != "")
                    {
                        System.Windows.MessageBox.Show("Video already downloaded.", "", MessageBoxButton.OK);
                        return;
                    }
                    else if (App.Offline_File_Downloader.Contains_Control_Already(CourseId, VideoId))
                    {
                        System.Windows.MessageBox.Show("Already Downloading...", "Information", MessageBoxButton.OK);
                        return;
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("Downloading Started!", "Information", MessageBoxButton.OK);
                        // Offline_Video_File_Path ends with a backslash, so FileInfo's Directory
                        // is the Offline_Content folder itself, and it is created if missing.
                        FileInfo fileinfo = new FileInfo(Offline_Video_File_Path);
                        if (!fileinfo.Directory.Exists)
                        {
                            fileinfo.Directory.Create();
                        }
                        // For example, course 12, video 34 and vdc 56 give
                        // "12_34_56_.welnenia_content".
                        var FilePath = Offline_Video_File_Path + CourseId + "_" + VideoId + "_" + VDCId + "_" + ".welnenia_content";
                        var url = offline_data.Url;
                        // Queues the video with the app-wide downloader. Validity is the current
                        // App.Server_Time as text, and Quality is the header such as "720p".
                        App.Offline_File_Downloader.Add_File_To_Download(new Models.Offline_Download.Offline_Video_Info
                        {
                            Course_Id = CourseId,
                            Video_Id = VideoId,
                            Vdc_ID = VDCId,
                            Validity = App.Server_Time.ToString(),
                            User_Id = App.User_ID,
                            File_Path = FilePath,
                            File_Name = offline_data.File_Name,
                            Quality = menuItem.Header.ToString()
                        },
                        url);
                        // A new subscription is added on every confirmed download. Each one runs
                        // Offline_File_Downloader_downloadsuccess whenever the shared downloader
                        // raises downloadsuccess.
                        App.Offline_File_Downloader.downloadsuccess += Offline_File_Downloader_downloadsuccess;
                        // The "Processing" row makes the constructors show the loading spinner for
                        // this video until its stored status becomes "Completed".
                        App.localDatabase.Insert_Offline_Video(App.User_ID, CourseId, VideoId, VDCId, "302", FilePath, offline_data.File_Name, menuItem.Header.ToString(), "", "Processing");
                    }
                }
                catch (Exception ex)
                {
                    // Any exception during queueing, for example a null Tag, is only reported in a
                    // message box, and the spinner stays as set above.
                    System.Windows.MessageBox.Show("ERROR: " + ex.Message, "", MessageBoxButton.OK);
                }
            }
            else
            {
               (sender as MenuItem).IsChecked= false;
            }
        }

        /// <summary>
        /// Reacts to the shared downloader's success event. The sender must be a
        /// Download_Video_Page whose CurrentDownloader carries an Offline_Video_Info in Tag, or the
        /// casts give null and the next line throws. The handler does not compare that video with
        /// this card's item.
        /// </summary>
        private void Offline_File_Downloader_downloadsuccess(object sender, EventArgs e)
        {
            var contextMenu = ((sender as WelneNia.Partial_View.Download_Video_Page)).CurrentDownloader;
            var data = contextMenu.Tag as WelneNia.Models.Offline_Download.Offline_Video_Info;
            vid_id = data.Video_Id;
            downloadsuccesstobook?.Invoke(this,null);
        }

        //Demo 3
        public Shop_Resource_Viewer(string Title, string Image_URL, string Local_Image_URL, bool Is_Live, bool Locked, string segment_info, FileResult data, string Content_layer, WelneNia.Models.Course_Details_Data course_details)
        {
            // Detailed card built from a FileResult. It follows the second constructor's flow
            // without the grid-layout title handling. Its quality menu and download grid do not
            // depend on purchase, and its lock logic changes only Lock_Course.
            InitializeComponent();

            if (App.clientdetails.appid == "932")
            {
                downloadButton.Visibility = Visibility.Hidden;
                Download_Grid.Visibility = Visibility.Hidden;
            }
            if (Title == null)
            {
                Title = "";
            }

            if (string.IsNullOrEmpty(data.start_date) || data.start_date == "0")
            {
                startDate = " ";
            }
            else
            {
                startDate = DateTimeOffset.FromUnixTimeSeconds(long.Parse(data.start_date)).AddHours(5).AddMinutes(30).ToString("dd MMM yyyy hh:mm tt");
            }
            if (string.IsNullOrEmpty(data.end_date) || data.end_date == "0")
            {
                endDate = " ";
            }
            else
            {
                endDate = DateTimeOffset.FromUnixTimeSeconds(long.Parse(data.end_date)).AddHours(5).AddMinutes(30).ToString("dd MMM yyyy hh:mm tt");
            }

            // Without extra_params only the title is placed, through the Title property.
            if (data.extra_params == null)
            {
                part1.Visibility = Visibility.Hidden;
                part2.Visibility = Visibility.Hidden;
                part3.Visibility = Visibility.Hidden;

                this.Title = Title;
            }
            else
            {
                // Same watch-time rules as for Shop_Course_Content: the parts show only for
                // limited file_type "3" items, and the int.Parse subtraction throws on null or
                // non-numeric text.
                if (data.file_type == "3")
                {

                    if (data.extra_params.is_limited == "0")
                    {
                        part1.Visibility = Visibility.Hidden;
                        part2.Visibility = Visibility.Hidden;
                        part3.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        part1.Visibility = Visibility.Visible;
                        part2.Visibility = Visibility.Visible;
                        part3.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    part1.Visibility = Visibility.Hidden;
                    part2.Visibility = Visibility.Hidden;
                    part3.Visibility = Visibility.Hidden;
                }

                var formattedDuration = TimeSpan.FromSeconds(Convert.ToDouble(data.video_length));
                string formattedString = formattedDuration.ToString(@"hh\:mm\:ss");
                video_length.Text = formattedString;

                var formattedviewDuration = TimeSpan.FromSeconds(Convert.ToDouble(int.Parse(data.video_length) - int.Parse(data.remaining_time)));
                string formattedviewString = formattedviewDuration.ToString(@"hh\:mm\:ss");
                tot_Vtime.Text = formattedviewString;

                var formattedremDuration = TimeSpan.FromSeconds(Convert.ToDouble(data.remaining_time));
                string formattedremString = formattedremDuration.ToString(@"hh\:mm\:ss");
                rem_time.Text = formattedremString;

                // Here the date lines stay in the title, because nothing below assigns Title
                // again.
                if (startDate != " " && endDate != " ")
                {
                    this.Title = Title + "\nStart Date : " + startDate + "\nEnd Date : " + endDate;
                }
                else
                {
                    this.Title = Title;
                }

            }
            // Unlike the second constructor, the menu is built whenever bitrate_urls is non-null,
            // purchased or not. course_details.course_detail must still be non-null for the ids.
            if (data.bitrate_urls != null)
            {

                if ((data.bitrate_urls.Count == 0))
                {
                    Download_Grid.Visibility = Visibility.Hidden;
                    downloadButton.Visibility = Visibility.Hidden;
                }
                else
                {
                    dynamicContextMenu.Items.Clear();
                    foreach (var bitrate in data.bitrate_urls)
                    {
                        var title = bitrate.title; // eg: 2160
                        var url = bitrate.url;



                        var offline_data = new Offline_data();

                        offline_data.Url = bitrate.url;
                        offline_data.Course_Id = course_details.course_detail.id;
                        offline_data.Vdc_Id = data.vdc_id;
                        offline_data.Video_Id = data.id;
                        offline_data.File_Name = data.title;
                        offline_data.remaining_time = data.remaining_time;
                        offline_data.Thumbnail_Url = data.thumbnail_url;

                        AddQualityOption(title, offline_data);
                    }
                }
            }

            //setting the color
            Models.Client_details Client_details_Data = new Models.Client_details
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath,
                complementary_color = App.clientdetails.complementary_color
            };
            this.DataContext = Client_details_Data;

            // Photo_Saving_URL is set just before Item_Image_URL, as the setter needs, and
            // is_Folder keeps its default false.
            this.Photo_Saving_URL = Local_Image_URL;
            this.Item_Image_URL = Image_URL;
            Live_Blinker.Visibility = Is_Live ? (Locked ? Visibility.Collapsed : Visibility.Visible) : Visibility.Collapsed;
            Lock_Course.Visibility = Locked ? Visibility.Visible : Visibility.Collapsed;



            // Same day-wise rule as the second constructor, worked through RemainingDays + 1
            // against day_wise, but only Lock_Course is changed here.
            if (Content_layer != "3")
            {
               
                Lock_Course.Visibility = Visibility.Collapsed;


                DateTimeOffset date = DateTimeOffset.FromUnixTimeSeconds(System.Convert.ToInt32(App.PurchaseDate));
                DateTimeOffset value = date.AddHours(5);
                DateTimeOffset addvalue = value.AddMinutes(30);
                int RemainingDays = (App.Server_Time - addvalue).Days;

                if (data.day_wise == "0" || data.day_wise == "1")
                {
                   
                    Lock_Course.Visibility = Visibility.Collapsed;
                    data.isDayWiseValidate = "1";
                }
                else if (Convert.ToInt32(data.day_wise) == RemainingDays + 1)
                {
                    Lock_Course.Visibility = Visibility.Collapsed;
                    data.isDayWiseValidate = "1";
                }
                else if (RemainingDays + 1 > Convert.ToInt32(data.day_wise))
                {
                    Lock_Course.Visibility = Visibility.Collapsed;
                    data.isDayWiseValidate = "1";
                }
                else
                {
                    Lock_Course.Visibility = Visibility.Visible;
                    date = DateTimeOffset.FromUnixTimeSeconds(System.Convert.ToInt32(App.PurchaseDate) + (86400 * Convert.ToInt32(data.day_wise)) - 86400);
                    date = date.AddHours(5);
                    date = date.AddMinutes(30);

                    string Date = date.ToString("dd MMM yyyy hh:mm tt");
                    data.isValidDateForVideo = Date.ToString();
                    data.isDayWiseValidate = "0";
                    part1.Visibility = Visibility.Hidden;
                    part2.Visibility = Visibility.Hidden;
                    part3.Visibility = Visibility.Hidden;
                }
            }

            // Layer "3" status display reads the same '|'-separated offline record as the second
            // constructor.
            if (Content_layer == "3")
            {
                var data2 = App.localDatabase.Get_Offline_Video_File_Path_And_Remaining_Time(App.User_ID, course_details.course_detail.id, data.id, data.vdc_id);
                if (data2 != "")
                {
                    if (data.is_download == "1" && data.is_live != "1" && data.video_type == "7")
                    {
                        var parts2 = data2.Split('|');

                        if (parts2.Length >= 3)
                        {
                            var file_path2 = parts2[0];
                            var videoquality = parts2[1];
                            var processingquality = parts2[2];
                            if (processingquality == "Completed")
                            {
                                Download_Grid.Visibility = Visibility.Hidden;
                                successImage.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                Download_Grid.Visibility = Visibility.Hidden;
                                loading.Visibility = Visibility.Visible;
                            }
                        }
                    }
                }
                else if (data.is_download == "1" && data.is_live != "1" && data.video_type == "7")
                {
                    // For unpurchased items too, a downloadable non-live video_type "7" with no
                    // offline record shows the download grid, even after the appid "932" check hid
                    // it.
                    Download_Grid.Visibility = Visibility.Visible;

                }

                if (course_details.course_detail.is_purchased == "1")
                {
                    DateTimeOffset date = DateTimeOffset.FromUnixTimeSeconds(System.Convert.ToInt32(App.PurchaseDate));
                    DateTimeOffset value = date.AddHours(5);
                    DateTimeOffset addvalue = value.AddMinutes(30);
                    int RemainingDays = (App.Server_Time - addvalue).Days;

                    if (data.day_wise == "0" || data.day_wise == "1")
                    {                      
                        Lock_Course.Visibility = Visibility.Collapsed;
                        data.isDayWiseValidate = "1";
                    }
                    else if (Convert.ToInt32(data.day_wise) == RemainingDays + 1)
                    {                    
                        Lock_Course.Visibility = Visibility.Collapsed;
                        data.isDayWiseValidate = "1";
                    }
                    else if (RemainingDays + 1 > Convert.ToInt32(data.day_wise))
                    {                       
                        Lock_Course.Visibility = Visibility.Collapsed;
                        data.isDayWiseValidate = "1";
                    }
                    else
                    {                      
                        Lock_Course.Visibility = Visibility.Visible;
                        date = DateTimeOffset.FromUnixTimeSeconds(System.Convert.ToInt32(App.PurchaseDate) + (86400 * Convert.ToInt32(data.day_wise)) - 86400);
                        date = date.AddHours(5);
                        date = date.AddMinutes(30);
                        string Date = date.ToString("dd MMM yyyy hh:mm tt");
                        data.isValidDateForVideo = Date.ToString();
                        data.isDayWiseValidate = "0";
                        part1.Visibility = Visibility.Hidden;
                        part2.Visibility = Visibility.Hidden;
                        part3.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    // Unpurchased layer "3" items follow the Locked argument, and a locked one
                    // also hides its watch-time parts.
                    if (Locked)
                    {
                        Lock_Course.Visibility = Visibility.Visible;
                        part1.Visibility = Visibility.Hidden;
                        part2.Visibility = Visibility.Hidden;
                        part3.Visibility = Visibility.Hidden;
                      
                    }
                    else
                    {
                        Lock_Course.Visibility = Visibility.Collapsed;
                    }
                }

            }

            // Same blink timer setup as the other live constructors.
            if (Is_Live)
            {
                this.Live_Blinker_Timer = new DispatcherTimer();
                Live_Blinker_Timer.Interval = TimeSpan.FromSeconds(1);
                Live_Blinker_Timer.Tick += Live_Blinker_Timer_Tick;
                Live_Blinker_Timer.Start();
                this.Unloaded += (sen, ev) => Live_Blinker_Timer.Stop();
                this.Loaded += (sen, ev) => Live_Blinker_Timer.Start();
            }

            if (!string.IsNullOrWhiteSpace(segment_info))
            {
                txt_Segment_Info.Text = segment_info;
            }
            else
            {
                txt_Segment_Info.Text = "";
            }

            if (Content_layer == "3")
            {
                if (data.file_type != "1" && data.file_type != "8" && data.file_type != "7" && data.file_type != "6" && data.video_type != "7")
                {
                    txt_Segment_Info.Text = "Valid Till : " + (!string.IsNullOrEmpty(data.start_date) && data.start_date != "0" ? DateTimeOffset.FromUnixTimeSeconds(long.Parse(data.start_date)).AddHours(5).AddMinutes(30).ToString("dd MMM yyyy hh:mm tt") : DateTimeOffset.FromUnixTimeSeconds(long.Parse("0")).AddHours(5).AddMinutes(30).ToString("dd MMM yyyy hh:mm tt"));
                }
                // Same precedence as in the second constructor: appid "89" matches for any
                // video_type.
                if (data.video_type == "7" && App.clientdetails.appid == "427" || App.clientdetails.appid == "89")
                {
                    txt_Segment_Info.Text = "Start Date : " + DateTimeOffset.FromUnixTimeSeconds(long.Parse(data.validity_start_date)).AddHours(5).AddMinutes(30).ToString("dd MMM yyyy hh:mm tt") + "  End Date : " + DateTimeOffset.FromUnixTimeSeconds(long.Parse(data.validity_end_date)).AddHours(5).AddMinutes(30).ToString("dd MMM yyyy hh:mm tt");

                }
            }
        }

        /// <summary>
        /// Blinks the active live indicator with an uneven rhythm. Each tick flips visibility and
        /// sets the next interval, so the dot stays visible for 1 s and hidden for 0.5 s. The grid
        /// layout toggles Live_Blinker for layers "2" and "3" and Live_Blinker_grid for any other
        /// layer, including the null gContentLayer of constructors that never set it.
        /// </summary>
        private void Live_Blinker_Timer_Tick(object sender, EventArgs e)
        {
            if (App.isSubjectLayoutGrid == "1")
            {
                if (gContentLayer == "2" || gContentLayer == "3")
                {
                    if (Live_Blinker.Visibility == Visibility.Visible)
                    {
                        Live_Blinker_Timer.Interval = TimeSpan.FromMilliseconds(500);
                        Live_Blinker.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        Live_Blinker_Timer.Interval = TimeSpan.FromSeconds(1);
                        Live_Blinker.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    if (Live_Blinker_grid.Visibility == Visibility.Visible)
                    {
                        Live_Blinker_Timer.Interval = TimeSpan.FromMilliseconds(500);
                        Live_Blinker_grid.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        Live_Blinker_Timer.Interval = TimeSpan.FromSeconds(1);
                        Live_Blinker_grid.Visibility = Visibility.Visible;
                    }
                }

            }

            // In the list layout both gCourseDetails branches toggle Live_Blinker the same way. A
            // layout value other than "1", "0" or null makes the tick do nothing.
            if (App.isSubjectLayoutGrid == null || App.isSubjectLayoutGrid == "0")
            {
                if (gCourseDetails == "1")
                {
                    if (Live_Blinker.Visibility == Visibility.Visible)
                    {
                        Live_Blinker_Timer.Interval = TimeSpan.FromMilliseconds(500);
                        Live_Blinker.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        Live_Blinker_Timer.Interval = TimeSpan.FromSeconds(1);
                        Live_Blinker.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    if (Live_Blinker.Visibility == Visibility.Visible)
                    {
                        Live_Blinker_Timer.Interval = TimeSpan.FromMilliseconds(500);
                        Live_Blinker.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        Live_Blinker_Timer.Interval = TimeSpan.FromSeconds(1);
                        Live_Blinker.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Hover highlight. Grid cards of layer "1" shift inward by their margins, get a tighter
        /// shadow and take the complementary colour. Other cards only change background.
        /// BrushConverter throws if complementary_color is null or not a valid colour string. The
        /// brush is frozen before use.
        /// </summary>
        private void subjectGrid_MouseEnter(object sender, MouseEventArgs e)
        {
            if (App.isSubjectLayoutGrid == "1" && gContentLayer == "1")
            {
                Main_Body.Margin = new System.Windows.Thickness(2, 2, 5, 5);
                Grid_Border.Margin = new System.Windows.Thickness(2, 2, 5, 5);
                DropShadowEffect myDropShadowEffect = new DropShadowEffect();
                myDropShadowEffect.BlurRadius = 1;
                myDropShadowEffect.ShadowDepth = 2;
                myDropShadowEffect.Direction = 315;
                Color color = System.Windows.Media.Color.FromRgb(0, 0, 0);
                myDropShadowEffect.Color = color;
                myDropShadowEffect.Opacity = 0.5;
                Grid_Border.Effect = myDropShadowEffect;

                var color22 = new System.Windows.Media.BrushConverter();
                Brush brush = (Brush)color22.ConvertFrom(App.clientdetails.complementary_color);
                brush.Freeze();

                Main_Body.Background = brush;
            }
            else
            {
                var color22 = new System.Windows.Media.BrushConverter();
                Brush brush = (Brush)color22.ConvertFrom(App.clientdetails.complementary_color);
                brush.Freeze();

                Main_Body.Background = brush;
            }
        }

        /// <summary>
        /// Undoes the hover state. Grid layer "1" cards get zero margins, a white border
        /// background, a softer 6-pixel shadow at 0.4 opacity and a light grey body. Other cards
        /// only get the grey body back.
        /// </summary>
        private void subjectGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            if (App.isSubjectLayoutGrid == "1" && gContentLayer == "1")
            {
                Grid_Border.Margin = new System.Windows.Thickness(0, 0, 0, 0);
                Main_Body.Margin = new System.Windows.Thickness(0, 0, 0, 0);
                Grid_Border.Background = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFFFFF"));
                DropShadowEffect myDropShadowEffect = new DropShadowEffect();
                myDropShadowEffect.BlurRadius = 6;
                myDropShadowEffect.Direction = 315;
                Color color = System.Windows.Media.Color.FromRgb(0, 0, 0);
                myDropShadowEffect.Color = color;
                myDropShadowEffect.Opacity = 0.4;
                Grid_Border.Effect = myDropShadowEffect;
                Main_Body.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(245, 245, 245));


            }
            else
            {
                Main_Body.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(245, 245, 245));
            }
        }

        private void Video_Bitrate_combobox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Downloads a file to savePath with WebClient.DownloadFile. The method has no await, so it
        /// blocks the calling thread until done. Download errors are written to the console, and
        /// only exceptions outside that inner try reach the message box.
        /// </summary>
        private async Task DownloadVideoAsync(string videoUrl, string savePath)
        {
            using (var httpClient = new HttpClient())
            {
                try
                {
                    WebClient client = new WebClient();

                    try
                    {
                        client.DownloadFile(videoUrl, savePath);

                        System.Console.WriteLine("Video downloaded successfully!");
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine("An error occurred: " + ex.Message);
                    }
                }

                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show("An error occurred: " + ex.Message, "", MessageBoxButton.OK);
                }
            }
        }     
        private void Video_Bitrate_combobox_Loaded(object sender, RoutedEventArgs e)
        {

        }
       


        /// <summary>
        /// Opens the quality menu from a button click, instead of waiting for a right-click.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {

            dynamicContextMenu.IsOpen = true;
        }
        /// <summary>
        /// Holds the formatted start date, or a single space when there is none. The title logic
        /// tests for that space.
        /// </summary>
        public string startDate;
        public string endDate;
        /// <summary>
        /// The course's is_purchased text, stored only by the Shop_Course_Content constructor.
        /// </summary>
        public string gCourseDetails;
        /// <summary>
        /// Content layer, stored only by the Shop_Course_Content constructor. The blink timer and
        /// hover handlers branch on it, and it stays null for the other constructors.
        /// </summary>
        public string gContentLayer;
        public bool gIsLive;
        public bool gIsLock;
        /// <summary>
        /// Read by the Item_Image_URL setter to show the folder icon. It must be set before that
        /// property is assigned.
        /// </summary>
        public bool is_Folder;

        /// <summary>
        /// Video id of the shared downloader's current item, written just before
        /// downloadsuccesstobook is raised.
        /// </summary>
        public string vid_id;
        /// <summary>
        /// Opens the same quality menu on a mouse press on the download image.
        /// </summary>
        private void downloadbuttton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            dynamicContextMenu.IsOpen = true;
        }

        /// <summary>
        /// When the sender is an Image with a ContextMenu, the menu is opened directly and the
        /// event is marked handled to replace the default opening. Other senders are left
        /// untouched.
        /// </summary>
        private void downloadbuttton_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            Image image = sender as Image;
            if (image != null)
            {

                if (image.ContextMenu != null)
                {
                    image.ContextMenu.IsOpen = true;
                }
                e.Handled = true;
            }
        }

       


    /// <summary>
    /// Raised by PdfButton_Click with the clicked button as sender. The item data is in
    /// pdfbuttonorginal.Tag, set by the constructor.
    /// </summary>
    public event EventHandler PdfButtonClick;
        private void PdfButton_Click(object sender, RoutedEventArgs e)
        {
            // The global pdf_click flag is set before the event is raised, so handlers already see
            // it as true.
            App.pdf_click= true;
            PdfButtonClick?.Invoke(sender,null);
        }
    }
}
