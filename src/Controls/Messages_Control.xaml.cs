using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using WelneNia.Models;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Messages_Control.xaml
    /// </summary>
    public partial class Messages_Control : UserControl
    {
        public WelneNia.Models.List list;


        /// <summary>
        /// A handler must be attached before the control is clicked. Invoking it with none throws.
        /// </summary>
        public event System.EventHandler boder_click;
        public Messages_Control(WelneNia.Models.List list)
        {
            InitializeComponent();

            Client_details messages = new Client_details

            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath,
                version = App.clientdetails.version,
                foreground_color_1 = App.clientdetails.foreground_color_1,
                foreground_color_2 = App.clientdetails.foreground_color_2
            };
            this.DataContext = messages;
            this.list = list;
            Group_Name.Text = list.group_name;
        }

        /// <summary>
        /// This is wired on the Border, Grid and both TextBlocks. Setting e.Handled stops a click
        /// on a TextBlock from bubbling on to the Grid and the Border, so boder_click is raised
        /// once.
        /// </summary>
        private void Border_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
            boder_click(this, e);
        }
    }
}
