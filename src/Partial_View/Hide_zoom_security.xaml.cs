/*
 * Window that keeps the window passed to it as ownerWindow and, when Window_Closed runs, raises
 * Watermarkclose so listeners can react to its closing.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace WelneNia.Partial_View
{
    /// <summary>
    /// Interaction logic for Hide_zoom_security.xaml
    /// </summary>
    public partial class Hide_zoom_security : Window
    {
        private Window ownerWindow;
        public Hide_zoom_security(Window owner)
        {
            InitializeComponent();
            ownerWindow = owner;
        }

        public event EventHandler Watermarkclose;
        private void Window_Closed(object sender, EventArgs e)
        {
            Watermarkclose?.Invoke(this, EventArgs.Empty);
        }
    }
}
