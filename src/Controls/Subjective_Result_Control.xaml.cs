/*
 * Result tile that shows one subjective test's series name, total marks and obtained marks from a
 * Subjective_test_Model, styled through a DataContext built from the app's client colors.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WelneNia.Models;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Subjective_Result_Control.xaml
    /// </summary>
    public partial class Subjective_Result_Control : UserControl
    {
        public Subjective_Result_Control(Subjective_test_Model subjective_Test_Model)
        {
            InitializeComponent();
            // Copies four fields, foreground_color_1 among them, into a new Client_details for the
            // XAML bindings; all other fields keep their defaults.
            Client_details color = new Client_details { secondarycolor = App.clientdetails.secondarycolor, primarycolor = App.clientdetails.primarycolor, logopath = App.clientdetails.logopath, foreground_color_1 = App.clientdetails.foreground_color_1 };
            this.DataContext = color;
            // The three values are placed into Content exactly as the model holds them, without
            // formatting or checks.
            Test_Series_Name.Content = subjective_Test_Model.test_series_name;
            Total_Marks.Content = subjective_Test_Model.total_marks;
            Obtained_Marks.Content = subjective_Test_Model.marks;
        }
        private void Main_Body_Shadow_Effect_MouseEnter(object sender, MouseEventArgs e)
        {
           
        }
        private void Main_Body_Shadow_Effect_MouseLeave(object sender, MouseEventArgs e)
        {
           
        }
        
        private void Discussion_Video_Click(object sender, RoutedEventArgs e)
        {
             
        }

        private void Checked_Copy_Click(object sender, RoutedEventArgs e)
        {
           
        }
    }
}
