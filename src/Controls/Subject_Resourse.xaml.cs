/*
 * A tile user control that shows a course resource's title and thumbnail, and stamps day-wise
 * unlock results onto the Shop_Course_Content it is given. The constructor binds client colors
 * through DataContext, stores the local cache path in Photo_Saving_URL, then sets Name and
 * Item_Image_URL. The Item_Image_URL setter loads a cached file, starts a background download
 * whose completion handler loads the image one second later, or, when no URL is given, reads
 * Photo_Saving_URL as a content-type code and shows the client logo or a bundled icon. Because the
 * setter reads Photo_Saving_URL and is_Folder, both must hold their values before Item_Image_URL
 * is assigned. Mouse enter and leave swap the tile between a hover and a resting look.
 */
using YoutubeExplode;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using WelneNia.Models;
using System.Net;

namespace WelneNia.Controls
{
    /// <summary>
    ///     Interaction logic for Subject_Resourse.xaml
    /// </summary>
    public partial class Subject_Resourse : UserControl
    {
        /// <summary>
        /// Backing value for Name; the setter also copies it into the Item_Name text block.
        /// </summary>
        private string _Name;
        private string _Item_Image_URL;

        /// <summary>
        /// Holds either the local file path where the thumbnail is cached or, when no image URL is
        /// given, a short code that the Item_Image_URL setter maps to an icon.
        /// </summary>
        string Photo_Saving_URL = "";
        public Subject_Resourse(string Title, string Image_URL, string Local_Image_URL, bool Is_Live, bool Locked,
            string segment_info, Shop_Course_Content data, string Content_layer, Course_Details_Data course_details)
        {
            InitializeComponent();
            // When extra_params is set, video_length and remaining_time must parse as integers, or
            // int.Parse throws and construction fails; for example "600" and "150" give a watched
            // span of 450 seconds, 00:07:30.
            if (data.extra_params != null)
            {
                var course_Duration_total_inseconds = TimeSpan.FromSeconds(Convert.ToDouble(data.video_length));
                course_Duration_total_inseconds.ToString(@"hh\:mm\:ss");

                var course_Duration_watched_inseconds = TimeSpan.FromSeconds(Convert.ToDouble(int.Parse(data.video_length) - int.Parse(data.remaining_time)));
                course_Duration_watched_inseconds.ToString(@"hh\:mm\:ss");

                var course_Duration_remaining_inseconds = TimeSpan.FromSeconds(Convert.ToDouble(data.remaining_time));
                course_Duration_remaining_inseconds.ToString(@"hh\:mm\:ss");
            }
            else
            {
                Name = Title;
            }
            // Copies four color and logo fields from App.clientdetails into a new Client_details
            // that the XAML binds to; other fields of the new object keep their defaults.
            var client=new Client_details { secondarycolor = App.clientdetails.secondarycolor, primarycolor = App.clientdetails.primarycolor, logopath = App.clientdetails.logopath, complementary_color = App.clientdetails.complementary_color };
            this.DataContext = client;
            // Has to come before the Item_Image_URL assignment below, because that setter reads
            // this field to pick the cache file or the icon.
            Photo_Saving_URL = Local_Image_URL;
            
            Name = Title;
            Item_Image_URL = Image_URL;
            // Day-wise unlocking is worked out for every content layer except "3"; for layer "3"
            // the data's flags are left untouched.
            if(Content_layer!="3")
            {
                // App.PurchaseDate is read as Unix seconds, and Convert.ToInt32 throws for values
                // that are not numbers or exceed Int32.MaxValue; the instant is then moved forward
                // 5 hours 30 minutes before the difference to App.Server_Time is taken in whole,
                // truncated days.
                var Purchased_Date_UTC_Zero_Offset = DateTimeOffset.FromUnixTimeSeconds(Convert.ToInt32(App.PurchaseDate));
                Purchased_Date_UTC_Zero_Offset = Purchased_Date_UTC_Zero_Offset.AddHours(5);
                Purchased_Date_UTC_Zero_Offset = Purchased_Date_UTC_Zero_Offset.AddMinutes(30);
                var days = (App.Server_Time - Purchased_Date_UTC_Zero_Offset).Days;

                // Day-wise values "0" and "1" always unlock; otherwise the item unlocks once days
                // + 1 reaches day_wise. For example, three full days after purchase days is 3, so
                // day_wise "4" unlocks and "5" stays locked.
                if (data.day_wise == "0" || data.day_wise=="1")
                {
                    data.isDayWiseValidate = "1";
                }
                else if ((Convert.ToInt32(data.day_wise) == (days + 1)) || ((days + 1) > Convert.ToInt32(data.day_wise)))
                {
                    data.isDayWiseValidate = "1";
                }
                else
                {
                    // The unlock moment is purchase time plus (day_wise - 1) days, shifted by the
                    // same 5:30; for day_wise 5 that adds 4 × 86400 = 345600 seconds, and the text
                    // uses the current culture's month and AM/PM names.
                    var day_One_UTC_Zero_Offset = DateTimeOffset.FromUnixTimeSeconds(Convert.ToInt32(App.PurchaseDate) +(86400*Convert.ToInt32(data.day_wise))-86400L);
                    day_One_UTC_Zero_Offset = day_One_UTC_Zero_Offset.AddHours(5);
                    day_One_UTC_Zero_Offset = day_One_UTC_Zero_Offset.AddMinutes(30);
                    
                    var ss = day_One_UTC_Zero_Offset.ToString("dd MMM yyyy hh:mm tt");
                    data.isValidDateForVideo = ss.ToString();
                    data.isDayWiseValidate = "0";
                }
            }
           

            // Each assignment rewrites Item_Name and runs the whole image setter again, including
            // any cache check or download.
            Name = Title;
            Item_Image_URL = Image_URL;
        }

        /// <summary>
        /// Declared without new, this property hides FrameworkElement.Name: code typed as
        /// Subject_Resourse reads the title, while code holding a FrameworkElement reference reads
        /// the element's own name.
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                Item_Name.Text = value;
            }
        }

        /// <summary>
        /// A non-blank value takes the cache-or-download path; a blank or null value falls to the
        /// type-code icons. Any exception in the cache path is swallowed, and the tile keeps
        /// whatever image it had.
        /// </summary>
        public string Item_Image_URL
        {
            get { return _Item_Image_URL; }
            set
            {
                _Item_Image_URL = value;
                if (!string.IsNullOrWhiteSpace(value))
                {
                   try
                    {
                        // Creates the cache folder on demand; an empty or null Photo_Saving_URL
                        // makes FileInfo throw, which the outer catch absorbs, leaving no image.
                        if (!(new FileInfo(Photo_Saving_URL)).Directory.Exists)
                        {
                            (new FileInfo(Photo_Saving_URL)).Directory.Create();
                        }
                        // A missing file or a zero-length file both count as not cached, so an
                        // earlier empty write is downloaded again.
                        if (!File.Exists(Photo_Saving_URL) || new FileInfo(Photo_Saving_URL).Length == 0)
                        {
                            try
                            {
                                // Folders always show the bundled folder icon and ignore the URL;
                                // is_Folder only counts if it is set before this setter runs.
                                if (is_Folder)
                                {
                                    Image_Mask_BG.ImageSource = Helper.GetImageFromResource("Images/folder.png");
                                    Resource_Image.Source = Helper.GetImageFromResource("Images/folder.png");
                                }
                                else
                                {
                                    // DownloadFileAsync returns at once and
                                    // Client_DownloadFileCompleted handles the result; a malformed
                                    // URL throws from new Uri and lands in the catch below.
                                    using (WebClient client = new WebClient())
                                    {
                                        client.DownloadFileCompleted += Client_DownloadFileCompleted;
                                        client.DownloadFileAsync(new Uri(Item_Image_URL), Photo_Saving_URL);
                                    }                                  
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else
                        {
                            //Load image from saved URL

                            var Loaded_Image = new BitmapImage(new Uri(Photo_Saving_URL));
                            // The cached file is decoded before the folder check, so an unreadable
                            // file throws into the outer catch even for folders.
                            if (is_Folder)
                            {
                                Image_Mask_BG.ImageSource = Helper.GetImageFromResource("Images/folder.png");
                                Resource_Image.Source = Helper.GetImageFromResource("Images/folder.png");
                            }
                            else
                            {
                                Resource_Image.Source = Loaded_Image;
                                Image_Mask_BG.ImageSource = Loaded_Image;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // Codes that match no branch below leave the images as they were.
                    if (Photo_Saving_URL != null)
                        if (Photo_Saving_URL == "1")
                        {
                            // PDF
                            try
                            {
                                // Each type code first tries the client logo, and only if logopath
                                // is null, not a valid URI or fails to load does the catch show
                                // the bundled icon, so a working logo hides every per-type icon.
                                Image_Mask_BG.ImageSource = new BitmapImage(new Uri(App.clientdetails.logopath));
                                Resource_Image.Source = new BitmapImage(new Uri(App.clientdetails.logopath));
                            }
                            catch
                            {
                                Image_Mask_BG.ImageSource = Helper.GetImageFromResource("Images/PDF.png");
                                Resource_Image.Source = Helper.GetImageFromResource("Images/PDF.png");
                            }                         
                        }
                        else if (Photo_Saving_URL == "3"||Photo_Saving_URL=="10")
                        {
                            // Video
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
                            // Test/Quiz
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
                            // Image/Gallery
                            try
                            {
                                Image_Mask_BG.ImageSource = new BitmapImage(new Uri(App.clientdetails.logopath));
                                Resource_Image.Source = new BitmapImage(new Uri(App.clientdetails.logopath));
                            }
                            catch
                            {
                                Image_Mask_BG.ImageSource = Helper.GetImageFromResource("Images/Image.png");
                                Resource_Image.Source =
                                    Helper.GetImageFromResource("Images/Image.png");
                            }
                        }
                        else if (Photo_Saving_URL == "7")
                        {
                            // Book
                            try
                            {
                                Image_Mask_BG.ImageSource = new BitmapImage(new Uri(App.clientdetails.logopath));
                                Resource_Image.Source = new BitmapImage(new Uri(App.clientdetails.logopath));
                            }
                            catch
                            {
                                Image_Mask_BG.ImageSource = Helper.GetImageFromResource("Images/book.png");
                                Resource_Image.Source =
                                    Helper.GetImageFromResource("Images/book.png");
                            }                             
                        }
                        else if (Photo_Saving_URL == "11" || Photo_Saving_URL == "8")
                        {
                            // Youtube/web Url
                            try
                            {
                                Image_Mask_BG.ImageSource = new BitmapImage(new Uri(App.clientdetails.logopath));
                                Resource_Image.Source = new BitmapImage(new Uri(App.clientdetails.logopath));
                            }
                            catch
                            {
                                Image_Mask_BG.ImageSource = Helper.GetImageFromResource("Images/link.png");
                                Resource_Image.Source =
                                    Helper.GetImageFromResource("Images/link.png");
                            }
                        }
                }
            }
        }

        /// <summary>
        /// Loads when the download completed and the file exists. A failed or cancelled download
        /// removes the partial file. Any failure is swallowed and the tile keeps its current image.
        /// </summary>
        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null || e.Cancelled)
            {
                try { File.Delete(Photo_Saving_URL); } catch { }
                return;
            }
            // The one-second delay is counted by Delay_Executer, and Dispatcher.Invoke runs the
            // load on the control's UI thread, which owns Resource_Image and Image_Mask_BG.
            Delay_Executer delay = new Delay_Executer { Intervel = TimeSpan.FromSeconds(1) };
            delay.Delayed_Worker += (l, m) =>
            {
                this.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        // The file is checked again because it may have been removed during the
                        // delay; the catch keeps a corrupt file from reaching the caller.
                        if (File.Exists(Photo_Saving_URL))
                        {
                            var Loaded_Image = new BitmapImage(new Uri(Photo_Saving_URL));
                            Resource_Image.Source = Loaded_Image;
                            Image_Mask_BG.ImageSource = Loaded_Image;
                        }
                    }
                    catch { }
                    return;
                });
            };
            delay.Start();   
        }

        /// <summary>
        /// Read only inside the Item_Image_URL setter; since the constructor already runs that
        /// setter, changing this later takes effect on the next image assignment.
        /// </summary>
        public bool is_Folder = false;

        /// <summary>
        /// The hover margin 2,2,5,5 keeps the same total of 7 on each axis as the resting 0,0,7,7,
        /// so the tile shifts down-right without resizing while its shadow tightens.
        /// </summary>
        private void Main_Body_MouseEnter(object sender, MouseEventArgs e)
        {


            Main_Body.Margin = new Thickness(2, 2, 5, 5);
            Main_Body_Shadow_Effect.Margin = new Thickness(2, 2, 5, 5);

            var Shadow_Effect = new DropShadowEffect();
            Shadow_Effect.BlurRadius = 1;
            Shadow_Effect.ShadowDepth = 2;
            Shadow_Effect.Direction = 315;
            Shadow_Effect.Color = Color.FromRgb(0, 0, 0);
            Shadow_Effect.Opacity = 0.5;
            Main_Body_Shadow_Effect.Effect = Shadow_Effect;

            var brush_converter = new BrushConverter();
            // ConvertFrom throws if secondarycolor is null or not a color string; Freeze makes the
            // brush read-only before it is assigned.
            Brush backgroundBrush =
                (Brush)brush_converter.ConvertFrom(App.clientdetails.secondarycolor);
            backgroundBrush.Freeze();
            this.Main_Body.Background = backgroundBrush;
        }

        /// <summary>
        /// Restores the resting offset, the wider and deeper shadow and the fixed light grey
        /// background, whatever color the hover used.
        /// </summary>
        private void Main_Body_MouseLeave(object sender, MouseEventArgs e)
        {
            Main_Body.Margin = new Thickness(0, 0, 7, 7);
            Main_Body_Shadow_Effect.Margin = new Thickness(0, 0, 7, 7);

            var Shadow_Effect = new DropShadowEffect();
            Shadow_Effect.BlurRadius = 6;
            Shadow_Effect.ShadowDepth = 4;
            Shadow_Effect.Direction = 315;
            Shadow_Effect.Color = Color.FromRgb(0, 0, 0);
            Shadow_Effect.Opacity = 0.5;
            Main_Body_Shadow_Effect.Effect = Shadow_Effect;


            this.Main_Body.Background =
                new SolidColorBrush(Color.FromRgb(245, 245, 245));
        }
    }
}
