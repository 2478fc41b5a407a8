/*
 * A side-menu user control that turns a mouse-down on each menu grid into a public EventHandler
 * event, so the hosting window decides what each item does. Every handler raises its event only
 * when a subscriber is attached, so clicks on an unwired item do nothing. Each handler except the
 * download one passes this control as sender and the MouseButtonEventArgs as the EventArgs.
 * Is_Registered reports whether the sign-out event is wired. Poupon_Option_Visibility shows or
 * removes the coupon item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Side_Menu.xaml
    /// </summary>
    public partial class Side_Menu : UserControl
    {
        public Side_Menu()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Returns true when at least one handler is attached to Sign_Out_Click; no other event is
        /// checked, so a host that wires every item except sign-out gets false.
        /// </summary>
        public bool Is_Registered()
        {
            if (this.Sign_Out_Click != null)
                return true;
            else
                return false;
        }
        public event EventHandler FAQ_Click;
        /// <summary>
        /// The event field is read once for the null check and again for the call, and the raw
        /// mouse args travel out as plain EventArgs, so subscribers must cast to reach button or
        /// position data.
        /// </summary>
        private void Grid_FAQ_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.FAQ_Click != null)
                FAQ_Click(this, e);
        }
        public event EventHandler Offline_Batch_Click;
        private void Grid_Offline_Batch_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.Offline_Batch_Click != null)
                Offline_Batch_Click(this, e);
        }
        public event EventHandler Contact_Us_Click;
        private void Grid_Contact_Us_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.Contact_Us_Click != null)
                Contact_Us_Click(this, e);
        }
        public event EventHandler Terms_and_Conditions_Click;
        private void Grid_Terms_and_condition_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.Terms_and_Conditions_Click != null)
                Terms_and_Conditions_Click(this, e);
        }
        /// <summary>
        /// Hosts subscribe to the privacy item under this exact name, Privacy_Click_Click.
        /// </summary>
        public event EventHandler Privacy_Click_Click;
        private void Grid_Privacy_policy_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.Privacy_Click_Click != null)
                Privacy_Click_Click(this, e);
        }
        public event EventHandler Purchase_History_Click;
        private void Grid_Purchase_History_Selected_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.Purchase_History_Click != null)
                Purchase_History_Click(this, e);
        }
        public event EventHandler Sign_Out_Click;
        private void Grid_SignOut_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.Sign_Out_Click != null)
                Sign_Out_Click(this, e);
        }
        public event EventHandler Course_Transfer_Click;
        private void Grid_Course_Transfer_Selected_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.Course_Transfer_Click != null)
                Course_Transfer_Click(this, e);
        }
        public event EventHandler Clear_Cache_Data_Clicked;
        private void Grid_Clear_Cache_Selected_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.Clear_Cache_Data_Clicked != null)
                Clear_Cache_Data_Clicked(this, e);
        }
        public event EventHandler Coupon_Management_Clicked;
        private void Grid_Coupon_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.Coupon_Management_Clicked != null)
                Coupon_Management_Clicked(this, e);
        }
        /// <summary>
        /// Collapsed rather than Hidden, so a false argument also frees the layout space the coupon
        /// row took.
        /// </summary>
        public void Poupon_Option_Visibility(bool Is_Coupon_Visible)
        {
            Grid_Coupon.Visibility = Is_Coupon_Visible ? Visibility.Visible : Visibility.Collapsed;
        }
        public event EventHandler Book_Store_Click; 
        private void Grid_Book_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.Book_Store_Click != null)
                Book_Store_Click(this, e);
        }
        public event EventHandler Download_Videos;
        /// <summary>
        /// Unlike the other handlers, this one forwards the original sender, the element that got
        /// the mouse-down, so a Download_Videos subscriber cannot assume the sender is a Side_Menu.
        /// </summary>
        private void Donwload_Options_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.Download_Videos != null)
                Download_Videos(sender, e);
        }
    }
}
