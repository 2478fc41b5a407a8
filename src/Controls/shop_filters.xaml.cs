/*
 * Runs a shop filter panel with a language combo box and three course-type buttons, where the
 * chosen button is marked by a zero border. Button clicks only change borders. Submit_Click reads
 * the borders and the chosen combo item's Tag into the public fields, then raises
 * Apply_Filter_Clicked. The list overload of Reset_Filter_Selection rebuilds the combo items
 * before the parameterless one reads item 0.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using WelneNia.Models;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Shop_Filters.xaml
    /// </summary>
    public partial class Shop_Filters : UserControl
    {

        /// <summary>
        /// Taken from the chosen item's Tag on submit or reset; after the list overload, item 0
        /// carries id "-1".
        /// </summary>
        public Shop_Filter_Language Selected_Language;
        /// <summary>
        /// -1 for both, 0 for free, 1 for paid; set only on submit or reset, never by the button
        /// clicks.
        /// </summary>
        public int Course_Type;

        public event EventHandler Apply_Filter_Clicked;
        public Shop_Filters()
        {
            InitializeComponent();
            // Copies just the two colours from the app-wide client details into a new object for
            // the XAML bindings.
            Client_details c = new Client_details() { secondarycolor = App.clientdetails.secondarycolor, primarycolor = App.clientdetails.primarycolor };
            DataContext = c;
        }

        private void Language_Filter_Combo_Box_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void Submit_Click(object sender, RoutedEventArgs e)
        {
            Selected_Language = (Language_Filter_Combo_Box.SelectedItem as ComboBoxItem).Tag as Shop_Filter_Language;
            // Both is checked first, then Free, so Paid is the fallback when neither has a zero
            // left border.
            if(Both_Button.BorderThickness.Left == 0)
            {
                Course_Type = -1;
            }
            else if(Free_Button.BorderThickness.Left == 0)
            {
                Course_Type = 0;
            }
            else
            {
                Course_Type = 1;
            }
            Apply_Filter_Clicked?.Invoke(this, e);
        }

        public bool Is_Registered()
        {
            if(Apply_Filter_Clicked != null)
            {
                return true;
            }
            return false;
        }
        public void Unregister()
        {
            // Nulling the event drops every handler at once, so Is_Registered returns false
            // afterwards.
            Apply_Filter_Clicked = null;
            Reset_Filter_Selection();
        }
        public void Reset_Filter_Selection()
        {
            // Needs at least one combo item, since item 0 is also read below.
            Language_Filter_Combo_Box.SelectedIndex = 0;
            Both_Button.BorderThickness = new Thickness(0);
            Free_Button.BorderThickness = new Thickness(1);
            Paid_Button.BorderThickness = new Thickness(1);
            Selected_Language = (Language_Filter_Combo_Box.Items[0] as ComboBoxItem).Tag as Shop_Filter_Language;
            Course_Type = -1;
        }
        public void Reset_Filter_Selection(List<Shop_Filter_Language> Language_List)
        {
            Language_Filter_Combo_Box.Items.Clear();
            ComboBoxItem Default = new ComboBoxItem();
            // A first entry meaning no language filter, which the parameterless reset then
            // selects.
            Default.Tag = new Shop_Filter_Language() { id = "-1", language = "All" };
            Default.Content = "Select Language";
            Language_Filter_Combo_Box.Items.Add(Default);
            Language_List.ForEach(language =>
            {
                ComboBoxItem c = new ComboBoxItem();
                c.Tag = language;
                c.Content = language.language;
                Language_Filter_Combo_Box.Items.Add(c);
            });
            Reset_Filter_Selection();
        }

        /// <summary>
        /// All three borders go to 1 so each click handler can then zero exactly one.
        /// </summary>
        private void Reset_Filter_Buttons()
        {
            Both_Button.BorderThickness = new Thickness(1);
            Free_Button.BorderThickness = new Thickness(1);
            Paid_Button.BorderThickness = new Thickness(1);
        }

        private void Both_Button_Click(object sender, RoutedEventArgs e)
        {
            Reset_Filter_Buttons();
            Both_Button.BorderThickness = new Thickness(0);
        }

        private void Free_Button_Click(object sender, RoutedEventArgs e)
        {
            Reset_Filter_Buttons();
            Free_Button.BorderThickness = new Thickness(0);
        }

        private void Paid_Button_Click(object sender, RoutedEventArgs e)
        {
            Reset_Filter_Buttons();
            Paid_Button.BorderThickness = new Thickness(0);
        }
    }
}
