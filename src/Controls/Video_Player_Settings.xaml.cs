/*
 * Code-behind for a settings user control whose constructor only loads its XAML layout and adds no
 * logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Video_Player_Settings.xaml
    /// </summary>
    public partial class Video_Player_Settings : UserControl
    {
        public Video_Player_Settings ()
        {
            InitializeComponent();
        }
    }
}
