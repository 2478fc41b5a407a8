/*
 * Code-behind for a WPF user control: the constructor builds the XAML-defined layout, and the
 * class declares a handler for a menu item click.
 */
using System.Windows;
using System.Windows.Controls;
using WelneNia.Models;

namespace WelneNia.Chat_displayers_xmpp
{
    /// <summary>
    /// Interaction logic for message_displayer_xmpp.xaml
    /// </summary>
    public partial class message_displayer_xmpp : UserControl
    {

        public message_displayer_xmpp()
        {
            InitializeComponent();
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
          
        }
    }
}
