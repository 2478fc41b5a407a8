/*
 * Wraps a combo box and re-raises its SelectionChanged event to the host, passing along the inner
 * box as sender.
 */
using System.Windows;
using System.Windows.Controls;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Round_Corner_Combo_Box.xaml
    /// </summary>
    public partial class Round_Corner_Combo_Box : UserControl
    {
        public Round_Corner_Combo_Box()
        {
            InitializeComponent();
        }

        public event SelectionChangedEventHandler SelectionChanged;

        private void Main_Box_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectionChanged?.Invoke(sender, e);
        }
    }
}
