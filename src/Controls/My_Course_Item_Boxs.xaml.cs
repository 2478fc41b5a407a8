/*
 * Builds the same kind of course card as My_Course_Item_Box, but it keeps the full title and shows
 * a formatted purchase date and a text readout of the percentage of days used. Data moves through
 * it the same way. The constructor computes every label and the stored Percentage, the image
 * setter serves a cached file or starts a download, and UserControl_Loaded sizes and colours the
 * bar after layout. Hover tinting uses the client's secondary colour, and the extend and delete
 * buttons are passed on as events.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WelneNia.Models;
namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for My_Course_Item_Boxs.xaml
    /// </summary>
    public partial class My_Course_Item_Boxs : UserControl
    {
        private string _Name;
        public string Name
        {
            get => _Name;
            // Keeps the stored title and the Item_Name text block in step on every assignment.
            set { _Name = value; Item_Name.Text = value; }
        }
        private string _Item_Image_URL;
        public string Item_Image_URL
        {
            get => _Item_Image_URL;
            set
            {
                _Item_Image_URL = value;
                // A blank URL changes nothing. Exceptions from the file checks, directory creation
                // or URI parsing are swallowed, which leaves the image empty.
                if (!string.IsNullOrWhiteSpace(value))
                    try
                    {
                        // Depends on Photo_Saving_URL already holding the cache path, which the
                        // constructor sets just before assigning this property.
                        if (!new FileInfo(Photo_Saving_URL).Directory.Exists)
                            new FileInfo(Photo_Saving_URL).Directory.Create();

                        // A zero-length file is treated the same as a missing one, so an empty
                        // cache entry triggers a fresh download.
                        if (!File.Exists(Photo_Saving_URL) || new FileInfo(Photo_Saving_URL).Length == 0)
                        {
                            using (var client = new WebClient())
                            {
                                client.DownloadFileCompleted += Client_DownloadFileCompleted;
                                client.DownloadFileAsync(new Uri(Item_Image_URL), Photo_Saving_URL);
                            }
                        }
                        else
                        {
                            var Image = new BitmapImage(new Uri(Photo_Saving_URL));
                            Item_Image.Source = Image;
                        }
                    }
                    catch { }
            }
        }

        public event EventHandler Extend_Validity_Click;

        private string Photo_Saving_URL = "";
        /// <summary>
        /// On a failed or cancelled download the cache file is removed, so a later Item_Image_URL
        /// assignment tries again instead of loading an empty file.
        /// </summary>
        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null || e.Cancelled)
            {
                try { File.Delete(Photo_Saving_URL); } catch { }
                return;
            }
            // The load is handed to a Delay_Executer with a one-second Intervel. Dispatcher.Invoke
            // moves the work onto the control's thread, where Item_Image may be set.
            var Item_Image_Loader = new Delay_Executer { Intervel = TimeSpan.FromSeconds(1) };
            Item_Image_Loader.Delayed_Worker += (l, m) =>
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    if (File.Exists(Photo_Saving_URL))
                        try
                        {
                            var Image = new BitmapImage(new Uri(Photo_Saving_URL));
                            Item_Image.Source = Image;
                        }
                        catch { }
                }));
            };
            Item_Image_Loader.Start();
        }

        /// <summary>
        /// Completed share of the validity period, from 0 to 100, filled in by the constructor and
        /// used once the control has loaded.
        /// </summary>
        double Percentage;
        public My_Course_Item_Boxs
            (
            string Title,
            long Purchase_Date,
            long End_Date,
            string Item_Image_URL,
            string Item_Image_Local_URL,
            bool Extend_Validity_Available,
            bool Is_Batch_Course,
            bool Is_Free_Course
            )
        {
            InitializeComponent();
            // Unlike My_Course_Item_Box, this copies no complementary_color, because the hover
            // handler here uses secondarycolor instead.
            DataContext = new Client_details()
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath
            };

            // Set before Item_Image_URL because that setter builds its cache path from this field.
            Photo_Saving_URL = Item_Image_Local_URL;
            Name = Title;
            this.Item_Image_URL = Item_Image_URL;


            var Start_Time_IST = DateTimeOffset.FromUnixTimeSeconds((long)Purchase_Date);
            Start_Time_IST = Start_Time_IST.AddHours(5);
            Start_Time_IST = Start_Time_IST.AddMinutes(30);//IST

            // Written as day, abbreviated month and four-digit year, taken from the shifted
            // purchase time.
            this.Purchase_Date.Text = Start_Time_IST.ToString("dd MMM yyyy");


            var End_Time_IST = DateTimeOffset.FromUnixTimeSeconds((long)End_Date);
            End_Time_IST = End_Time_IST.AddHours(5);
            End_Time_IST = End_Time_IST.AddMinutes(30);//IST

            // The equal shift on both ends leaves this difference unchanged, and .Days drops any
            // partial day.
            double Total_Days = (End_Time_IST - Start_Time_IST).Days;
            this.Total_Days.Text = Total_Days + " Days";

            // Rounded to whole days and capped at Total_Days. After the end date the count goes
            // negative.
            double Remaining_Days_count = (int)Math.Round((End_Time_IST - App.Server_Time).TotalDays);
            Remaining_Days_count = Remaining_Days_count > Total_Days ? Total_Days : Remaining_Days_count;
            this.Remaining_Days.Text = Remaining_Days_count + " Days";

            // For example, 200 total and 30 remaining gives 100 - 15 = 85. A negative remaining
            // count would exceed 100, hence the clamp on the next line.
            Percentage = (int)Math.Round(100 - ((Remaining_Days_count * 100) / Total_Days));
            Percentage = Percentage < 0 ? 0 : Percentage > 100 ? 100 : Percentage;
            // A Percentage of 85 is displayed as "85% Days Over".
            Percent_Complete.Text = Percentage.ToString() + "% Days Over";

            Extend_Validity_Button.Visibility = Extend_Validity_Available ? Visibility.Visible : Visibility.Collapsed;
            // The 40-unit height difference allows for the days, progress and percentage areas
            // that batch courses hide.
            Height = Is_Batch_Course ? 350 : 390;

            if (Is_Batch_Course)
            {
                Total_And_Remaining_Days_Area.Visibility = Visibility.Collapsed;
                Progress_Bar_Area.Visibility = Visibility.Collapsed;
                Percent_Complete.Visibility = Visibility.Collapsed;
            }
            else
            {
                // The delete button is only shown for free, non-batch courses. Batch cards keep
                // whatever visibility the XAML gives it.
                if (Is_Free_Course)
                    Delete_Button.Visibility = Visibility.Visible;
                else
                    Delete_Button.Visibility = Visibility.Collapsed;
                this.Total_And_Remaining_Days_Area.Visibility = Visibility.Visible;
                Progress_Bar_Area.Visibility = Visibility.Visible;
                Percent_Complete.Visibility = Visibility.Visible;
            }

        }

        private void Main_Body_MouseEnter(object sender, MouseEventArgs e)
        {
            Main_Body.Margin = new Thickness(2, 2, 5, 5);
            Main_Body_Shadow_Effect.Margin = new Thickness(2, 2, 5, 5);
            Main_Body_Shadow_Effect.Effect = new System.Windows.Media.Effects.DropShadowEffect
            {
                BlurRadius = 1,
                ShadowDepth = 2,
                Direction = 315,
                Color = Color.FromRgb(0, 0, 0),
                Opacity = .5
            };
            var CC = new BrushConverter();
            // Tints the hovered card with the client's secondary colour, frozen after conversion.
            var ss = (Brush)CC.ConvertFrom(App.clientdetails.secondarycolor);
            ss.Freeze();
            Main_Body.Background = ss;
        }

        private void Main_Body_MouseLeave(object sender, MouseEventArgs e)
        {
            Main_Body.Margin = new Thickness(0, 0, 7, 7);
            Main_Body_Shadow_Effect.Margin = new Thickness(0, 0, 7, 7);
            Main_Body_Shadow_Effect.Effect = new System.Windows.Media.Effects.DropShadowEffect
            {
                BlurRadius = 6,
                ShadowDepth = 4,
                Direction = 315,
                Color = Color.FromRgb(0, 0, 0),
                Opacity = .5
            };
            Main_Body.Background = new SolidColorBrush(Color.FromRgb(245, 245, 245));
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Must wait for Loaded, because Progress_Back has no ActualWidth before layout. For
            // example, a 300-wide track at 50 percent gives 150.
            Progress_Front.Width = Progress_Back.ActualWidth * Percentage / 100;
            var Start_Color = "#72DA0B";
            var End_Color = "#54A008";
            // The bands are: up to 80 percent, above 80 up to 90, and above 90, each with its own
            // pair of gradient stops.
            if (Percentage <= 80)
            {
                Start_Color = "#72DA0B";
                End_Color = "#54A008";
            }
            else if (Percentage <= 90)
            {
                Start_Color = "#F7D733";
                End_Color = "#FEC600";
            }
            else
            {
                Start_Color = "#FF643A";
                End_Color = "#DA2F01";
            }


            LinearGradientBrush NN = new LinearGradientBrush()
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(1.0, 0),
                GradientStops = new GradientStopCollection()
                    {
                        new GradientStop((Color)ColorConverter.ConvertFromString(Start_Color),0),
                        new GradientStop((Color)ColorConverter.ConvertFromString(End_Color),1)
                    }
            };

            Progress_Front.Background = NN;
            // The extend button reuses the bar's brush, so it changes colour with the band.
            Extend_Validity_Button.Background = NN;
        }

        private void Extend_Validity_Button_Click(object sender, RoutedEventArgs e) => Extend_Validity_Click?.Invoke(this, null);

        private void Extend_Validity_Button_MouseEnter(object sender, MouseEventArgs e) => Extend_Validity_Button.BorderThickness = new Thickness(1);

        private void Extend_Validity_Button_MouseLeave(object sender, MouseEventArgs e) => Extend_Validity_Button.BorderThickness = new Thickness(0);
        public event EventHandler Remove_This_Course_From_Library;
        /// <summary>
        /// Raises the removal event with this card as the sender, so the host knows which course
        /// was chosen.
        /// </summary>
        private void Delete_Button_Click(object sender, RoutedEventArgs e) => Remove_This_Course_From_Library?.Invoke(this, e);
    }
}
