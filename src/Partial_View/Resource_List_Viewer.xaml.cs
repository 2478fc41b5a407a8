/*
 * Builds a scrollable list of clickable cards from one of several data lists; each constructor
 * handles one item type and chooses which fields go to its card. Most constructors put each card
 * inside its own Grid, with the SubjectMouseOver style and a MouseDown handler, in Chapter_Holder.
 * Every constructor ends with Check_Empty_Data_And_Show_Message. A click stores the card's Tag in
 * Resource_Data and the card in Current_Resource, then raises Resource_Click. Reaching the bottom
 * of Scroller raises Load_More_Data.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WelneNia.Controls;
using WelneNia.Models;

namespace WelneNia.Partial_View
{
    /// <summary>
    /// Interaction logic for Resource_List_Viewer.xaml
    /// </summary>
    public partial class Resource_List_Viewer : UserControl
    {
        /// <summary>
        /// Binding source set as DataContext only by the live-video constructor. It carries the
        /// client's three theme colors, and Data is left unset.
        /// </summary>
        public class Data_Model
        {
            public string Data { get; set; }
            public string primary_color { get; set; }
            public string secondary_color { get; set; }
            public string complementary_color { get; set; }
        }

        /// <summary>
        /// Filled by the click handler with the clicked card's Tag, which is the source item such
        /// as a Live_Video_Data_New or a Coupon_Data. Current_Resource holds the card control
        /// itself.
        /// </summary>
        public object Resource_Data;
        public object Current_Resource;

        private void Check_Empty_Data_And_Show_Message()
        {
            // Runs after the constructor has filled Chapter_Holder, so the placeholder appears
            // only when the input list was empty. It goes into Message_Holder and leaves
            // Chapter_Holder untouched.
            if (Chapter_Holder.Children.Count <= 0)
            {
                Grid Message_Content_Holder = new Grid { HorizontalAlignment = System.Windows.HorizontalAlignment.Center, VerticalAlignment = System.Windows.VerticalAlignment.Center };

                // Two rows: 200 px for the 200×200 image and 50 px for the text.
                Message_Content_Holder.RowDefinitions.Add(new RowDefinition { Height = new GridLength(200) });
                Message_Content_Holder.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

                Image Message_Image = new Image { Width = 200, Height = 200, Source = Helper.GetImageFromResource("Images/No_Data.png"), VerticalAlignment = System.Windows.VerticalAlignment.Center, HorizontalAlignment = System.Windows.HorizontalAlignment.Center };
                Message_Image.SetValue(RenderOptions.BitmapScalingModeProperty, BitmapScalingMode.HighQuality);


                TextBlock Message_Content = new TextBlock { Text = "No Data Found.", Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#222")), FontSize = 20, FontWeight = System.Windows.FontWeights.Bold, VerticalAlignment = System.Windows.VerticalAlignment.Center, HorizontalAlignment = System.Windows.HorizontalAlignment.Center };

                Message_Content_Holder.Children.Add(Message_Image);
                Message_Content_Holder.Children.Add(Message_Content);

                Grid.SetRow(Message_Image, 0);
                Grid.SetRow(Message_Content, 1);

                Message_Holder.Children.Add(Message_Content_Holder);
            }
        }

        /// <summary>
        /// Set only by the purchase-history constructor and handed to each item it creates; other
        /// constructors leave them empty.
        /// </summary>
        public string userid = "";
        public string username = "";
        public string usermobile = "";
        public string useremail = "";

        public Resource_List_Viewer(List<Live_Video_Data_New> Resource_List)
        {
            InitializeComponent();

            Data_Model Data = new Data_Model
            {
                secondary_color = App.clientdetails.secondarycolor,
                primary_color = App.clientdetails.primarycolor,
                complementary_color = App.clientdetails.complementary_color
            };

            this.DataContext = Data;
            foreach (var Result in Resource_List)
            {
                Grid _Grid = new Grid() { Style = this.FindResource("SubjectMouseOver") as Style };
                string ImageURL = Result.thumbnail_url;
                string ID = (Result.id);
                // Each kind of list uses its own file suffix (_Live_Video, _Test_Series,
                // _Shop_Course, _Course, _Coupon), so cached thumbnails of items that share an id
                // across kinds don't overwrite each other.
                string Cached_Image_URL = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\CacheData\\" + ID + "_Live_Video.png";
                // The title is URL-decoded as UTF-8 before display. live_status is passed both as
                // a flag, true only for "1", and as the raw string.
                Live_Class_Resource_Viewer Course = new Live_Class_Resource_Viewer(HttpUtility.UrlDecode(Result.title, System.Text.Encoding.UTF8), Result.course_name, Result.start_date, Result.video_length, ImageURL, Cached_Image_URL, Result.live_status == "1", Result.live_status, Result.end_date) { Tag = Result };
                _Grid.Children.Add(Course);
                _Grid.MouseDown += _chapter_MouseDown;
                Chapter_Holder.Children.Add(_Grid);
            }
            Check_Empty_Data_And_Show_Message();
        }

        public Resource_List_Viewer(List<Test_Series_Data> Resource_List, bool Live_Test)
        {            
            InitializeComponent();

            foreach (var Result in Resource_List)
            {
                Grid _Grid = new Grid() { Style = this.FindResource("SubjectMouseOver") as Style };
                
                string ID = (Result.id);
                string Cached_Image_URL = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\CacheData\\" + ID + "_Test_Series.png";
                // The Live_Test flag is the same for every card in the list.
                Live_Test_Resource_Viewer Course = new Live_Test_Resource_Viewer(Result.test_series_name, Result.course_name, Result.image, Cached_Image_URL, Live_Test, false, Result.start_date, Result.end_date) { Tag = Result };
                _Grid.Children.Add(Course);
                _Grid.MouseDown += _chapter_MouseDown;
                Chapter_Holder.Children.Add(_Grid);
            }
            Check_Empty_Data_And_Show_Message();
        }

        public Resource_List_Viewer(List<Shop_Course_Content> Resource_List)
        {            
            InitializeComponent();

            foreach (var Result in Resource_List)
            {
                Grid _Grid = new Grid() { Style = this.FindResource("SubjectMouseOver") as Style };
                
                string ID = (Result.id);
                string Cached_Image_URL = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\CacheData\\" + ID + "_Shop_Course.png";
                // The title falls back to test_series_name when blank. The image is the first
                // non-blank of image_icon, thumbnail_url and image, else cover_image; with
                // image_icon empty and thumbnail_url set, thumbnail_url is used. A card counts as
                // live when is_live or live_status is "1".
                Shop_Resource_Viewer Course = new Shop_Resource_Viewer(string.IsNullOrWhiteSpace(Result.title)?Result.test_series_name:Result.title, string.IsNullOrWhiteSpace(Result.image_icon) ? 
                    string.IsNullOrWhiteSpace(Result.thumbnail_url) ? 
                    string.IsNullOrWhiteSpace(Result.image) ?
                    Result.cover_image:Result.image
                    : Result.thumbnail_url : Result.image_icon, Cached_Image_URL, Result.is_live=="1" || Result.live_status=="1", false,"",false) { Height=110, Tag = Result };
                _Grid.Children.Add(Course);
                _Grid.MouseDown += _chapter_MouseDown;
                Chapter_Holder.Children.Add(_Grid);
            }
            Check_Empty_Data_And_Show_Message();
        }
        public Resource_List_Viewer(List<Course_Data> Resource_List)
        {
            InitializeComponent();

            foreach (var Result in Resource_List)
            {
                Grid _Grid = new Grid() { Style = this.FindResource("SubjectMouseOver") as Style };

                string ID = (Result.id);
                string Cached_Image_URL = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\CacheData\\" + ID + "_Course.png";
                // Course cards use cover_image with no fallback and pass segment_information where
                // shop-content cards pass an empty string.
                Shop_Resource_Viewer Course = new Shop_Resource_Viewer(Result.title, Result.cover_image, Cached_Image_URL, Result.is_live == "1" || Result.live_status == "1", false, Result.segment_information, false) { Height = 110, Tag = Result };
                _Grid.Children.Add(Course);
                _Grid.MouseDown += _chapter_MouseDown;
                Chapter_Holder.Children.Add(_Grid);
            }
            Check_Empty_Data_And_Show_Message();
        }

        public Resource_List_Viewer(List<Course_Purchase_History> Resource_List, string user_id, string user_name, string user_mobile, string user_email)
        {
            InitializeComponent();

            // This is the same list reference, not a copy.
            List<Course_Purchase_History> Resource_List_Local = Resource_List;
            userid = user_id;
            username = user_name;
            usermobile = user_mobile;
            useremail = user_email;
            foreach (var Result in Resource_List_Local)
            {
                // Purchase-history items are added directly, with no wrapping Grid and no
                // MouseDown handler, so clicking them raises no Resource_Click. Width is fixed at
                // 1150 and height capped at 550.
                Course_Purchase_History_Item Item = new Course_Purchase_History_Item(Result, userid, username, usermobile, useremail) { Tag = Result, Margin = new Thickness(0, 0, 10, 10), Width = 1150, MaxHeight=550 };
                Chapter_Holder.Children.Add(Item);
            }
            Check_Empty_Data_And_Show_Message();
        }

        public Resource_List_Viewer(List<Coupon_Data> Coupon_List, int Coupon_Type)
        {
            InitializeComponent();

            foreach (var Result in Coupon_List)
            {
                Grid _Grid = new Grid() { Style = this.FindResource("SubjectMouseOver") as Style };

                string ImageURL = Result.image;
                string ID = (Result.id);
                string Cached_Image_URL = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\CacheData\\" + ID + "_Coupon.png";
                // int.Parse throws on a non-numeric coupon_type, which ends the constructor. For
                // Coupon_Type 1 the first redeem_json entry's c_title is shown, so such coupons
                // need at least one entry; other types pass an empty string. The course count is
                // passed as text.
                Coupon_Item Coupon_Item = new Coupon_Item(Result.coupon_tilte, Coupon_Type, int.Parse(Result.coupon_type), Result.end, Result.coupon_value, Result.max_discount, Result.courses.Count.ToString(), Coupon_Type == 1 ? Result.redeem_json[0].c_title : "") { Tag = Result };
                _Grid.Children.Add(Coupon_Item);
                _Grid.MouseDown += _chapter_MouseDown;
                Chapter_Holder.Children.Add(_Grid);
            }
            Check_Empty_Data_And_Show_Message();
        }

        public event EventHandler Resource_Click;
        private void _chapter_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Each wrapper Grid holds a single card, so the loop picks that card; with several
            // children, the last one would win for both fields. Current_Resource is set even for
            // child types not listed.
            foreach (var Item in (sender as Grid).Children)
            {
                if (Item is Live_Class_Resource_Viewer)
                {
                    var I = Item as Live_Class_Resource_Viewer;
                    Resource_Data = I.Tag;
                }
                if (Item is Shop_Resource_Viewer)
                {
                    var I = Item as Shop_Resource_Viewer;
                    Resource_Data = I.Tag;
                }
                if (Item is Live_Test_Resource_Viewer)
                {
                    var I = Item as Live_Test_Resource_Viewer;
                    Resource_Data = I.Tag;
                }
                if (Item is Course_Purchase_History_Item)
                {
                    var I = Item as Course_Purchase_History_Item;
                    Resource_Data = I.Tag;
                }
                if (Item is Coupon_Item)
                {
                    var I = Item as Coupon_Item;
                    Resource_Data = I.Tag;
                }
                Current_Resource = Item;
            }
            // Raised with this viewer as sender after both fields are set, so handlers can read
            // them from it.
            Resource_Click?.Invoke(this, e);
        }

        public event EventHandler Load_More_Data;
        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            double Vertical_Scroll_Location = Scroller.VerticalOffset;
            double Vertical_Scrollable_Height = Scroller.ScrollableHeight;
            // A ScrollableHeight of 0 means the content fits the view, and skipping that case
            // keeps a short list from requesting more.
            if (Vertical_Scrollable_Height != 0)
            {
                // Fires only when the offset equals the end exactly. ScrollChanged is raised again
                // on later offset or extent changes, so handlers can get several calls before new
                // items arrive.
                if (Vertical_Scrollable_Height < 0 || Vertical_Scroll_Location == Vertical_Scrollable_Height)
                {
                    Load_More_Data?.Invoke(this, e);
                }
            }
        }
    }
}
