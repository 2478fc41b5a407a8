/*
 * Code-behind for a user control that only loads its XAML markup and adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for PDF_UserControl_XMMP.xaml
    /// </summary>
    public partial class PDF_UserControl_XMMP : UserControl
    {
        public PDF_UserControl_XMMP()
        {
            InitializeComponent();
        }
    }
}
