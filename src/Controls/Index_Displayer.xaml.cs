/*
 * Shows one bookmark entry, setting its time and bookmark text from the two arguments.
 */
using System.Windows.Controls;

namespace WelneNia.Controls
{
    public partial class Index_Displayer : UserControl
    {
        public Index_Displayer(string Time, string Message)
        {
            InitializeComponent();
            this.Time.Text = Time;
            Bookmark_Text.Text = Message;
        }
    }
}
