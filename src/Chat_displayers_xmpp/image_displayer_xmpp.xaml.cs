/*
 * Code-behind for a WPF user control whose constructor loads the XAML layout; the class also
 * declares click handlers for a menu item and for pinning.
 */
using System.Windows;
using System.Windows.Controls;
using WelneNia.Models;

namespace WelneNia.Chat_displayers_xmpp
{
    /// <summary>
    /// Interaction logic for image_displayer_xmpp.xaml
    /// </summary>
    public partial class image_displayer_xmpp : UserControl
    {
        public image_displayer_xmpp()
        {
            InitializeComponent();
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
        }

        private void pin_it_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
