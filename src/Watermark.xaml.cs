/*
 * Displays a watermark window whose content drifts to a random position every two seconds, and
 * whose margin steps through a fixed table of values each time its visibility changes. While the
 * window is not active, a 200 ms timer keeps raising it back to the top of the z-order until it is
 * activated again. The two-second Windows Forms timer started in the constructor drives the drift.
 * Window_Closed stops and disposes that timer and then raises Watermarkclose.
 */
using System;
using System.Windows.Forms;
using System.Media;
using Microsoft.Win32;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using Screen = System.Windows.Forms.Screen;
using System.Windows.Automation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Point = System.Drawing.Point;


namespace WelneNia
{
    public partial class watermark : System.Windows.Window
    {
        public event EventHandler hideplaycontrol;
        public event EventHandler visibleplaycontrol;

        private int margin = 10;

        /// <summary>
        /// Position in the 23-step margin table used by watermark_IsVisibleChanged; starts at 1 and
        /// wraps back to 1 after step 23.
        /// </summary>
        int count = 1;
        int checkcount = 3;
       public bool chatcheck;
        int checkhide = 5;

        /// <summary>
        /// Started on deactivation and stopped by its own tick once the window is active again.
        /// </summary>
        System.Windows.Threading.DispatcherTimer Window_Activating = new System.Windows.Threading.DispatcherTimer();

        /// <summary>
        /// System.Windows.Forms.Timer, so Timer_Tick runs on the creating UI thread and may touch
        /// WPF elements directly.
        /// </summary>
        Timer timer;
        Random random;
        /// <summary>
        /// Timer_Tick moves the watermark only while this is non-null.
        /// </summary>
        Window ownerWindow;

        public watermark(Window owner)
        {
            InitializeComponent();
            // Bindings in the XAML resolve against this window's own members.
            this.DataContext = this;

            ownerWindow = owner;
            random = new Random();

            timer = new Timer();
            timer.Interval = 2000; // 2 second interval
            timer.Tick += Timer_Tick;
            timer.Start();

            
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            if (ownerWindow != null)
            {
                // Bounds are fixed at 800 by 400 minus the watermark area's current size. For
                // example, a 200-wide area gives maxMarginX 600, and a NextDouble of 0.5 moves the
                // watermark to X 300. An area larger than the bound yields a negative range, so
                // the offset goes left or up.
                double maxMarginX = 800-watermark_area.ActualWidth; // Maximum left margin within the larger Window
                double maxMarginY = 400-watermark_area.ActualHeight; // Maximum top margin within the larger Window

                double randomX = random.NextDouble() * maxMarginX;
                double randomY = random.NextDouble() * maxMarginY;

                // Despite its name, this animation drives TranslateTransform.X with randomX; the
                // one named TransX_Animation drives Y.
                var TransY_Animation = new DoubleAnimation
                {
                    To = randomX,
                    Duration = TimeSpan.FromSeconds(2), // Animation duration
                };


                Storyboard.SetTarget(TransY_Animation, watermarkname);
                // The path needs watermarkname's RenderTransform to be a TranslateTransform;
                // otherwise Begin cannot resolve it.
                Storyboard.SetTargetProperty(TransY_Animation, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));

                var TransX_Animation = new DoubleAnimation
                {
                    To = randomY,
                    
                    Duration = TimeSpan.FromSeconds(2), // Animation duration
                };


                Storyboard.SetTarget(TransX_Animation, watermarkname);
                Storyboard.SetTargetProperty(TransX_Animation, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.Y)"));

                // A new storyboard each tick animates from the current offset, since no From value
                // is set. Its two-second duration equals the timer interval, so one move ends as
                // the next starts.
                Storyboard animation = new Storyboard();
                animation.Children.Add(TransY_Animation);
                animation.Children.Add(TransX_Animation);
                animation.Begin();
            }
        }
        private void watermark_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // sender is cast directly, so this handler expects to be attached to a
            // FrameworkElement.
            FrameworkElement element = (FrameworkElement)sender;
            new Random();

            Thickness currentMargin = element.Margin;
            // count selects a uniform margin from the table; e.g. count 3 gives 100 on all four
            // sides and count 9 gives 250.
            if (count == 1)
            {
                currentMargin = new Thickness(10);
                element.Margin = currentMargin;
            }
            else if (count == 2)
            {
                currentMargin = new Thickness(50);
                element.Margin = currentMargin;
            }
            else if (count == 3)
            {
                currentMargin = new Thickness(100);
                element.Margin = currentMargin;
            }
            else if (count == 4)
            {
                currentMargin = new Thickness(150);
                element.Margin = currentMargin;
            }
            else if (count == 5)
            {
                currentMargin = new Thickness(200);
                element.Margin = currentMargin;
            }
            else if (count == 6)
            {
                currentMargin = new Thickness(10);
                element.Margin = currentMargin;
            }
            else if (count == 7)
            {
                currentMargin = new Thickness(60);
                element.Margin = currentMargin;
            }
            else if (count == 8)
            {
                currentMargin = new Thickness(125);
                element.Margin = currentMargin;
            }
            else if (count == 9)
            {
                currentMargin = new Thickness(250);
                element.Margin = currentMargin;
            }
            else if (count == 10)
            {
                currentMargin = new Thickness(5);
                element.Margin = currentMargin;
            }
            else if (count == 11)
            {
                currentMargin = new Thickness(185);
                element.Margin = currentMargin;
            }
            else if (count == 12)
            {
                currentMargin = new Thickness(195);
                element.Margin = currentMargin;
            }
            else if (count == 13)
            {
                currentMargin = new Thickness(210);
                element.Margin = currentMargin;
            }
            else if (count == 14)
            {
                currentMargin = new Thickness(75);
                element.Margin = currentMargin;
            }
            else if (count == 15)
            {
                currentMargin = new Thickness(55);
                element.Margin = currentMargin;
            }
            else if (count == 16)
            {
                currentMargin = new Thickness(95);
                element.Margin = currentMargin;
            }
            else if (count == 17)
            {
                currentMargin = new Thickness(250);
                element.Margin = currentMargin;
            }
            else if (count == 18)
            {
                currentMargin = new Thickness(150);
                element.Margin = currentMargin;
            }
            else if (count == 19)
            {
                currentMargin = new Thickness(60);
                element.Margin = currentMargin;
            }
            else if (count == 20)
            {
                currentMargin = new Thickness(69);
                element.Margin = currentMargin;
            }
            else if (count == 21)
            {
                currentMargin = new Thickness(211);
                element.Margin = currentMargin;
            }
            else if (count == 22)
            {
                currentMargin = new Thickness(145);
                element.Margin = currentMargin;
            }
            // A separate if rather than another else-if. At step 23 the margin becomes 0 and count
            // is reset to 0, so the increment below returns it to 1 for the next visibility
            // change.
            if (count == 23)
            {
                element.Margin = new Thickness(0);
                count = 0;
            }
            margin = margin + 10;
            count++;
        }

        public event EventHandler onclickplaypause;

        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {            
            // Starts a 200 ms timer whose tick keeps pushing the window back on top until it is
            // active.
            Window_Activating.Tick += Window_Activating_Tick;
            Window_Activating.Interval = TimeSpan.FromMilliseconds(200);
            Window_Activating.Start();
        }

        private void Window_Activating_Tick(object sender, EventArgs e)
        {
                // DispatcherTimer ticks already run on the UI thread, so this Invoke executes
                // synchronously.
                this.Dispatcher.Invoke(() =>
                {
                    if (this.IsActive)
                    {
                        Window_Activating.Stop();
                        return;
                    }
                    else
                    {
                        // Turning Topmost off and on again re-inserts the window at the top of the
                        // topmost windows, placing it back above any window that covered it.
                        this.Topmost = false;
                        this.Topmost = true;
                    }
                });
        }

        private void Window_PreviewMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
           
        }

        private void Window_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {

           
        }

        private void watermark_area_PreviewMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            
        }

        /// <summary>
        /// Hides Window.Close with an empty body. Calls through a watermark reference return
        /// without closing the window, while calls through a Window reference still close it and
        /// reach Window_Closed.
        /// </summary>
        public void Close()
        {


        }

        public event EventHandler Watermarkclose;

        private void Window_Closed(object sender, EventArgs e)
        {
            // Stops and disposes the drift timer so Timer_Tick no longer animates a closed window,
            // then raises Watermarkclose with empty arguments.
            timer.Stop();
            timer.Dispose();
            Watermarkclose?.Invoke(this,EventArgs.Empty);            
        }


    }
}
