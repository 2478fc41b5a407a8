/*
 * Code-behind for a WPF user control that only builds its XAML-defined layout through
 * InitializeComponent when constructed.
 */
using System.Windows;
using System.Windows.Controls;
using WelneNia.Models;

namespace WelneNia.Chat_displayers_xmpp
{
    /// <summary>
    /// Interaction logic for pdf_displayer_xmpp.xaml
    /// </summary>
    public partial class pdf_displayer_xmpp : UserControl
    {
        public pdf_displayer_xmpp()
        {
            InitializeComponent();
        }
    }
}
