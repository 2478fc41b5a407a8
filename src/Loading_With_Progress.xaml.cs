/*
 * A loading window with no work of its own. It binds the client's colours and logo and offers a
 * Progress property that the caller sets to replace the loading image with a percentage bar.
 */
using System;
using System.Windows;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Loading_With_Progress.xaml
    /// </summary>
    public partial class Loading_With_Progress : Window
    {
        
        public double Progress
        {
            get
            {
                // Parses the label back, so it throws if the text without its percent sign is not
                // a number.
                return double.Parse(Progress_Percent.Text.Replace("%", "").Trim());
            }
            set
            {
                Progress_Percent.Visibility = Visibility.Visible;
                Progress_Bar.Visibility = Visibility.Visible;
                Loading_Image.Visibility = Visibility.Hidden;
                Progress_Percent.Text = value.ToString() + "%";
                Progress_Bar.Value = value;
            }
        }
        public Loading_With_Progress()
        {
            InitializeComponent();
            this.DataContext = new Models.Client_details
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath
            };
        }

    }
}
