/*
 * Shows the result of one subjective test from a Subjective_test_Model. The constructor copies the
 * branding colors and logo from App.clientdetails into the data context, then fills in the marks,
 * rank and remark fields. Clicking the rank label replaces the marks area with a striped list of
 * top rankers, and the back image restores the marks view. The discussion-video and checked-copy
 * buttons only raise events, so whoever created the window decides what they do.
 */
using System.Net.Http;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WelneNia.Models;
using WelneNia.Controls;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Subjective_Result_Window.xaml
    /// </summary>
    public partial class Subjective_Result_Window : Window
    {
        /// <summary>
        /// Kept so Rank_Var_MouseDown can read top_rankers after the constructor has finished.
        /// </summary>
        public Subjective_test_Model subjective_Test_Model;
        /// <summary>
        /// Row counter and stripe color, reset and reused each time the ranker list is rebuilt.
        /// </summary>
        int count;
        string color;
        public Subjective_Result_Window(Subjective_test_Model subjective_Test_Model)
        {
            InitializeComponent();
            // Only these four branding properties are copied into a new object, so the XAML
            // bindings see the colors and logo of App.clientdetails.
            Models.Client_details d = new Models.Client_details()
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath,
                foreground_color_1 = App.clientdetails.foreground_color_1
            };
            DataContext = d;
            this.subjective_Test_Model = subjective_Test_Model;
            Test_Series_Name.Content = subjective_Test_Model.test_series_name;
            Total_Marks.Content = subjective_Test_Model.total_marks;
            Obtained_Marks.Content = subjective_Test_Model.marks;
            // An empty rank string shows the bare label "Rank"; any other value is appended, for
            // example "3" becomes "Rank : 3".
            Rank_Var.Content = subjective_Test_Model.rank != "" ? "Rank : " + subjective_Test_Model.rank : "Rank";
            // An empty remark collapses the remark row to zero height and returns early, leaving
            // Remark_discription unset.
            if (subjective_Test_Model.remarks == "")
            {
                remarkRow.Height = new GridLength(0);
                return;
            }
            remarkRow.Height = GridLength.Auto;
            Remark_discription.Text = subjective_Test_Model.remarks;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }
        
        private void Image_MouseDown_1(object sender, MouseButtonEventArgs e)
        {
            // Reverses Rank_Var_MouseDown: the marks area regains its natural height, the ranker
            // list collapses and the back button is hidden again.
            Marks_Container.Height = GridLength.Auto;
            Rank_Stackpanel.Visibility = Visibility.Collapsed;
            Back_button.Visibility = Visibility.Hidden;
            Subjective_testname.Content = "Subjective Test Result";
        }

        public event EventHandler Discussion_Video_event;

        /// <summary>
        /// Handlers receive this window as sender, not the clicked button.
        /// </summary>
        private void Discussion_Video_Click(object sender, RoutedEventArgs e)
        {
            (Discussion_Video_event as EventHandler)?.Invoke(this, e);
        }
        public event EventHandler Checked_Copy_event;
        private void Checked_Copy_Click(object sender, RoutedEventArgs e)
        {
            (Checked_Copy_event as EventHandler)?.Invoke(this, e);
        }
        
        private void Rank_Var_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any exception here, such as a null top_rankers list, is swallowed, and the view
            // stays as it was.
            try
            {if (subjective_Test_Model.top_rankers.Count > 0)
                {
                    Back_button.Visibility = Visibility.Visible;
                    Marks_Container.Height = new GridLength(0);
                    Rank_Stackpanel.Visibility = Visibility.Visible;
                    Subjective_testname.Content = "Rank";
                    // Clearing first keeps repeated clicks from appending duplicate rows.
                    Rank_Stackpanel1.Children.Clear();
                    count = 0;
                    foreach (var item in subjective_Test_Model.top_rankers)
                    {
                        count++;
                        // Rows alternate colors: ranker 1 (odd) gets #D3D3D3 and ranker 2 gets
                        // #FFFFFF. The same count is passed to RankUserControl as the row's
                        // position.
                        if (count % 2 == 0)
                        {
                            color = "#FFFFFF";
                        }
                        else
                        {
                            color = "#D3D3D3";
                        }
                        RankUserControl r = new RankUserControl(item, count, color);
                        Rank_Stackpanel1.Children.Add(r);
                    }
                }
                else
                {
                    MessageBox.Show("Rank Not Found", "Information");
                }
            }
            catch { }
        }
    }
}
