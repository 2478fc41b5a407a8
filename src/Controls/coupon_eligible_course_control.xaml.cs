/*
 * Shows one coupon-eligible course row: the constructor puts the given course name and discount
 * text into the control's two text fields.
 */
using System.Windows;
using System.Windows.Controls;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Coupon_Eligible_Course_Control.xaml
    /// </summary>
    public partial class Coupon_Eligible_Course_Control : UserControl
    {
        public Coupon_Eligible_Course_Control(string course_name,string Discount)
        {
            InitializeComponent();
            Course_Name.Text = course_name;
            Discount_Text.Text = Discount;
        }
    }
}
