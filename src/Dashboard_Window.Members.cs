/*
 * Declares a nested data class on the dashboard window that holds one text value and three color
 * values as settable strings.
 */
using System.Windows;

namespace WelneNia
{

    public partial class Dashboard_Window : Window
    {
        #region MEMBERS

        public class Data_Model
        {

            public string Data { get; set; }
            public string primary_color { get; set; }
            public string secondary_color { get; set; }
            public string foreground_color_1 { get; set; }

        }

        #endregion
    }
}
