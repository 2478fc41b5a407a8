using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Newtonsoft.Json.Linq;
using WelneNia.Models;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Course_Tile.xaml
    /// </summary>
    public partial class Course_Tile : UserControl
    {
        /// <summary>
        /// One search result: the course's title, image, price and validity, with the standard and
        /// exam it is published for.
        /// </summary>
        public Course_Tile(CourseDetail course_detail, object standard_data, object exam_data)
        {
            InitializeComponent();
            Standard_Text.Text = Display_Text(standard_data);
            Exam_Text.Text = Display_Text(exam_data);
            if (course_detail == null)
                return;
            Course_Title.Text = course_detail.title;
            string currency = App.clientdetails.appid == "183" ? "Rs. " : "₹ ";
            // A blank, zero or unreadable price shows FREE, as the course page does.
            double price;
            Price_Text.Text = double.TryParse(course_detail.course_sp, out price) && price > 0 ? currency + price.ToString() : "FREE";
            Validity_Text.Text = string.IsNullOrWhiteSpace(course_detail.validity) ? "" : "Validity : " + course_detail.validity;
            string image = string.IsNullOrWhiteSpace(course_detail.cover_image) ? course_detail.desc_header_image : course_detail.cover_image;
            try
            {
                if (!string.IsNullOrWhiteSpace(image))
                    Course_Image.Source = new BitmapImage(new Uri(image));
            }
            catch { }
        }

        /// <summary>
        /// standard_data and exam_data come as received: a name, an object with a name or title,
        /// or a list of such objects, shown comma separated.
        /// </summary>
        private static string Display_Text(object data)
        {
            if (data is JArray list)
                return string.Join(", ", list.Select(x => Display_Text(x)).Where(x => x != ""));
            if (data is JObject item)
                return (item["name"] ?? item["title"])?.ToString() ?? "";
            return data == null ? "" : data.ToString();
        }
    }
}
