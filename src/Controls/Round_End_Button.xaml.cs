/*
 * A themed text button whose border thickness marks a selected or hovered state and whose text
 * colour switches on mouse enter and leave.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Round_End_Button.xaml
    /// </summary>
    public partial class Round_End_Button : UserControl
    {
        public Round_End_Button()
        {
            InitializeComponent();
            // Supplies the client theme colours that the XAML binds to.
            this.DataContext = new Models.Client_details() {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor
            , complementary_color = App.clientdetails.complementary_color            , foreground_color_1 = App.clientdetails.foreground_color_1                                  , foreground_color_2 = App.clientdetails.foreground_color_2
            };
        }

        private string _Text;
        private bool _Is_Selected;
        private bool _Is_Hover;

        public string Text
        {
            set
            {
                _Text = value;
                Text_Area.Text = value;
            }
            get { return _Text; }
        }
        /// <summary>
        /// Is_Selected and Is_Hover both write the same BorderThickness, so whichever was set last
        /// decides whether the one-pixel border shows.
        /// </summary>
        public bool Is_Selected
        {
            set
            {
                _Is_Selected = value;
                if (value)
                {
                    Border_Area.BorderThickness = new Thickness(1);
                }
                else
                {
                    Border_Area.BorderThickness = new Thickness(0);
                }
            }
            get { return _Is_Selected; }
        }
        public bool Is_Hover
        {
            set
            {
                _Is_Hover = value;
                if (value)
                {
                    Border_Area.BorderThickness = new Thickness(1);
                }
                else
                {
                    Border_Area.BorderThickness = new Thickness(0);
                }
            }
            get { return _Is_Hover; }
        }

        private void Border_Area_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover text takes the client's foreground_color_1, which must be a string
            // ColorConverter can parse.
            Text_Area.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(App.clientdetails.foreground_color_1));
        }

        private void Border_Area_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the button always restores the fixed colour #071E57, not a theme colour.
            Text_Area.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#071E57"));
        }
    }
}
