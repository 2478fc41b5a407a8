/*
 * Builds a scrollable list of course cards in one of two modes: library cards (My_Course_Item_Box)
 * with validity and remove actions, or shop cards (Item_Box). Global App flags set card size and
 * which image field each card uses. Card events are passed outward through this control's own
 * events. Scrolling to the bottom raises Load_More_Data, so the caller can supply more courses
 * through Add_Books, which skips ids already shown. Refresh_Books replaces the whole list instead.
 */
using WelneNia.Controls;
using WelneNia.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace WelneNia.Partial_View
{
    /// <summary>
    /// Interaction logic for Book_Package_List_Viewer.xaml
    /// </summary>
    public partial class Book_Package_List_Viewer : UserControl
    {
        /// <summary>
        /// Adds an image plus "No Data Found." when no cards were built; it is called only from the
        /// constructor, so Add_Books and Refresh_Books never add or remove this message.
        /// </summary>
        private void Check_Empty_Data_And_Show_Message()
        {
            if (Item_Holder.Children.Count <= 0)
            {
                Grid _No_data_Holder = new Grid();
                _No_data_Holder.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                _No_data_Holder.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                // Row 0 is 200 high to fit the 200x200 image, and row 1 holds the text below it.
                _No_data_Holder.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(200) });
                _No_data_Holder.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50) });
                Image _No_Data = new Image();
                _No_Data.Width = 200;
                _No_Data.Height = 200;
                _No_Data.Source = Helper.GetImageFromResource("Images/No_Data.png");
                _No_Data.SetValue(RenderOptions.BitmapScalingModeProperty, BitmapScalingMode.HighQuality);
                _No_Data.VerticalAlignment = VerticalAlignment.Center;
                _No_Data.HorizontalAlignment = HorizontalAlignment.Center;
                TextBlock Label_Messsage = new TextBlock();
                Label_Messsage.Text = "No Data Found.";
                Label_Messsage.Foreground = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#222"));
                Label_Messsage.FontSize = 20;
                Label_Messsage.FontWeight = System.Windows.FontWeights.Bold;
                Label_Messsage.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                Label_Messsage.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                _No_data_Holder.Children.Add(_No_Data);
                _No_data_Holder.Children.Add(Label_Messsage);
                Grid.SetRow(_No_Data, 0);
                Grid.SetRow(Label_Messsage, 1);
                Message_Holder.Children.Add(_No_data_Holder);
            }
        }

        /// <summary>
        /// From_Library selects library cards; Is_Batch_Course matters only in that mode and is
        /// passed to every library card.
        /// </summary>
        public Book_Package_List_Viewer(List<Course_Data> Book_List, bool From_Library, bool Is_Batch_Course)
        {
            InitializeComponent();
            Item_Holder.Children.Clear();
            if (From_Library)
            {
                Add_My_Course_To_Holder(Book_List, Is_Batch_Course);
            }
            else
            {
                Add_Shop_Courses_To_Holder(Book_List);
            }

            Check_Empty_Data_And_Show_Message();
        }


        /// <summary>
        /// Builds library cards; any price or date field that fails to parse throws and stops the
        /// remaining cards from being added.
        /// </summary>
        private void Add_My_Course_To_Holder(List<Course_Data> Book_List, bool Is_Batch_Course)
        {
            foreach (Course_Data Item in Book_List)
            {
                // Short-circuit keeps int.Parse away from blank prices: mrp "" or "0" counts as
                // free and "250" does not, while a decimal such as "99.5" throws.
                bool _is_Free = (string.IsNullOrWhiteSpace(Item.mrp) || int.Parse(Item.mrp) <= 0);
                string _image_Path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "\\CacheData\\" + Item.id + ".png";
                // A horizontal layout gives a fixed 290x370 card with a 220-high body row and the
                // cover_image; otherwise the card keeps its default size and uses
                // desc_header_image.
                if (App.IsLayoutHorizontal == "1")
                {
                    // purchase_date and expiry_date must be integer strings for long.Parse; a
                    // non-empty prices list is passed as a flag to the card.
                    My_Course_Item_Box Box = new My_Course_Item_Box(Item.title, long.Parse(Item.purchase_date), long.Parse(Item.expiry_date), Item.cover_image, _image_Path, (Item.prices.Count > 0), Is_Batch_Course, _is_Free);
                    Box.Margin = new System.Windows.Thickness(5);
                    Box.Height = 370;
                    Box.Width = 290;
                    Box.MinWidth = 0;
                    Box.MaxHeight = 370;
                    var mew_height = new GridLength(220);
                    Box.Body_GroundHeight.Height = mew_height;
                    Box.Tag = Item;
                    Box.MouseDown += Book_Item_MouseDown;
                    Box.Extend_Validity_Click += Book_Item_Extend_Validity_Click;
                    Box.Remove_This_Course_From_Library += Book_Item_Remove_This_Course_From_Library;
                    // Delete is shown only when the flag is "1" and the course is free; "0" always
                    // hides it, and any other flag value leaves the card's own default visibility.
                    if (App.isDeleteButtonEnable == "1")
                    {
                        if (_is_Free)
                        {
                            Box.Delete_Button.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Box.Delete_Button.Visibility = Visibility.Collapsed;
                        }
                    }
                    if (App.isDeleteButtonEnable == "0")
                    {
                        Box.Delete_Button.Visibility = Visibility.Collapsed;
                    }
                    Item_Holder.Children.Add(Box);
                }
                else
                {
                    My_Course_Item_Box Box = new My_Course_Item_Box(Item.title, long.Parse(Item.purchase_date), long.Parse(Item.expiry_date), Item.desc_header_image, _image_Path, (Item.prices.Count > 0), Is_Batch_Course, _is_Free);
                    Box.Margin = new System.Windows.Thickness(5);
                    Box.Tag = Item;
                    Box.MouseDown += Book_Item_MouseDown;
                    Box.Extend_Validity_Click += Book_Item_Extend_Validity_Click;
                    Box.Remove_This_Course_From_Library += Book_Item_Remove_This_Course_From_Library;
                    if (App.isDeleteButtonEnable == "1")
                    {
                        if (_is_Free)
                        {
                            Box.Delete_Button.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Box.Delete_Button.Visibility = Visibility.Collapsed;
                        }
                    }
                    if (App.isDeleteButtonEnable == "0")
                    {
                        Box.Delete_Button.Visibility = Visibility.Collapsed;
                    }
                    Item_Holder.Children.Add(Box);
                }
            }
        }

        /// <summary>
        /// Builds shop cards; here mrp and course_sp use int.Parse, so a decimal price throws,
        /// unlike the double.Parse used by Book_List_Viewer.
        /// </summary>
        private void Add_Shop_Courses_To_Holder(List<Course_Data> Book_List)
        {
            foreach (Course_Data Item in Book_List)
            {
                string _image_Path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "\\CacheData\\" + Item.id + ".png";
                // Cat_Type "1" is checked before the layout flag; both branches make the same
                // 290x400 card with a 240-high body row and desc_header_image, while any other
                // case uses the default size and cover_image.
                if (App.Cat_Type == "1")
                {
                    // The bool argument is false in every shop branch, whatever is_purchased
                    // holds.
                    Item_Box Box = new Item_Box(Item.title, Item.is_purchased, int.Parse(Item.mrp), int.Parse(Item.course_sp), Item.desc_header_image, _image_Path, false, Item.validity,Item.extra_json.is_new=="1");
                    Box.Margin = new System.Windows.Thickness(5);
                    Box.Height = 400;
                    Box.Width = 290;
                    Box.MinWidth = 0;
                    Box.MaxHeight = 400;
                    var new_height = new GridLength(240);
                    Box.Body_GroundHeight.Height = new_height;
                    Box.Body_Ground.MaxWidth = 290;
                    Box.Tag = Item;
                    Box.MouseDown += Book_Item_MouseDown;
                    Item_Holder.Children.Add(Box);
                }
                else if (App.IsLayoutHorizontal == "1")
                {
                    Item_Box Box = new Item_Box(Item.title, Item.is_purchased, int.Parse(Item.mrp), int.Parse(Item.course_sp), Item.desc_header_image, _image_Path, false, Item.validity, Item.extra_json.is_new == "1");
                    Box.Margin = new System.Windows.Thickness(5);
                    Box.Height = 400;
                    Box.Width = 290;
                    Box.MinWidth = 0;
                    Box.MaxHeight = 400;
                    var new_height = new GridLength(240);
                    Box.Body_GroundHeight.Height = new_height;
                    Box.Body_Ground.MaxWidth = 290;
                    Box.Tag = Item;
                    Box.MouseDown += Book_Item_MouseDown;
                    Item_Holder.Children.Add(Box);
                }
                else
                {
                    Item_Box Box = new Item_Box(Item.title, Item.is_purchased, int.Parse(Item.mrp), int.Parse(Item.course_sp), Item.cover_image, _image_Path, false, Item.validity, Item.extra_json.is_new == "1");
                    Box.Margin = new System.Windows.Thickness(5);
                    Box.Tag = Item;
                    Box.MouseDown += Book_Item_MouseDown;
                    Item_Holder.Children.Add(Box);
                }
               

            }
        }
        public event EventHandler Extend_Validity_Click;
        private void Book_Item_Extend_Validity_Click(object sender, EventArgs e)
        {
            // Forwards the card as sender but passes null, not the original EventArgs.
            Extend_Validity_Click?.Invoke(sender, null);
        }
        public event EventHandler Book_Click;
        private void Book_Item_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Book_Click?.Invoke(sender, e);
        }
        public event EventHandler Load_More_Data;

        /// <summary>
        /// Raises Load_More_Data when the view sits at the bottom of its scroll range, using exact
        /// equality of the offset and the range.
        /// </summary>
        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            double verticalPos = Scroller.VerticalOffset;
            double scrollableHeight = Scroller.ScrollableHeight;


            // A range of 0 means the content fits without scrolling, so no load request is made
            // then.
            if (scrollableHeight != 0)
            {
                //Check if we are at the end of the scrollable area.
                if (scrollableHeight < 0 || verticalPos == scrollableHeight)
                {
                    Load_More_Data?.Invoke(this, e);
                }
            }
        }

        /// <summary>
        /// Removes from the caller's list, by id, every course already shown, then appends the rest
        /// as shop cards. Example: shown ids 1 and 2, incoming 2 and 3, gives one new card for 3.
        /// Each shown card removes only the first match, and the loop casts every child to
        /// Item_Box, so this needs the holder to contain shop cards only.
        /// </summary>
        internal void Add_Books(List<Course_Data> book_List)
        {
            foreach (Item_Box item in Item_Holder.Children)
            {
                var book = item.Tag as Course_Data;
                // When no id matches, FirstOrDefault gives null and Remove(null) just returns
                // false, leaving the list unchanged.
                book_List.Remove(book_List.Where(x => x.id == book.id).FirstOrDefault());
            }
            Add_Shop_Courses_To_Holder(book_List);
        }
        /// <summary>
        /// Clears every card and rebuilds in shop mode only, whatever mode the constructor used.
        /// </summary>
        internal void Refresh_Books(List<Course_Data> book_List)
        {
            Item_Holder.Children.Clear();
            Add_Shop_Courses_To_Holder(book_List);
        }

        public event EventHandler Remove_Course_From_Library;
        private void Book_Item_Remove_This_Course_From_Library(object sender, EventArgs e)
        {
            Remove_Course_From_Library?.Invoke(sender, e);
        }
    }
}
