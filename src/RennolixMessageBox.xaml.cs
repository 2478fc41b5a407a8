/*
 * Provides a client-coloured dialog that shows a heading and a message and can be dragged by its
 * border. Show builds the window, sizes it from the measured message text, opens it modally on top
 * and returns the DialogResult field, which the close button sets to Cancel. On its first
 * activation the window centres itself horizontally.
 */
namespace WelneNia {
    using System;
    using Microsoft.Win32;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;
    using System.Windows.Forms;
    using WelneNia.Models;

    /// <summary>
    /// Interaction logic for RennolixMessageBox.xaml
    /// </summary>
    public partial class RennolixMessageBox : Window {
        /// <summary>
        /// Hides Window.DialogResult; Show returns this field, which the close handler sets to
        /// Cancel.
        /// </summary>
        public DialogResult DialogResult;
        /// <summary>
        /// The buttons asked for; this box shows only its close button.
        /// </summary>
        public System.Windows.MessageBoxButton Buttons { get; set; }
        string _Message;
        /// <summary>
        /// Setters write straight into the named XAML text elements, so they work only after
        /// InitializeComponent, which the constructor runs first.
        /// </summary>
        public string Message {
            get { return this._Message; }
            set {
                this._Message = value;
                this.Content_Presenter.Text = value;
            }
        }

        string _Heading;

        public string Heading {
            get { return this._Heading; }
            set {
                this._Heading = value;
                this.Heading_.Text = value;
            }
        }

        public RennolixMessageBox() {
            this.InitializeComponent();
            this.DataContext = new Client_details
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                foreground_color_1 = App.clientdetails.foreground_color_1,
                foreground_color_2 = App.clientdetails.foreground_color_2,
                complementary_color = App.clientdetails.complementary_color
            };
        }

        bool Relocated = false;

        /// <summary>
        /// Only Left changes and Top keeps its value. Example: a 1920-wide screen and a 500-wide
        /// box give Left 710, and a box wider than the screen is pinned at 0.
        /// </summary>
        public void Relocate() {
            this.Left = (Helper.Get_Screen_Size().Width - this.Width) / 2;
            this.Left = this.Left >= 0 ? this.Left : 0;
            Relocated = true;
        }
        private void Close_Application(object sender, RoutedEventArgs e) {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        public static DialogResult Show(string Message = "", string Heading = "", System.Windows.MessageBoxButton Buttons = new System.Windows.MessageBoxButton()) {
            RennolixMessageBox w = new RennolixMessageBox();
            // A null message becomes empty so both the text block and the measurement get a
            // string; Heading is passed through unchanged.
            w.Message = Message == null ? "" : Message;
            w.Heading = Heading;
            w.Buttons = Buttons;
            var textSize = Helper.Measure_Text_Size(Message == null ? "" : Message, w.Content_Presenter.FontFamily, w.Content_Presenter.FontStyle, w.Content_Presenter.FontWeight, w.Content_Presenter.FontStretch, w.Content_Presenter.FontSize, 40);
            // Example: text measuring 300 by 60 gives a window 425 wide and 210 tall.
            w.Height = 150 + textSize.Height;
            w.Width = textSize.Width + 125;
            w.Topmost = true;
            // ShowDialog blocks until the window closes, so the result read next reflects how it
            // was closed.
            w.ShowDialog();
            return w.DialogResult;
        }

        /// <summary>
        /// The Relocated flag limits centring to the first activation, so later focus changes keep
        /// any position the user dragged to.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e) {
            Helper.Set_Current_Window_Handle(this);
            if (!Relocated) Relocate();
        }

        /// <summary>
        /// DragMove is called only for the left button.
        /// </summary>
        private void Border_MouseDown(object sender, MouseButtonEventArgs e) {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }
    }
}
