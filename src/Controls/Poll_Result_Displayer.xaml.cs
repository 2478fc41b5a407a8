/*
 * Shows the result of one poll of up to four options, with a percentage bar for each option and
 * colour marking of the correct answer and the user's own answer. Heading, question and option
 * texts go into their text elements as soon as they are set. Percentages and the user's answer are
 * only stored, and they reach the screen in UserControl_Loaded once layout has given the borders a
 * real width. The Answer setter colours the correct option at construction time. The Loaded
 * handler then colours the user's option, so a wrong pick shows red next to the correct option's
 * green.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Poll_Result_Displayer.xaml
    /// </summary>
    public partial class Poll_Result_Displayer : UserControl
    {

        private string _Heading;
        private string _Question;
        private string _Option_1;
        private string _Option_2;
        private string _Option_3;
        private string _Option_4;
        /// <summary>
        /// Whole-number percentages, expected in 0..100. The bar width scales them directly, so a
        /// value above 100 makes a bar wider than its border.
        /// </summary>
        private int _Op_1_Percentage;
        private int _Op_2_Percentage;
        private int _Op_3_Percentage;
        private int _Op_4_Percentage;
       
        /// <summary>
        /// Both hold an option number from 1 to 4. Any other value, such as 0, colours no border.
        /// </summary>
        private int _My_Answer;
        private int _Answer;
        int Selected_Option = 0;
        string Selected_Option_Text = "";
        public string Heading
        {
            set
            {
                _Heading = value;
                Poll_Heading_Text.Text = value;
            }
            get
            {
                return _Heading;
            }
        }
        public string Question
        {
            set
            {
                _Question = value;
                Question_Text.Text = value;
            }
            get { return _Question; }
        }
        public string option_1
        {
            set
            {
                _Option_1 = value;
                // A null, empty or whitespace-only option hides its whole row. A non-blank value
                // only sets the text and does not make a collapsed row visible again.
                if (string.IsNullOrWhiteSpace(value))
                {
                    option_1_grid.Visibility = Visibility.Collapsed;
                }
                else
                {
                    option_1_Text.Text = value;
                }
            }
            get { return _Option_1; }
        }
        public string option_2
        {
            set
            {
                _Option_2 = value;
                if (string.IsNullOrWhiteSpace(value))
                {
                    option_2_grid.Visibility = Visibility.Collapsed;
                }
                else
                {
                    option_2_Text.Text = value;
                }
            }
            get { return _Option_2; }
        }
        public string option_3
        {
            set
            {
                _Option_3 = value;
                if (string.IsNullOrWhiteSpace(value))
                {
                    option_3_grid.Visibility = Visibility.Collapsed;
                }
                else
                {
                    option_3_Text.Text = value;
                }
            }
            get { return _Option_3; }
        }
        public string option_4
        {
            set
            {
                _Option_4 = value;
                if (string.IsNullOrWhiteSpace(value))
                {
                    option_4_grid.Visibility = Visibility.Collapsed;
                }
                else
                {
                    option_4_Text.Text = value;
                }
            }
            get { return _Option_4; }
        }
        /// <summary>
        /// The percent setters touch no UI, because the bar width depends on ActualWidth, which is
        /// not known until the control is loaded.
        /// </summary>
        public int Op_1_Percent
        {
            set
            {
                _Op_1_Percentage = value;
            }
            get { return _Op_1_Percentage; }
        }
        public int Op_2_Percent
        {
            set
            {
                _Op_2_Percentage = value;
            }
            get { return _Op_2_Percentage; }
        }
        public int Op_3_Percent
        {
            set
            {
                _Op_3_Percentage = value;
            }
            get { return _Op_3_Percentage; }
        }
        public int Op_4_Percent
        {
            set
            {
                _Op_4_Percentage = value;
            }
            get { return _Op_4_Percentage; }
        }
        public int My_Answer
        {
            set
            {
                _My_Answer = value;
            }
            get { return _My_Answer; }
        }
        public int Answer
        {
            get { return _Answer; }
            set
            {
                _Answer = value;
                // Paints the correct option's border #00B200 straight away. If the user's pick
                // differs, UserControl_Loaded later overwrites only the user's own option.
                switch (value)
                {
                    case (1):
                        this.option_1_border.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00B200"));
                        break;
                    case (2):
                        this.option_2_border.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00B200"));
                        break;
                    case (3):
                        this.option_3_border.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00B200"));
                        break;
                    case (4):
                        this.option_4_border.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00B200"));
                        break;
                    default:
                        {
                            break;
                        }
                }
            }
        }

        public event EventHandler Close_Click;
        /// <summary>
        /// Every value is pushed through its property setter, so blank options collapse and the
        /// correct option is coloured during construction.
        /// </summary>
        public Poll_Result_Displayer(string heading, string question, string option_1, string option_2, string option_3, string option_4
            , int Op_1_Percentage, int Op_2_Percentage, int Op_3_Percentage, int Op_4_Percentage, int answer, int my_answer)
        {
            InitializeComponent();
            // Supplies the theme colours that the XAML binds to. When the client appid equals
            // "126", the primary colour is replaced by #cccccc.
            this.DataContext = new Models.Client_details()
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor =  (App.clientdetails.appid == "126") ? "#cccccc" : App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath,
                foreground_color_1 = App.clientdetails.foreground_color_1,
            };
            Heading = heading;
            Question = question;
            this.option_1 = option_1;
            this.option_2 = option_2;
            this.option_3 = option_3;
            this.option_4 = option_4;
            Op_1_Percent = Op_1_Percentage;
            Op_2_Percent = Op_2_Percentage;
            Op_3_Percent = Op_3_Percentage;
            Op_4_Percent = Op_4_Percentage;
            My_Answer = my_answer;
            Answer = answer;
        }

        private void Close_btn_Click(object sender, RoutedEventArgs e)
        {
            // Lets the host remove or close this control. Nothing happens if no handler is
            // attached.
            Close_Click?.Invoke(this, e);
        }

        private void Border_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The fill width is the percentage share of the border's laid-out width. For example,
            // 40 on a 200-pixel border gives 40 * 200 / 100 = 80 pixels.
            option_1_progress.Width = Op_1_Percent * option_1_border.ActualWidth / 100;
            option_2_progress.Width = Op_2_Percent * option_2_border.ActualWidth / 100;
            option_3_progress.Width = Op_3_Percent * option_3_border.ActualWidth / 100;
            option_4_progress.Width = Op_4_Percent * option_4_border.ActualWidth / 100;
            attempt_percent_1.Text = Op_1_Percent + "";
            // A value of exactly 100 has three digits, so it is drawn at size 10 instead of 11.
            attempt_percent_1.FontSize = (Op_1_Percent == 100) ? 10 : 11;
            attempt_percent_2.Text = Op_2_Percent + "";
            attempt_percent_2.FontSize = (Op_2_Percent == 100) ? 10 : 11;
            attempt_percent_3.Text = Op_3_Percent + "";
            attempt_percent_3.FontSize = (Op_3_Percent == 100) ? 10 : 11;
            attempt_percent_4.Text = Op_4_Percent + "";
            attempt_percent_4.FontSize = (Op_4_Percent == 100) ? 10 : 11;

            SolidColorBrush MY_color = new SolidColorBrush();
            // #00B200 is used when the pick matches Answer or when Answer is 0, meaning no correct
            // option was given. Any other mismatch uses red (255, 0, 0).
            if (My_Answer == Answer)
            {
                MY_color = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00B200"));
            }
            else if (Answer == 0)
            {
                MY_color = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00B200"));
            }
            else
            {
                MY_color = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            }
            // Only the user's own option is recoloured here. The correct option keeps the colour
            // the Answer setter gave it. For example, answer 2 and my_answer 3 leave option 2 in
            // #00B200 and option 3 red.
            switch (My_Answer)
            {
                case (1):
                    this.option_1_border.Background = MY_color;
                    break;
                case (2):
                    this.option_2_border.Background = MY_color;
                    break;
                case (3):
                    this.option_3_border.Background = MY_color;
                    break;
                case (4):
                    this.option_4_border.Background = MY_color;
                    break;
                default:
                    {
                        break;
                    }
            }
        }
    }
}
