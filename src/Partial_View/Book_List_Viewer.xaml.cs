/*
 * Shows a list of courses as clickable cards, one per entry in the list passed to the constructor.
 * Each card keeps its Course_Data in Tag, and a mouse press on a card is passed on through
 * Book_Click. An empty list shows a centred "No Data Found." message instead.
 */
using WelneNia.Controls;
using WelneNia.Models;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace WelneNia.Partial_View
{
    /// <summary>
    /// Interaction logic for Book_List_Viewer.xaml
    /// </summary>
    public partial class Book_List_Viewer : UserControl
    {
        /// <summary>
        /// Raised when any card gets a mouse press; sender is the Item_Box pressed, and its Tag
        /// holds that card's Course_Data.
        /// </summary>
        public event System.EventHandler Book_Click;

        public Book_List_Viewer(List<Course_Data> Course_List, bool From_Library)
        {
            InitializeComponent();
            Item_Holder.Children.Clear();
            var ObjectCarlog = Course_List.GroupBy(x => x.id).Select(group => group.FirstOrDefault()).ToList();
            foreach (Course_Data Item in Course_List)
            {
                // Local cache path for the card image, keyed by course id, e.g. id "42" gives
                // ...\CacheData\42.png under LocalApplicationData.
                string _image_Path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "\\CacheData\\" + Item.id + ".png";
                // mrp and course_sp go through double.Parse, so a null or non-numeric price throws
                // and stops the whole list from being built; is_purchased is passed as the raw
                // string and also as a bool that is true only for "1".
                Item_Box Box = new Item_Box(Item.title, Item.is_purchased, double.Parse(Item.mrp), double.Parse(Item.course_sp), Item.cover_image, _image_Path, (Item.is_purchased == "1"), Item.validity,Item.extra_json.is_new=="1");
                Box.Margin = new System.Windows.Thickness(5);
                Box.Tag = Item;
                Box.MouseDown += Book_Item_MouseDown;
                Item_Holder.Children.Add(Box);
            }
            if(Course_List.Count <= 0)
            {
                System.Windows.Controls.TextBlock Label_Messsage = new System.Windows.Controls.TextBlock();
                Label_Messsage.Text = "No Data Found.";
                Label_Messsage.FontSize = 20;
                Label_Messsage.FontWeight = System.Windows.FontWeights.Bold;
                Label_Messsage.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                Label_Messsage.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                Message_Holder.Children.Add(Label_Messsage);
            }
        }
        /// <summary>
        /// Passes the card's own sender and args on, so handlers see the Item_Box rather than this
        /// control.
        /// </summary>
        private void Book_Item_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Book_Click?.Invoke(sender, e);
        }
    }
}
