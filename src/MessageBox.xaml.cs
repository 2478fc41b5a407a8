/*
 * A themed replacement for the standard message box. Show builds the window, sets its heading,
 * text and button layout, sizes it from the measured message and blocks in ShowDialog. A button
 * handler then stores a WelneNia.DialogResult in the public field and closes the window. The
 * Buttons setter and the click handlers read the same MessageBoxButton value, so labels and
 * results always match. Window_Activated centers the window horizontally once and then leaves its
 * placement to the user's dragging.
 */
using System;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;

namespace WelneNia
{
    public partial class MessageBox : Window
    {

        public MessageBox()
        {
            InitializeComponent();
            // Builds a separate Client_details holding only the five colors from App.clientdetails
            // and makes it the DataContext, so the XAML color bindings resolve against it.
            Models.Client_details details = new Models.Client_details
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                foreground_color_1 = App.clientdetails.foreground_color_1,
                foreground_color_2 = App.clientdetails.foreground_color_2,
                complementary_color = App.clientdetails.complementary_color
            };
            DataContext = details;
        }

        /// <summary>
        /// A public field that hides Window.DialogResult, and Show returns it. It starts at the
        /// enum's zero value, Ok, so a window closed without any handler below setting it reports
        /// Ok.
        /// </summary>
        public DialogResult DialogResult;
        private System.Windows.MessageBoxButton _Buttons;
        /// <summary>
        /// Setting this stores the layout and rewrites the three buttons at once, so it must be set
        /// after InitializeComponent has created them.
        /// </summary>
        public System.Windows.MessageBoxButton Buttons
        {
            get
            {
                return _Buttons;
            }
            set
            {
                _Buttons = value;
                // Example: YesNo labels Right as Yes and Middle as No and hides Left. Any
                // unhandled value leaves the buttons as the XAML defines them.
                switch (value)
                {
                    case System.Windows.MessageBoxButton.OK:
                        Button_Right.Content = "OK";
                        Button_Right.Visibility = Visibility.Visible;
                        Button_Left.Visibility = Visibility.Hidden;
                        Button_Middle.Visibility = Visibility.Hidden;
                        break;
                    case System.Windows.MessageBoxButton.OKCancel:
                        Button_Right.Content = "OK";
                        Button_Right.Visibility = Visibility.Visible;
                        Button_Middle.Content = "Cancel";
                        Button_Middle.Visibility = Visibility.Visible;
                        Button_Left.Visibility = Visibility.Hidden;
                        break;
                    case System.Windows.MessageBoxButton.YesNo:
                        Button_Right.Content = "Yes";
                        Button_Right.Visibility = Visibility.Visible;
                        Button_Middle.Content = "No";
                        Button_Middle.Visibility = Visibility.Visible;
                        Button_Left.Visibility = Visibility.Hidden;
                        break;
                    case System.Windows.MessageBoxButton.YesNoCancel:
                        Button_Right.Content = "Yes";
                        Button_Right.Visibility = Visibility.Visible;
                        Button_Middle.Content = "No";
                        Button_Middle.Visibility = Visibility.Visible;
                        Button_Left.Content = "Cancel";
                        Button_Left.Visibility = Visibility.Visible;
                        break;
                    default:
                        break;
                }
            }
        }

        private string _Message;
        /// <summary>
        /// Writes straight through to the Content_Presenter text element; Show turns a null message
        /// into an empty string before setting it.
        /// </summary>
        public string Message
        {
            get
            {
                return _Message;
            }
            set
            {
                _Message = value;
                Content_Presenter.Text = value;
            }
        }

        private string _Heading;
        public string Heading
        {
            get
            {
                return _Heading;
            }
            set
            {
                _Heading = value;
                Heading_.Text = value;
            }
        }

        private bool Relocated = false; // helps to ensure that the messagebox is only auto located once, all subsequent locating calls should be manual

        /// <summary>
        /// Messagebox will be automatically located at center when it is activated as long as it's Relocated value is not true
        /// </summary>
        public void Relocate()
        {
            // Only Left is computed, so centering is horizontal only. Example: a screen 1920 wide
            // and a Width of 425 give Left 747.5. A Width of 2000 gives -40, which the next line
            // clamps to 0.
            Left = (WelneNia.Helper.Get_Screen_Size().Width - Width) / 2;
            Left = (Left >= 0) ? Left : 0;
            Relocated = true;
        }

        /// <summary>
        /// Treats the window's own close control as Cancel, whatever the button layout.
        /// </summary>
        private void Close_Application(object sender, RoutedEventArgs e)
        {
            DialogResult = WelneNia.DialogResult.Cancel;
            Close();
        }
        public static DialogResult Show(string Message = "", string Heading = "", System.Windows.MessageBoxButton Buttons = System.Windows.MessageBoxButton.OK)
        {
            MessageBox Message_Box = new MessageBox();
            Message_Box.Message = Message == null ? "" : Message;
            Message_Box.Heading = Heading;
            Message_Box.Buttons = Buttons;

            // Measures the message with the text element's own font settings, so the window size
            // follows the font that the XAML defines.
            Size Message_Box_Size = WelneNia.Helper.Measure_Text_Size(Message == null ? "" : Message, Message_Box.Content_Presenter.FontFamily, Message_Box.Content_Presenter.FontStyle, Message_Box.Content_Presenter.FontWeight, Message_Box.Content_Presenter.FontStretch, Message_Box.Content_Presenter.FontSize, 40);

            // Fixed margins around the text: a measured size of 300 by 40 gives a window 425 wide
            // and 190 tall.
            Message_Box.Height = 150 + (Message_Box_Size.Height);
            Message_Box.Width = (Message_Box_Size.Width) + 125;
            Message_Box.Topmost = true;
            // ShowDialog blocks until a handler calls Close, so the line after it reads the result
            // that handler stored.
            Message_Box.ShowDialog();

            return Message_Box.DialogResult;

        }

        /// <summary>
        /// The right button is the primary choice, OK or Yes depending on the layout; an unhandled
        /// layout closes without changing the result.
        /// </summary>
        private void Button_Right_MouseDown(object sender, RoutedEventArgs e)
        {
            switch (Buttons)
            {
                case System.Windows.MessageBoxButton.OK:
                    DialogResult = WelneNia.DialogResult.Ok;
                    break;
                case System.Windows.MessageBoxButton.OKCancel:
                    DialogResult = WelneNia.DialogResult.Ok;
                    break;
                case System.Windows.MessageBoxButton.YesNo:
                    DialogResult = WelneNia.DialogResult.Yes;
                    break;
                case System.Windows.MessageBoxButton.YesNoCancel:
                    DialogResult = WelneNia.DialogResult.Yes;
                    break;
                default:
                    break;
            }
            Close();
        }

        /// <summary>
        /// Maps to Cancel or No; the OK case is listed even though that layout hides this button.
        /// </summary>
        private void Button_Middle_MouseDown(object sender, RoutedEventArgs e)
        {
            switch (Buttons)
            {
                case System.Windows.MessageBoxButton.OK:
                    DialogResult = WelneNia.DialogResult.Cancel;
                    break;
                case System.Windows.MessageBoxButton.OKCancel:
                    DialogResult = WelneNia.DialogResult.Cancel;
                    break;
                case System.Windows.MessageBoxButton.YesNo:
                    DialogResult = WelneNia.DialogResult.No;
                    break;
                case System.Windows.MessageBoxButton.YesNoCancel:
                    DialogResult = WelneNia.DialogResult.No;
                    break;
                default:
                    break;
            }
            Close();
        }

        /// <summary>
        /// Left is visible only in YesNoCancel, where it is labeled Cancel.
        /// </summary>
        private void Button_Left_MouseDown(object sender, RoutedEventArgs e)
        {
            DialogResult = WelneNia.DialogResult.Cancel;
            Close();
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            WelneNia.Helper.Set_Current_Window_Handle(this);
            // Relocated stays true after the first centering, so later activations do not move a
            // window the user has dragged.
            if (!Relocated)
            {
                Relocate();
            }
            Button_Right.Focus(); // to enable keyboard usage
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, so other buttons are ignored here.
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
        }
    }

    /// <summary>
    /// The button that closed a MessageBox or RennolixMessageBox.
    /// </summary>
    public enum DialogResult
    {
        Ok,
        Yes,
        No,
        Cancel
    }
}
