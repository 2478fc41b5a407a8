/*
 * Shows a loading window that runs caller-supplied work on a BackgroundWorker and closes itself
 * once that work ends. Callers subscribe to DoWork and RunWorkerComplete and then show the window.
 * Its Loaded handler starts the worker, and the worker's events are passed on to those subscribers
 * with this window as sender. Setting Progress switches the view from the loading image to a
 * percentage bar. Each constructor binds the client's colours and logo, then either sizes the
 * window to the calling window or maximizes it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for LoadingBackgroundWorker.xaml
    /// </summary>
    public partial class LoadingBackgroundWorker : Window
    {
        private string filePath;
        private System.Windows.Window window;
        public WelneNia.Models.Shop_Course_Content border;

        /// <summary>
        /// Raised on a thread-pool thread, so a handler that sets Progress or touches other
        /// controls must go through the Dispatcher. It must be attached before the window loads,
        /// because loading starts the worker at once.
        /// </summary>
        public event DoWorkEventHandler DoWork;

        /// <summary>
        /// Raised after the DoWork handlers finish, including when they threw, in which case
        /// e.Error holds the exception. With no subscriber the window is not closed.
        /// </summary>
        public event RunWorkerCompletedEventHandler RunWorkerComplete;

        public double Progress
        {
            get
            {
                // Reads the value back from the label by dropping the percent sign, so it throws a
                // FormatException if the remaining text is not a number.
                return double.Parse(Progress_Percent.Text.Replace("%", "").Trim());
            }
            set
            {
                // Setting a value hides the loading image and shows the bar and label. For
                // example, 42.5 shows "42.5%" and moves the bar to 42.5.
                Progress_Percent.Visibility = Visibility.Visible;
                Progress_Bar.Visibility = Visibility.Visible;
                Loading_Image.Visibility = Visibility.Hidden;
                Progress_Percent.Text = value.ToString() + "%";
                Progress_Bar.Value = value;
            }
        }

        /// <summary>
        /// One worker per window. Its handlers are wired in every constructor.
        /// </summary>
        BackgroundWorker backgroungworker = new BackgroundWorker();
        public LoadingBackgroundWorker(string filePath,System.Windows.Window Calling_Window)
        {
            InitializeComponent();
            // Copies the client's colours and logo into a new object, so the XAML bindings read
            // from that copy rather than from App.clientdetails.
            this.DataContext = new Models.Client_details {
                secondarycolor= App.clientdetails.secondarycolor,
                primarycolor= App.clientdetails.primarycolor,
                logopath= App.clientdetails.logopath
            };
            backgroungworker.DoWork += Backgroungworker_DoWork;
            backgroungworker.RunWorkerCompleted += Backgroungworker_RunWorkerCompleted;
            // Matches the caller's current rendered size. With no caller the window is maximized
            // instead.
            if (Calling_Window != null)
            {
                this.Height = Calling_Window.ActualHeight;
                this.Width = Calling_Window.ActualWidth;
            }
            else
                this.WindowState = WindowState.Maximized;
            this.filePath = filePath;
        }

        /// <summary>
        /// For callers that set Owner themselves: with no caller to size to, it is maximized.
        /// </summary>
        public LoadingBackgroundWorker() : this((System.Windows.Window)null)
        {
        }

        public LoadingBackgroundWorker(System.Windows.Window Calling_Window)
        {
            InitializeComponent();
            this.DataContext = new Models.Client_details
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath
            };
            backgroungworker.DoWork += Backgroungworker_DoWork;
            backgroungworker.RunWorkerCompleted += Backgroungworker_RunWorkerCompleted;
            if (Calling_Window != null)
            {
                this.Height = Calling_Window.ActualHeight;
                this.Width = Calling_Window.ActualWidth;
            }
            else
                this.WindowState = WindowState.Maximized;
                
        }

        /// <summary>
        /// Also keeps the given course content in the public border field. A null argument leaves
        /// the field null.
        /// </summary>
        public LoadingBackgroundWorker(WelneNia.Models.Shop_Course_Content border, System.Windows.Window Calling_Window)
        {
            InitializeComponent();
            this.DataContext = new Models.Client_details
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath
            };
            backgroungworker.DoWork += Backgroungworker_DoWork;
            backgroungworker.RunWorkerCompleted += Backgroungworker_RunWorkerCompleted;
            if (border != null)
            {
                this.border = border;
            }
            if (Calling_Window != null)
            {
                this.Height = Calling_Window.ActualHeight;
                this.Width = Calling_Window.ActualWidth;
            }
            else
                this.WindowState = WindowState.Maximized;

        }

        /// <summary>
        /// Passes the completion on to the subscriber and only then closes, so the subscriber can
        /// still use the window. With no subscriber the window stays open.
        /// </summary>
        private void Backgroungworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (RunWorkerComplete != null)
            {
                RunWorkerComplete(this, e);
                this.Close();
            }
        }

        /// <summary>
        /// Runs on the worker thread. A subscriber's e.Result reaches RunWorkerComplete through the
        /// worker's completion arguments.
        /// </summary>
        private void Backgroungworker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (DoWork != null)
            {
                DoWork(this, e);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {   
            // Starting here rather than in a constructor lets the caller attach its handlers
            // between creating the window and showing it.
            backgroungworker.RunWorkerAsync();
        }

        /// <summary>
        /// Marks the click as handled so it stops bubbling to enclosing elements. The MouseDown
        /// handlers below do the same for their elements.
        /// </summary>
        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                e.Handled = true;
            }
            catch (Exception)
            {

                throw;
            }
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                e.Handled = true;
            }
            catch (Exception)
            {

                throw;
            }
        }

        private void Grid_MouseDown_1(object sender, MouseButtonEventArgs e)
        {
            try
            {
                e.Handled = true;
            }
            catch (Exception)
            {

                throw;
            }
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                e.Handled = true;
            }
            catch (Exception)
            {

                throw;
            }
        }

        private void Image_MouseDown_1(object sender, MouseButtonEventArgs e)
        {
            try
            {
                e.Handled = true;
            }
            catch (Exception)
            {

                throw;
            }
        }
    }
}
