/*
 * Shows one purchasable item as a card with its name, MRP, price, validity text and image, plus a
 * hover effect. The full constructor fills the text through the property setters. It then applies
 * app-specific and purchase overrides that blank the price labels. It sets Item_Image_URL last,
 * because that setter reads Photo_Saving_URL. The image setter either shows the cached local file
 * or starts an asynchronous download into it, and Client_DownloadFileCompleted loads the
 * downloaded file one second later on the UI thread. The mouse enter and leave handlers swap
 * margins, shadow and background to make the card look pressed and released.
 */
#region ImportedNamepaces

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.ComponentModel;
using System.Net;
using System.IO;

using WelneNia.Models;

#endregion

namespace WelneNia.Controls
{
    public partial class Item_Box : UserControl
    {
        #region MyProperties

        /// <summary>
        /// Backing fields: each setter stores its value here and also writes the formatted text
        /// into its named TextBlock.
        /// </summary>
        string _Name;
        double _MRP;
        double _Price;
        string _Validity;
        string _Item_Image_URL;

        public string Name { get => _Name; set { _Name = value; Item_Name.Text = value; } }
        /// <summary>
        /// A zero or negative MRP leaves the MRP label empty rather than showing 0.
        /// </summary>
        public double MRP { get => _MRP; set { _MRP = value; Item_MRP.Text = (value > 0) ? value.ToString() : ""; } }
        /// <summary>
        /// A positive price is shown as its number. For zero or below, the phrase "Free for
        /// students" is moved into R1 and every other price and currency label is cleared, so the
        /// card shows only that phrase. For example, Price = 0 leaves R1 reading "Free for
        /// students" and Item_Price empty.
        /// </summary>
        public double Price
        {
            get => _Price;

            set
            {
                _Price = value; Item_Price.Text = (value > 0) ? value.ToString() : "Free for students";
                if (value <= 0)
                {
                    R1.Text = Item_Price.Text;
                    Item_Price.Text = "";
                    E1.Text = "";
                    Item_MRP.Text = "";
                    R2.Text = "";
                    E2.Text = "";
                }
            }
        }

        public string Validity { get => _Validity; set { _Validity = value; Validity_txt.Text = value; } }
        /// <summary>
        /// A non-blank URL caches the image at Photo_Saving_URL: an existing non-empty file is
        /// shown at once, and a missing or zero-length file triggers a download into that path.
        /// Photo_Saving_URL must already be set, since it decides both the folder to create and the
        /// file to check. A blank URL only stores the value and leaves the image alone. Exceptions
        /// are caught here, so a failure leaves the image empty.
        /// </summary>
        public string Item_Image_URL
        {
            get => _Item_Image_URL;

            set
            {
                _Item_Image_URL = value;
                if (!String.IsNullOrWhiteSpace(value))
                {
                    try
                    {

                        // The target folder is created first so the download has somewhere to
                        // write.
                        if (new FileInfo(Photo_Saving_URL).Directory.Exists == false)
                        {
                            new FileInfo(Photo_Saving_URL).Directory.Create();
                        }

                        // A zero-length file counts as missing, so a left-over empty file is
                        // fetched again.
                        if (File.Exists(Photo_Saving_URL) == false || new FileInfo(Photo_Saving_URL).Length==0)
                        {
                            try
                            {
                                //lets download the photo to the saving path if not exist,

                                using var Client = new WebClient();
                                // The handler is attached before the download starts so its
                                // completion is not missed.
                                Client.DownloadFileCompleted += Client_DownloadFileCompleted;
                                Client.DownloadFileAsync(new Uri(Item_Image_URL), Photo_Saving_URL);
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                        else
                        {
                            //if already exists.
                            var BitMap = new System.Windows.Media.Imaging.BitmapImage(new Uri(Photo_Saving_URL));
                            Item_Image.Source = BitMap;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// On error or cancellation the partial file is deleted, so the next set of Item_Image_URL
        /// finds no file and downloads again. On success the bitmap is loaded one second later
        /// through Delay_Executer, and the file's presence is checked again just before loading.
        /// </summary>
        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null || e.Cancelled)
            {
                try { File.Delete(Photo_Saving_URL); } catch { }
                return;
            }
            Delay_Executer Exe = new Delay_Executer() { Intervel = TimeSpan.FromSeconds(1) };
            Exe.Delayed_Worker += (l, m) =>
            {
                // Dispatcher.Invoke runs the load on the control's own thread, which owns
                // Item_Image.
                Dispatcher.Invoke(() =>
                {
                    try
                    {


                        if (File.Exists(Photo_Saving_URL))
                        {
                            var BitMap = new System.Windows.Media.Imaging.BitmapImage(new Uri(Photo_Saving_URL));
                            Item_Image.Source = BitMap;
                        }
                    }
                    catch
                    {

                    }
                });
            };
            Exe.Start();
        }

        /// <summary>
        /// Local cache path for the item image; it stays empty until the full constructor copies
        /// Item_Image_Local_URL into it.
        /// </summary>
        string Photo_Saving_URL = "";
        #endregion
        #region Constructor

        public Item_Box(string Item_Name, string purchaged, double Item_MRP, double Item_Price, string Item_Image_URL, string Item_Image_Local_URL, bool Is_Purchased, string Validity, bool show)
        {
            InitializeComponent();

            // For app id "183" both currency labels get the "Rs. " prefix; later steps may still
            // blank them.
            if (App.clientdetails.appid=="183")
            {
                R1.Text = "Rs. ";
                R2.Text = "Rs. ";
            }
            // The show flag toggles Item_blinker between visible and collapsed.
            if (show == false)
            {
                this.Item_blinker.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.Item_blinker.Visibility = Visibility.Visible;
            }
            // A new Client_details holding only the app's two colours and its logo path becomes
            // the binding source for the XAML.
            var model = new Client_details()
            {
                 secondarycolor=App.clientdetails.secondarycolor,
                 primarycolor=App.clientdetails.primarycolor,
                 logopath=App.clientdetails.logopath,


            };
            DataContext = model;


            // "0 Days" and "-1 Days" hide the details panel and clear the text; any other value is
            // shown with a "Valid Till : " prefix.
            if (Validity == "0 Days" || Validity == "-1 Days")
            {
                this.Validity = "";
                Item_details.Visibility = Visibility.Collapsed;
            }
            else
            {

                Item_details.Visibility = Visibility.Visible;

                // For app id "540" the trimmed text between the first and second colon is kept,
                // e.g. "Plan: 30 Days" becomes "Valid Till : 30 Days"; with no colon the whole
                // string is used.
                if (App.clientdetails.appid == "540")
                {
                    string[] array = Validity.Split(':');
                    if(array.Length>1)
                    {
                        string installarray = array[1].Trim();
                        this.Validity = "Valid Till : " + installarray;

                    }
                    else
                    {
                        this.Validity = "Valid Till : " + Validity;
                    }
                }
                else
                {
                    this.Validity = "Valid Till : " + Validity;

                }
            }

            // Stored before Item_Image_URL is assigned at the end, because that setter reads it.
            Photo_Saving_URL = Item_Image_Local_URL;

            Name = Item_Name;


            // For app id "540" with purchaged "1", is_purchaged shows "Purchased" and all price
            // labels are cleared; the MRP and Price setters are skipped, so those properties stay
            // 0.
            if (App.clientdetails.appid == "540" && purchaged=="1")
            {
                this.Item_MRP.Text = "";
                this.Item_Price.Text = "";
                this.is_purchaged.Text = "Purchased";

                R1.Text = "";
                E1.Text = "";
                R2.Text = "";
                E2.Text = "";
            }
            else
            {
                this.is_purchaged.Text = "";
                
                MRP = Item_MRP;
                Price = Item_Price;
            }
            
            // This runs after the price setters, so it overrides whatever they wrote, including
            // the free label in R1, and shows "Purchased" in the price label in its own colour at
            // size 14.
            if (Is_Purchased)
            {
                R1.Text = "";
                E1.Text = "";
                this.Item_MRP.Text = "";
                R2.Text = "";
                E2.Text = "";
                this.Item_Price.Text = "Purchased";
                this.Item_Price.Foreground = new SolidColorBrush(Color.FromRgb(114, 27, 1));
                this.Item_Price.FontSize = 14;
            }

            this.Item_Image_URL = Item_Image_URL;
        }

        /// <summary>
        /// Only builds the XAML; no fields are filled and Photo_Saving_URL stays empty.
        /// </summary>
        public Item_Box()
        {
            InitializeComponent();
        }

        #endregion
        #region Methods

        /// <summary>
        /// Margins change from (0,0,7,7) to (2,2,5,5), so the total on each axis stays 7 and the
        /// card moves two units down and right without resizing; with the smaller shadow this looks
        /// pressed. The background is converted from the app's complementary colour string and
        /// frozen.
        /// </summary>
        private void Main_Body_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Main_Body.Margin = new Thickness(2d, 2d, 5d, 5d);
            this.Main_Body_Shadow_Effect.Margin = new Thickness(2d, 2d, 5d, 5d);
            this.Main_Body_Shadow_Effect.Effect = new System.Windows.Media.Effects.DropShadowEffect
            {
                BlurRadius = 1d,
                ShadowDepth = 2d,
                Direction = 315d,
                Color = Color.FromRgb(0, 0, 0),
                Opacity = 0.5
            };


            var bc = new BrushConverter();
            Brush brush = (Brush)bc.ConvertFrom(App.clientdetails.complementary_color);
            brush.Freeze();
            this.Main_Body.Background = brush;
        }

        /// <summary>
        /// Restores the resting margins, the larger shadow and a fixed light grey background,
        /// undoing Main_Body_MouseEnter.
        /// </summary>
        private void Main_Body_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Main_Body.Margin = new Thickness(0.0, 0.0, 7.0, 7.0);
            this.Main_Body_Shadow_Effect.Margin = new Thickness(0.0, 0.0, 7.0, 7.0);
            this.Main_Body_Shadow_Effect.Effect = new System.Windows.Media.Effects.DropShadowEffect
            {
                BlurRadius = 6d,
                ShadowDepth = 4d,
                Direction = 315d,
                Color = Color.FromRgb(0, 0, 0),
                Opacity = 0.5
            };
            this.Main_Body.Background = new SolidColorBrush(Color.FromRgb(245, 245, 245));
        }
        #endregion
    }
}
