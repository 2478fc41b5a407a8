/*
 * Shows one course purchase record. The constructor fills in the title, purchase and expiry dates,
 * status, invoice and payment fields from a Course_Purchase_History, then sets Photo_Saving_URL
 * and assigns Item_Image_URL. The Item_Image_URL setter shows the header image from a local cache
 * file, or downloads it into that file first. When a download ends, Client_DownloadFileCompleted
 * loads the image. Photo_Saving_URL is the state these parts share, so it must be set before the
 * setter runs.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WelneNia.Models;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Course_Purchase_History_Items.xaml
    /// </summary>
    public partial class Course_Purchase_History_Items : UserControl
    {
        /// <summary>
        /// Backing field for the raw URL; the setter stores it before doing any file or network
        /// work, so it keeps the value even when loading the image fails.
        /// </summary>
        string _Item_Image_URL;
        public string Item_Image_URL { get => _Item_Image_URL; set {
                _Item_Image_URL = value;
                if (!string.IsNullOrWhiteSpace(value))
                    try
                    {
                        // Creates the CacheData folder on first use so the download has somewhere
                        // to write.
                        if (!new System.IO.FileInfo(Photo_Saving_URL).Directory.Exists) new System.IO.FileInfo(Photo_Saving_URL).Directory.Create();
                        // A missing or zero-byte cache file counts as not cached and starts a
                        // fresh download; any other file is reused as it is, with no check against
                        // the URL.
                        if (!System.IO.File.Exists(Photo_Saving_URL) || new System.IO.FileInfo(Photo_Saving_URL).Length == 0)
                        {
                            try
                            {
                                using (System.Net.WebClient client = new System.Net.WebClient())
                                {
                                    client.DownloadFileCompleted += Client_DownloadFileCompleted;
                                    // Downloads asynchronously into the cache path; the image is
                                    // set later in Client_DownloadFileCompleted, not here.
                                    client.DownloadFileAsync(new Uri(Item_Image_URL), Photo_Saving_URL);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else
                        {
                            // The same bitmap feeds both the foreground image and the background
                            // mask brush.
                            BitmapImage _Image = new BitmapImage(new Uri(Photo_Saving_URL));
                            Resource_Image.Source = _Image;
                            Image_Mask_BG.ImageSource = _Image;
                        }
                    }
                    catch { }


            } }

        private void Client_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // A failed or cancelled download deletes whatever was written, so the next assignment
            // of Item_Image_URL finds no file and downloads again.
            if (e.Error != null || e.Cancelled)
            {
                try { System.IO.File.Delete(Photo_Saving_URL); } catch { }
                return;
            }
            // Reads the file only after a one-second Delay_Executer interval. Dispatcher.Invoke
            // runs the image update on the control's own thread, which owns Resource_Image and
            // Image_Mask_BG.
            Delay_Executer delayer = new Delay_Executer() { Intervel = TimeSpan.FromSeconds(1) };
            delayer.Delayed_Worker += (l, m) =>
            {
                Dispatcher.Invoke(() =>
                {

                    try
                    {
                        if (System.IO.File.Exists(Photo_Saving_URL))
                        {
                            BitmapImage _Image = new BitmapImage(new Uri(Photo_Saving_URL));
                            Resource_Image.Source = _Image;
                            Image_Mask_BG.ImageSource = _Image;
                        }
                    }
                    catch { }
                });
            };
            delayer.Start();
        }

        /// <summary>
        /// Full cache path of the header image; it stays empty until the constructor sets it.
        /// </summary>
        string Photo_Saving_URL = "";
        public Course_Purchase_History_Items(Course_Purchase_History History_Data)
        {
            InitializeComponent();
            string currency = "₹ ";
            if (App.clientdetails.appid == "183") currency = "Rs. ";
            DataContext = new Client_details()
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath,
            };
            Course_Name.Text = History_Data.title;
            // Dates are Unix seconds shifted by a fixed 5 h 30 min before formatting, so a value
            // of 3600 lands at 06:30 on its day. A non-numeric value makes long.Parse throw out of
            // the constructor.
            Purchased_Date.Text = DateTimeOffset.FromUnixTimeSeconds(long.Parse(History_Data.purchase_date)).AddHours(5).AddMinutes(30).ToString("dd MMM yyyy");
            Expire_Date.Text = DateTimeOffset.FromUnixTimeSeconds(long.Parse(History_Data.expiry_date)).AddHours(5).AddMinutes(30).ToString("dd MMM yyyy");
            // Expiry is judged on the same shifted time against App.Server_Time, and an expired
            // course takes precedence over any transaction status.
            bool expierd = DateTimeOffset.FromUnixTimeSeconds(long.Parse(History_Data.expiry_date)).AddHours(5).AddMinutes(30) < App.Server_Time;
            if (expierd)
            {
                Expire_hint_text.Text = "Expires on : ";
                Course_Status_Btn.Text = "EXPIRED";
                Expire_Blinker.Width = 100;
                Expire_Blinker.Visibility = Visibility.Visible;

            }
            else
            {
                // The status is trimmed and lower-cased, so " 6 " also counts as transferred; the
                // blinker is widened to 130 to fit the longer label.
                if (History_Data.transaction_status.ToLower().Trim() == "6")
                {
                    Course_Status_Btn.Text = "TRANSFERRED";
                    Expire_Blinker.Visibility = Visibility.Visible;
                    Expire_Blinker.Width = 130;
                }
                else
                {
                    Expire_hint_text.Text = "Valid till : ";
                    Expire_Blinker.Visibility = Visibility.Collapsed;
                }
            }
            // mrp decides paid versus free; double.Parse throws on a non-numeric value.
            double _Total_Paid = double.Parse(History_Data.mrp);
            Order_Id.Text = History_Data.invoice_no;
            if (_Total_Paid > 0)
            {
                Payment_Id.Text = History_Data.payment_id;
                Payment.Text = currency + _Total_Paid.ToString() + " /-";
            }
            else
            {
                Payment_ID_Area.Visibility = Visibility.Collapsed;
                Payment_ID_Areas.Visibility = Visibility.Collapsed;
                Total_Paid_Label.Text = "";
                // Here _Total_Paid is zero or negative, so the condition is false and the text is
                // always "Free Course".
                Payment.Text = _Total_Paid > 0 ? currency + _Total_Paid.ToString() + " /-" : "Free Course";
            }
            // The cache name is the id plus the URL-decoded title up to its first '|', plus
            // ".png". For example, id "12" and title "Algebra%7CPart 1" decode to "Algebra|Part
            // 1", giving "12Algebra.png" under LocalApplicationData\CacheData.
            Photo_Saving_URL = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\CacheData\\" + To_Cache_File_Name(History_Data.id + HttpUtility.UrlDecode(History_Data.title, System.Text.Encoding.UTF8).Split('|').FirstOrDefault() + ".png");
            // Assigned last because the setter reads Photo_Saving_URL.
            Item_Image_URL = History_Data.desc_header_image;
        }

        /// <summary>
        /// Replaces every character the platform rejects in file names with '_'; on Windows,
        /// "a:b?.png" becomes "a_b_.png".
        /// </summary>
        private static string To_Cache_File_Name(string name)
        {
            char[] invalid = System.IO.Path.GetInvalidFileNameChars();
            return new string(name.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }
    }
}
