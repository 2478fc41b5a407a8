/*
 * Renders one row of the purchase history from a Course_Purchase_History record and the user's
 * details. The constructor picks the payment label, the expiry or shipment status and the visible
 * buttons, then sets the image URL, which loads the cover from a per-course PNG cache or downloads
 * it there. The invoice link saves the invoice PDF through a loading dialog whose worker and
 * completion handler share pdf_saved. For EMI purchases, the drop-down arrow fetches pending
 * installments and fills Installment_Holder with EMI_Payment controls. The up arrow hides them
 * again. Horizontal scrolling to the end raises Load_More_Data.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WelneNia.Models;

namespace WelneNia.Controls
{
    public partial class Course_Purchase_History_Item : UserControl
    {
        private string _Item_Image_URL;
        public string Item_Image_URL
        {
            get { return _Item_Image_URL; }
            // The setter depends on Photo_Saving_URL already holding the cache path. An empty or
            // whitespace URL stores the value and does nothing more. Any exception from the file
            // or image work is swallowed, so the image simply stays empty.
            set
            {
                _Item_Image_URL = value;
                if (!string.IsNullOrWhiteSpace(value))
                {
                    try
                    {
                        if (!new FileInfo(Photo_Saving_URL).Directory.Exists)
                        {
                            new FileInfo(Photo_Saving_URL).Directory.Create();
                        }
                        // A cached file of zero length counts as missing, so an earlier
                        // interrupted download is fetched again.
                        if (!File.Exists(Photo_Saving_URL) || new FileInfo(Photo_Saving_URL).Length == 0)
                        {
                            try
                            {
                                using (var client = new WebClient())
                                {
                                    client.DownloadFileCompleted += Client_DownloadFileCompleted;
                                    // The download source is the backing field, which was set
                                    // above. The image is applied later by
                                    // Client_DownloadFileCompleted, not here.
                                    client.DownloadFileAsync(new Uri(Item_Image_URL), Photo_Saving_URL);
                                }
                            }
                            catch (Exception ex)
                            {

                            }
                        }
                        else
                        {
                            Resource_Image.Source = new BitmapImage(new Uri(Photo_Saving_URL));
                            Image_Mask_BG.ImageSource = new BitmapImage(new Uri(Photo_Saving_URL));
                        }
                    }
                    catch
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Runs on download completion, whatever its result. A Delay_Executer with a one-second
        /// Intervel is started. Its Delayed_Worker handler switches to the UI thread and loads the
        /// cached file into both image targets, but only if the file exists. Errors are ignored.
        /// </summary>
        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            Delay_Executer delayer = new Delay_Executer
            {
                Intervel = TimeSpan.FromSeconds(1)
            };
            delayer.Delayed_Worker += (ev, ex) =>
            {
                Dispatcher.Invoke(() =>
                {
                    try
                    {
                        if (File.Exists(Photo_Saving_URL))
                        {
                            Resource_Image.Source = new BitmapImage(new Uri(Photo_Saving_URL));
                            Image_Mask_BG.ImageSource = new BitmapImage(new Uri(Photo_Saving_URL));
                        }

                    }
                    catch
                    {

                    }
                });
            };
            delayer.Start();
        }

        private WelneNia.Models.Course_Purchase_History History_Data;
        /// <summary>
        /// Stays empty until the constructor builds the cache path, which it does before it assigns
        /// Item_Image_URL.
        /// </summary>
        private string Photo_Saving_URL = "";
        public string course_id = "";
        public string userid = "";
        public string username = "";
        public string usermobile = "";
        public string useremail = "";
        /// <summary>
        /// Passed to API_Manager.Pending_Installment. It remains empty unless a caller sets it
        /// after construction.
        /// </summary>
        public string parent_id="";
        public string subscription_code="";
        public string pdf_saving_location;
        /// <summary>
        /// Set only by PdfDownloader_DoWork, and read by PdfDownloader_RunWorkerComplete to decide
        /// whether to report success.
        /// </summary>
        private bool pdf_saved;
        public string trackurl="";
        List<Get_EMI_Installment_Payments> getemi = new List<Get_EMI_Installment_Payments>();
        private Course_Purchase_History_Item emi_payment;

        public Course_Purchase_History_Item(WelneNia.Models.Course_Purchase_History History_Data,string user_id, string user_name,string user_mobile,string user_email)
        {
            InitializeComponent();


            this.History_Data = History_Data;
            subscription_code = History_Data.subscription_code;
            course_id = History_Data.id;
            userid= user_id;
          username=  user_name;
            usermobile= user_mobile;
            useremail= user_email;

            // An mrp of "0" hides the invoice link. The branches below then choose one of three
            // cases: EMI (payment_mode "1", invoice hidden, drop-down shown), full payment (a
            // non-zero mrp), or free.
            if (History_Data.mrp == "0")
            {
                Invoice_url.Visibility = Visibility.Hidden;
            }
            else
            {
                Invoice_url.Visibility = Visibility.Visible;
            }
            if (History_Data.payment_mode=="1")
            {
                Invoice_url.Visibility = Visibility.Hidden;
                Drop_down.Visibility = Visibility.Visible;
                Payment_label.Text = "EMI Payment";
                Payment_Id.Text = History_Data.payment_id;
                Payment.Text = "₹"+History_Data.emi_payment+" /-";
            }
            else if(History_Data.mrp!="0")
            {
                Payment_label.Text = "Full Payment";
                Invoice_url.Visibility = Visibility.Visible;
                Payment_Id.Text = History_Data.payment_id;
                Payment.Text = "₹" + History_Data.mrp + " /-";
              
            }
            else
            {
                Payment_label.Text = "Free Course";
                Invoice_url.Visibility = Visibility.Hidden;
                Payment_Id.Text = "Free";
                Payment.Text ="Free";
            }
            var client = new WelneNia.Models.Client_details
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath
            };
            this.DataContext = client;
            Course_Name.Text = History_Data.title;
            // Both dates are Unix seconds shifted by 5 h 30 min. A value that is not numeric makes
            // the constructor throw.
            Purchased_Date.Text = DateTimeOffset.FromUnixTimeSeconds(long.Parse(History_Data.purchase_date)).AddHours(5).AddMinutes(30).ToString("dd MMM yyyy");
            Expire_Date.Text = DateTimeOffset.FromUnixTimeSeconds(long.Parse(History_Data.expiry_date)).AddHours(5).AddMinutes(30).ToString("dd MMM yyyy");

            // The expiry check runs first, so an expired course shows EXPIRED even if its
            // transaction_status is "6".
            if (DateTimeOffset.FromUnixTimeSeconds(long.Parse(History_Data.expiry_date)).AddHours(5).AddMinutes(30) < App.Server_Time)
            {
                Expire_hint_text.Text = "Expires on : ";
                Course_Status_Btn.Text = "EXPIRED";
                Expire_Blinker.Width = 100;
                Expire_Blinker.Visibility = Visibility.Visible;
            }
            else if (History_Data.transaction_status.ToLower().Trim() == "6")
            {
                // TRANSFERRED widens the blinker to 130 to fit the longer word. It leaves
                // Expire_hint_text at its XAML value.
                Course_Status_Btn.Text = "TRANSFERRED";
                Expire_Blinker.Visibility = Visibility.Visible;
                Expire_Blinker.Width = 130;
            }
            else
            {
                Expire_hint_text.Text = "Valid till : ";
                Expire_Blinker.Visibility = Visibility.Collapsed;
            }
            // mrp must parse as a double, or the constructor throws at this point.
            double Price = double.Parse(History_Data.mrp);
            Order_Id.Text = History_Data.txn_id;

            // The cache name is the id plus the URL-decoded title cut at the first '|'. Invalid
            // file-name characters then become '_'. Example: id "12" and title
            // "Maths%3A%20Core|Batch" decode to "Maths: Core|Batch", which gives "12Maths_ Core".
            string cache_file_name = History_Data.id + System.Web.HttpUtility.UrlDecode(History_Data.title, Encoding.UTF8).Split('|')[0];
            foreach (char invalid_char in Path.GetInvalidFileNameChars())
            {
                cache_file_name = cache_file_name.Replace(invalid_char, '_');
            }
            Photo_Saving_URL = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\CacheData\\" + cache_file_name +  ".png";

            // This must follow the Photo_Saving_URL assignment, because the setter reads that path
            // to check the cache or start the download.
            Item_Image_URL = History_Data.desc_header_image;

            // cat_type "1" marks a book order. The tracking button appears only when such an order
            // has a tracking URL.
            if (History_Data.cat_type == "1" && History_Data.track_url != "")
            {
                track_url_button.Visibility = Visibility.Visible;
            }
            else
            {
                track_url_button.Visibility = Visibility.Collapsed;
            }
            // Delivered turns Expire_Date green and hides tracking for any cat_type. For book
            // orders, the block below then fills that same field with the shipment status.
            if (History_Data.shipment_status == "Delivered")
            {
                Expire_Date.Foreground = new SolidColorBrush(Colors.Green);
                track_url_button.Visibility = Visibility.Collapsed;
            }
            // For books, this overrides the expiry or transfer text set earlier. An empty
            // shipment_status shows "Order Placed".
            if (History_Data.cat_type == "1")
            {
                Expire_hint_text.Text = "Book Order Status :";
                Expire_Date.Text = History_Data.shipment_status == "" ? "Order Placed" : History_Data.shipment_status; 
                Expire_Blinker.Visibility = Visibility.Collapsed;
            }
            if (History_Data.track_url != "")
            {
                // Track_Btn_MouseDown opens whatever URL is stored in this Tag.
                Track_Btn.Tag = History_Data.track_url;
            }
        }
        private void Image_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A cancelled dialog does nothing. Otherwise the chosen path is kept in
            // pdf_saving_location for the worker, and the loading dialog runs the download.
            SaveFileDialog sfd = new SaveFileDialog { Filter = "PDF File|*.pdf;" };
            sfd.FileName = History_Data.title + "_invoice";
            if (sfd.ShowDialog() == true)
            {
                pdf_saving_location = sfd.FileName;
                LoadingBackgroundWorker ld = new LoadingBackgroundWorker(null);
                ld.DoWork += PdfDownloader_DoWork;
                ld.RunWorkerComplete += PdfDownloader_RunWorkerComplete;
                ld.ShowDialog();
            }
        }

        private void PdfDownloader_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            // Any exception in the worker ends with a failure message. When pdf_saved is still
            // false, for example because no invoice URL existed, no success message appears
            // either.
            if (e.Error != null)
            {
                MessageBox.Show("Invoice download failed. Please try again.", "Information", MessageBoxButton.OK);
                return;
            }
            if (!pdf_saved) return;
            MessageBox.Show("File Saved Successfully.","Information",MessageBoxButton.OK);
        }

        private void PdfDownloader_DoWork(object sender, DoWorkEventArgs e)
        {
            // The flag is reset first, so a run that ends early or throws never reports success
            // from an earlier save.
            pdf_saved = false;
            if (History_Data.invoice_url == "")
            {
                MessageBox.Show("Invoice Not Found");
                return;
            }
            using (var client = new WebClient())
            {
                // This is a blocking download to the chosen path. pdf_saved becomes true only if
                // the call returns without throwing.
                client.DownloadFile(History_Data.invoice_url, pdf_saving_location);
                pdf_saved = true;
            }
        }
        public bool isGridOpen;

        public event EventHandler Load_More_Data;
        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            double horizontalPos = Scroller.HorizontalOffset;
            double maxScrollPos = Scroller.ScrollableWidth;

            // When all content fits, ScrollableWidth is 0 and nothing is raised. Otherwise
            // reaching the far right raises Load_More_Data on every further scroll event there.
            if (maxScrollPos == 0) return;
            else if (maxScrollPos < 0 || horizontalPos == maxScrollPos)
            {
                Load_More_Data?.Invoke(this, e);
            }
        }

        /// <summary>
        /// The arrows are swapped and App.First_Due_Payment is cleared before the request is made.
        /// The installment request runs synchronously on the calling thread.
        /// </summary>
        private void Drop_down_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Drop_down.Visibility = Visibility.Collapsed;
            Sort_up.Visibility = Visibility.Visible;
            App.First_Due_Payment = false;
          
            API_Response resp= API_Manager.Pending_Installment(course_id,parent_id, subscription_code, userid);
            try
            {
                // Any exception inside this block is swallowed by the empty catch, for example a
                // null response or a data value that is not a List<Get_EMI_Installment_Payments>.
                Dispatcher.Invoke(() =>
                {
                    if (resp.status)
                    {
                        // Old entries are cleared, so repeated opens rebuild the list. Each
                        // installment becomes a fixed 300-wide EMI_Payment card with its data item
                        // in Tag.
                        Installment_Holder.Children.Clear();
                        EMI_Holder.Visibility = Visibility.Visible;
                        getemi = resp.data as List<Get_EMI_Installment_Payments>;
                        foreach (Get_EMI_Installment_Payments item in getemi)
                        {
                            var installment = new EMI_Payment(item, History_Data,userid,username,usermobile,useremail);
                            installment.Tag = item;
                            installment.Margin = new Thickness(10, 5, 10, 5);
                            Installment_Holder.Children.Add(installment);
                            installment.MinHeight = 140;
                            installment.Height = 150;
                            installment.MaxHeight = 160;
                            installment.Width = 300;
                        }
                    }
                    else
                    {
                        MessageBox.Show("Something went wrong. Please try again.","Information",MessageBoxButton.OK);
                       
                        return;
                    }

                });
            }
            catch
            {

            }
        }

        private void Sort_up_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // This only hides the panel. The built installment cards stay in Installment_Holder
            // until the next drop-down click clears them.
            EMI_Holder.Visibility = Visibility.Collapsed;
            Drop_down.Visibility = Visibility.Visible;
            Sort_up.Visibility = Visibility.Collapsed;
        }

        private void Track_Btn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Tag is set only when track_url is non-empty, so a null Tag does nothing. Otherwise
            // the URL opens in a topmost modal Web_Link_Viewer.
            TextBlock txt = sender as TextBlock;
            if (txt.Tag != null)
            {
                string url = txt.Tag.ToString();
                new Web_Link_Viewer("Track Your Shipment", url, false) { Topmost = true }.ShowDialog();
            }
        }
    }
}
