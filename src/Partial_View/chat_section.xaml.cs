/*
 * Shows a chat panel: the left list holds one Messages_Control per group from the selected tile's
 * meta.list. Clicking a group disposes of any open Chat_section_control and opens a new one for
 * that group in the right panel. The search box rebuilds the left list, keeping groups whose name
 * contains the typed text, with case ignored.
 */
using WelneNia.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using WelneNia.Models;
using System.Collections.Generic;

namespace WelneNia.Partial_View
{
    /// <summary>
    /// Interaction logic for chat_section.xaml
    /// </summary>
    public partial class Chat_section : UserControl
    {
        public string Group_Name;
        /// <summary>
        /// This field hides the inherited Name property, so this.Name in the constructor sets the
        /// field and not the element's Name.
        /// </summary>
        public string Name;
        public string Mobile;
        public string Course_Id;
        public string Id;
        /// <summary>
        /// The chat control for the currently open group; it is replaced on each group click.
        /// </summary>
        Course_Data Courses;
        private List<Course_Data> My_Library_Data;
        public Tile selected_tile;

        Chat_section_control chat_Section;

        public Chat_section(string name, string mobile, string course_id, string id, Tile selected_tile)
        {
            InitializeComponent();
            this.Name = name;
            this.Mobile = mobile;
            this.Course_Id = course_id;
            this.Id = id;
            this.student_name.Content = name;
            BitmapImage bitmap = new BitmapImage(new Uri(App.clientdetails.logopath));
            App_logo.Source = bitmap;
            ChatMessagesStackPanel.Children.Clear();
            // selected_tile is stored only when the list exists, so search does nothing for a tile
            // without groups.
            if (selected_tile.meta.list != null)
            {
                this.selected_tile = selected_tile;
                No_messages.Visibility = Visibility.Hidden;
                foreach (var item in selected_tile.meta.list)
                {
                    Messages_Control messages_Control = new Messages_Control(item);
                    messages_Control.boder_click += Messages_Control_boder_click; ;
                    ChatMessagesStackPanel.Children.Add(messages_Control);
                }
            }
        }

        private void Messages_Control_boder_click(object sender, EventArgs e)
        {
            try
            {
                // The old chat is disposed first, and any exception is ignored, so a failing
                // dispose does not stop the new group from opening.
                chat_Section?.Dispose_Objects();
            }
            catch { }
            welcome_box.Visibility = Visibility.Hidden;
            List _list = (sender as Messages_Control).list;
            // Each open chat gets the group name, group id, socket URL and list entry, along with
            // the user's Id, Name and Mobile taken from the constructor.
            chat_Section = new Chat_section_control(_list.group_name, _list.group_id,Id,Name,Mobile, _list.socket_url,_list);
            MessagesStackPanel.Children.Clear();
            MessagesStackPanel.Children.Add(chat_Section);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void SearchTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            ChatMessagesStackPanel.Children.Clear();
            if (selected_tile == null)
            {
                return;
            }
            // Case is ignored through ToLower on both sides; empty search text matches every
            // group, because Contains("") is true.
            var foundTyping = selected_tile.meta.list.Where(item => item.group_name.ToLower().Contains(SearchTextBox.Text.ToLower()));

            foreach (var item in foundTyping)
            {
                Messages_Control messages_Control = new Messages_Control(item);
                messages_Control.boder_click += Messages_Control_boder_click;
                ChatMessagesStackPanel.Children.Add(messages_Control);
            }
        }
    }
}
