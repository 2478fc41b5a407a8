using System.Windows;
using System.Windows.Controls;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for checkbox.xaml
    /// </summary>
    public partial class checkbox : Window
    {
        /// <summary>
        /// A window with an empty grid; the constructor only loads its XAML.
        /// </summary>
        public checkbox()
        {
            InitializeComponent();
        }
    }
}
