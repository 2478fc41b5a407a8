/*
 * Code-behind for a WPF user control that only loads its XAML-defined layout through
 * InitializeComponent when it is constructed.
 */
using System.Windows;
using System.Windows.Controls;
using WelneNia.Models;

namespace WelneNia.Chat_displayers_xmpp
{
    /// <summary>
    /// Interaction logic for Attachment_control_xmpp.xaml
    /// </summary>
    public partial class Attachment_control_xmpp : UserControl
    {
        public Attachment_control_xmpp()
        {
            InitializeComponent();
        }
    }
}
