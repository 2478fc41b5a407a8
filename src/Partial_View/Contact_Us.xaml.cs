/*
 * Fills the contact fields of this view from App.clientdetails once, when it is constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace WelneNia.Partial_View
{
    /// <summary>
    /// Interaction logic for Contact_Us.xaml
    /// </summary>
    public partial class Contact_Us : UserControl
    {
        public Contact_Us()
        {
            InitializeComponent();
            // Values are read only at construction; later changes to App.clientdetails are not
            // shown.
            primaryMob.Text = App.clientdetails.primary_mobileNo;
            secondaryMob.Text = App.clientdetails.secondary_mobileNo;
            contactEmail.Text = App.clientdetails.contact_email;
            contactAddress.Text = App.clientdetails.contact_address;
            companyName.Text = App.clientdetails.Companyname;
        }
    }
}
