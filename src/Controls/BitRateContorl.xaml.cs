/*
 * Code-behind for a user control whose constructor only loads its XAML layout through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using WelneNia.Models;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for BitRateContorl.xaml
    /// </summary>
    public partial class BitRateContorl : UserControl
    {
        public BitRateContorl() 
        {
            InitializeComponent();
        }
    }
}
