/*
 * Code-behind for a user control whose constructor only loads its XAML layout; it holds no state
 * or logic of its own.
 */
using System.Windows;
using System.Windows.Controls;


namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Three_Rank_Usercontrol_Xmpp.xaml
    /// </summary>
    public partial class Three_Rank_Usercontrol_Xmpp : UserControl
    {
        public Three_Rank_Usercontrol_Xmpp()
        {
            InitializeComponent();
        }
    }
}
