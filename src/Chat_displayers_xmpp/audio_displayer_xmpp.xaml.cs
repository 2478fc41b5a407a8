/*
 * Code-behind for a WPF user control: the constructor loads the XAML-defined layout, and the class
 * declares handlers for a menu item click and a pin click.
 */
using System.Windows;
using System.Windows.Controls;
using WelneNia.Models;

namespace WelneNia.Chat_displayers_xmpp
{
    /// <summary>
    /// Interaction logic for audio_displayer_xmpp.xaml
    /// </summary>
    public partial class audio_displayer_xmpp : UserControl
    {

        public audio_displayer_xmpp()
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
