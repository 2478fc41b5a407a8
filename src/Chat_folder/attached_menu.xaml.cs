using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WelneNia.Chat_folder
{
    /// <summary>
    /// Interaction logic for Attached_Menu.xaml
    /// </summary>
    public partial class Attached_Menu : UserControl
    {
        public Attached_Menu()
        {
            InitializeComponent();
        }

        // Define the event
        public event EventHandler Image_upload_Click;
        /// <summary>
        /// The sender is this menu rather than the clicked border, and the mouse args pass through
        /// as EventArgs.
        /// </summary>
        private void Image_upload_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Raise the event when the button is clicked
            Image_upload_Click?.Invoke(this, e);
        }

        public event EventHandler Pdf_upload_Click;
        /// <summary>
        /// Same forwarding for the PDF option.
        /// </summary>
        private void Pdf_upload_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Raise the event when the button is clicked
            Pdf_upload_Click?.Invoke(this, e);
        }

        public event EventHandler Audio_upload_Click;
    
        private void Label_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {

        }
    }
}
