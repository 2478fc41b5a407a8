/*
 * Shows a payment confirmation window with the purchased course name, the client's contact email
 * and mobile number, and a My Library button coloured with the client's primary colour. The window
 * reports its outcome through DialogResult and, for the library button, also through the
 * Go_To_My_Library event.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using WelneNia.Models;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Payment_Success.xaml
    /// </summary>
    public partial class Payment_Success : Window
    {
        #region Declaration
        public event EventHandler Go_To_My_Library;
        # endregion

        #region Constructor
        public Payment_Success(string Course_Name)
        {
            InitializeComponent();
            // this.Course_Name is the XAML element; the constructor parameter of the same name
            // supplies its text.
            this.Course_Name.Text = Course_Name;
            if (App.clientdetails.appid=="74" || App.clientdetails.appid == "38")
            {
                paymentEmail.Text = App.clientdetails.contact_email;
                paymentMobile.Text = App.clientdetails.primary_mobileNo;
                // ColorConverter.ConvertFromString throws a FormatException when primarycolor is
                // not a colour string WPF can parse.
                My_Library.Background = (new SolidColorBrush((Color)(ColorConverter.ConvertFromString(App.clientdetails.primarycolor))));
            }
            else
            {
                paymentEmail.Text = App.clientdetails.contact_email;
                paymentMobile.Text = App.clientdetails.primary_mobileNo;
                My_Library.Background = (new SolidColorBrush((Color)(ColorConverter.ConvertFromString(App.clientdetails.primarycolor))));
            }
        }

        #endregion


        #region Events

        #region My_Library_Click
        private void My_Library_Click(object sender, RoutedEventArgs e)
        {
            // Subscribers to Go_To_My_Library run before the dialog result is set, and they
            // receive null event arguments.
            Go_To_My_Library?.Invoke(this, null);
            // Setting DialogResult requires the window to have been shown with ShowDialog; the
            // caller sees true here and false from the close icon.
            this.DialogResult = true;
            this.Close();
        }
        #endregion

        #region Close_MouseDown
        private void Close_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
        #endregion

        #endregion
    }
}
