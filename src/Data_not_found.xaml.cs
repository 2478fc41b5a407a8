using System.Windows;
using System.Windows.Controls;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Data_not_found.xaml
    /// </summary>
    public partial class Data_not_found : UserControl
    {
        public Data_not_found()
        {
            // Creates the named img and message elements; the XAML gives them no content.
            InitializeComponent();
        }
    }
}
