/*
 * Lists the courses a coupon applies to, wrapping each one in a hover-styled Grid that holds a
 * Coupon_Eligible_Course_Control tagged with its course. A click on a row stores the course and
 * the clicked child in public fields, raises Resource_Click and closes the window. An empty list
 * shows a "No Data Found" placeholder instead. Scrolling to the bottom raises Load_More_Data for
 * the owner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using WelneNia.Controls;
using WelneNia.Models;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Coupon_Eligible_Courses.xaml
    /// </summary>
    public partial class Coupon_Eligible_Courses : Window
    {
        /// <summary>
        /// Public so Resource_Click subscribers can read the selected course, which is set just
        /// before the event is raised.
        /// </summary>
        public object Resource_Data, Current_Resource;

        /// <summary>
        /// Checks Chapter_Holder after the rows are added and puts the placeholder in the separate
        /// Message_Holder panel, only when there are no rows.
        /// </summary>
        void Check_Empty_Data_And_Show_Message()
        {
            if (Chapter_Holder.Children.Count <= 0)
            {
                Grid Message_Area = new Grid()
                {
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                };
                // The first row, 200 high, holds the 200x200 image, and the second, 50 high, holds
                // the text.
                Message_Area.RowDefinitions.Add(new RowDefinition()
                {
                    Height = new GridLength(200),
                });
                Message_Area.RowDefinitions.Add(new RowDefinition()
                {
                    Height = new GridLength(50),
                });

                Image Message_Image = new Image()
                {
                    Width = 200,
                    Height = 200,
                    Source = Helper.GetImageFromResource("Images/No_Data.png"),
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                };
                RenderOptions.SetBitmapScalingMode(Message_Image, BitmapScalingMode.HighQuality);

                TextBlock Message_Text = new TextBlock()
                {
                    Text = "No Data Found.",
                    Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#222")),
                    FontSize = 20,
                    FontWeight = FontWeights.Bold,
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center
                };

                Message_Area.Children.Add(Message_Image);
                Message_Area.Children.Add(Message_Text);

                Grid.SetRow(Message_Image, 0);
                Grid.SetRow(Message_Text, 1);

                Message_Holder.Children.Add(Message_Area);
            }
        }

        public Coupon_Eligible_Courses(List<Available_Courses> Courses_List)
        {
            InitializeComponent();

            foreach (Available_Courses _resource in Courses_List)
            {
                Grid _chapter = new Grid()
                {
                    Style = this.FindResource("SubjectMouseOver") as Style
                };

                string course_id = _resource.id;
                string folder_name = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\CacheData\\" + course_id + "_Coupon.png";

                // The course object rides in Tag so the click handler can recover it without
                // looking it up by id.
                Coupon_Eligible_Course_Control ccc = new Coupon_Eligible_Course_Control(_resource.title, _resource.discount)
                {
                    Tag = _resource
                };
                _chapter.Children.Add(ccc);
                _chapter.MouseDown += _chapter_MouseDown;
                Chapter_Holder.Children.Add(_chapter);
            }
            Check_Empty_Data_And_Show_Message();
        }

        public event EventHandler Resource_Click;

        /// <summary>
        /// Resource_Data comes from the child's Tag; Current_Resource becomes the last child, which
        /// with one child per row is that control.
        /// </summary>
        private void _chapter_MouseDown(object sender, MouseButtonEventArgs e)
        {
            foreach (Object obj in (sender as Grid).Children)
            {
                if (obj is Coupon_Eligible_Course_Control)
                {
                    Coupon_Eligible_Course_Control Ref = (obj as Coupon_Eligible_Course_Control);
                    Resource_Data = Ref.Tag;
                }
                Current_Resource = obj;
            }
            // Raised before Close so subscribers can read Resource_Data while the window still
            // exists.
            Resource_Click?.Invoke(this, e);
            this.Close();
        }

        public event EventHandler Load_More_Data;

        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            double scrollViewer_VerticalOffset = Scroller.VerticalOffset;
            double scrollViewer_ScrollableHeight = Scroller.ScrollableHeight;

            // A scrollable height of 0 means the content fits without scrolling, so no load is
            // requested.
            if (scrollViewer_ScrollableHeight != 0)
            {
                // The event fires only when the offset exactly equals the scrollable height, e.g.
                // 300 and 300, not 299.5, and it can fire again on any later scroll change at the
                // bottom.
                if (scrollViewer_ScrollableHeight < 0 || scrollViewer_VerticalOffset == scrollViewer_ScrollableHeight)
                {
                    Load_More_Data?.Invoke(this, e);
                }
            }
        }
    }
}
