/*
 * A dashboard button whose Source and Text properties read and write the image and text elements
 * of its XAML, so they hold no state of their own. Is_Selected keeps a bool and shows it as a
 * border. The constructor sets DataContext to a Data_Model filled with the colours from
 * App.clientdetails, which the layout can bind to. The mouse-enter, mouse-leave and border-loaded
 * handlers each set the text colour by parsing App.clientdetails.foreground_color_1 with
 * ColorConverter.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Button_Dashboard.xaml
    /// </summary>
    public partial class Button_Dashboard : UserControl
    {
        public ImageSource Source
        {
            get
            {
                return Button_Image.Source;
            }
            set
            {
                Button_Image.Source = value;
            }
        }

        public string Text
        {
            get
            {
                return text_Data.Text;
            }
            set
            {
                text_Data.Text = value;
            }
        }

        bool _Is_Selected;
        public bool Is_Selected
        {
            get
            {
                return _Is_Selected;
            }
            set
            {
                _Is_Selected = value;
                // Selection is shown only by border thickness: 1 when selected, 0 when not; the
                // backing field keeps the value for the getter.
                if (value) Main_Border.BorderThickness = new Thickness(1);
                else Main_Border.BorderThickness = new Thickness(0);
            }
        }
        public class Data_Model
        {
            public string Data { get; set; }
            public string primary_color { get; set; }
            public string secondary_color { get; set; }
            public string complementary_color { get; set; }
        }
        public Button_Dashboard()
        {
            InitializeComponent();
            // Only the three colour properties are filled here; Data is left unset.
            DataContext = new Data_Model
            {
                secondary_color = App.clientdetails.secondarycolor,
                primary_color = App.clientdetails.primarycolor,
                complementary_color = App.clientdetails.complementary_color,
            };
        }

        private void Main_Body_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // ConvertFromString parses the colour string from App.clientdetails, and the cast to
            // Color is needed because it returns object.
            text_Data.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(App.clientdetails.foreground_color_1));
        }

        private void Main_Body_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            text_Data.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(App.clientdetails.foreground_color_1));
        }

        private void Main_Border_Loaded(object sender, RoutedEventArgs e)
        {
            text_Data.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(App.clientdetails.foreground_color_1));
        }
    }
}
