/*
 * Builds the visual card for one coupon from plain values passed by the caller. The constructor
 * binds the client's brand colours and logo as DataContext for the XAML, styles the validity line
 * and shows or hides the course borders according to coupon_type, converts the validity timestamp,
 * and formats the discount text. It keeps no state after construction.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WelneNia.Models;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Coupon_Item.xaml
    /// </summary>
    public partial class Coupon_Item : UserControl
    {
        public Coupon_Item(string title, int coupon_type, int discount_type, string validity, string discount, string Max_Price, string eligible_courses_count, string redeemed_courses)
        {
            InitializeComponent();
            // The currency prefix defaults to the rupee sign and becomes "Rs. " only when the
            // client app id is exactly "183".
            var dict = "₹ ";
            if (App.clientdetails.appid == "183")
            {
                dict = "Rs. ";
            }
            Client_details client = new Client_details
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath= App.clientdetails.logopath
            };
            DataContext = client;
            txt_Name.Text = title;

            // 0 means still valid, 1 redeemed (green text, eligible-courses border hidden), 2
            // expired (red text, both borders hidden); any other value leaves the prefix and both
            // borders as the XAML defines them.
            switch (coupon_type)
            {
                case 0:
                    Validity_Prifix.Text = "Valid Till : ";
                    Redeemed_Course_Border.Visibility = Visibility.Hidden;
                    break;
                case 1:
                    Validity_Prifix.Text = "Redeemed On : ";
                    Validity_Prifix.Foreground = new SolidColorBrush(Color.FromRgb(0, 128, 0));
                    Validity_Date.Foreground = new SolidColorBrush(Color.FromRgb(0, 128, 0));
                    Eligibe_Courses_Border.Visibility = Visibility.Hidden;
                    break;
                case 2:
                    Validity_Prifix.Text = "Expired On : ";
                    Validity_Prifix.Foreground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                    Validity_Date.Foreground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                    Redeemed_Course_Border.Visibility = Visibility.Hidden;
                    Eligibe_Courses_Border.Visibility = Visibility.Hidden;
                    break;
            }
            // validity must be Unix seconds as a numeric string, or long.Parse throws; the instant
            // is shifted by 5 h 30 min from UTC before formatting, e.g. "0" gives "01 Jan, 1970
            // 05:30 AM".
            Validity_Date.Text = DateTimeOffset.FromUnixTimeSeconds(long.Parse(validity)).AddHours(5).AddMinutes(30).ToString("dd MMM, yyyy hh:mm tt");
            // discount_type 2 is a percentage with a cap, e.g. "10", "500" gives "10 % Off Upto ₹
            // 500"; any other type is a flat amount, e.g. "₹ 10 Off".
            Discount.Text = (discount_type == 2 ? discount + " %" : dict + discount) + " Off" + (discount_type == 2 ? " Upto "+dict + Max_Price : "");
            Available_Course.Text = eligible_courses_count + " Eligible Courses";
            Redeemed_Course.Text = redeemed_courses;

        }
    }
}
