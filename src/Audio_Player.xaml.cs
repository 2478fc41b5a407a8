/*
 * Plays one audio stream in a WPF window through the media element YouTube_Player, with a seek
 * bar, elapsed-time text, play/pause, ten-second skips, a speed menu and a quality menu. The
 * constructor binds branding values, stores the URL and shows the thumbnail in the loading image.
 * Loading starts only once the media element raises Loaded. After the window loads, a one-second
 * timer copies the player's position and duration into Navigation_Bars and Elapsed_Times. Every
 * seek, whether from a bar click, a skip, the end of the media or a quality change, writes
 * Position through the Current_Position setter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using WelneNia.Models;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using File = System.IO.File;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Audio_Player.xaml
    /// </summary>
    public partial class Audio_Player : Window
    {
        //Create a timer for update the UI of the progress bar and timer
        private DispatcherTimer positonChangedTimer = new DispatcherTimer();
        /// <summary>
        /// URL received as Video_Link; Load_Audio reads it once, when the media element raises
        /// Loaded.
        /// </summary>
        string Audio_url;
        /// <summary>
        /// Set to true by Load_Audio and _Play_MouseDown, and to false by _Pause_MouseDown.
        /// </summary>
        private Boolean isPlaying;
        /// <summary>
        /// The constructor has no try, so an exception from the thumbnail Uri escapes to whoever
        /// opens this window.
        /// </summary>
        public Audio_Player(string title , string Video_Link , string Watermark, string thumbnail)
        {
            InitializeComponent();
               // Copy of the values in App.clientdetails, so bindings in this window read their
               // colours, logo path and version from its own DataContext.
               Client_details c = new Client_details
                {
                    secondarycolor = App.clientdetails.secondarycolor,
                    primarycolor = App.clientdetails.primarycolor,
                    logopath = App.clientdetails.logopath,
                    version = App.clientdetails.version,
                    startup_background_color = App.clientdetails.startup_background_color,
                    foreground_color_1 = App.clientdetails.foreground_color_1,
                    foreground_color_2 = App.clientdetails.foreground_color_2
                                };
                this.DataContext = c;
            this.Title.Text = title;
            this.Audio_url = Video_Link;
            // Playback is deferred until the media element is loaded, so Load_Audio runs against a
            // ready element.
            YouTube_Player.Loaded += YouTube_Player_Loaded;
            // new Uri throws UriFormatException for a relative or malformed thumbnail string.
            BitmapImage bitmapImage = new BitmapImage(new Uri(thumbnail));
            this.loading.Source = bitmapImage;  
        }
        private void YouTube_Player_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                YouTube_Player.MediaEnded += YouTube_Player_MediaEnded;
                // A malformed Audio_url makes new Uri throw inside Load_Audio; the catch below
                // reports it in a message box.
                Load_Audio(Audio_url);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "", MessageBoxButton.OK);
            }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //Create a timer to update the current position of a player.
            this.positonChangedTimer.Interval = TimeSpan.FromSeconds(1);
            // With a one-second interval, the bar and time text lag real playback by up to one
            // second.
            this.positonChangedTimer.Tick += this.PositonChangedTimer_Tick;
            this.positonChangedTimer.Start();
        }
        private void PositonChangedTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // NaturalDuration has no TimeSpan until the media has opened, so ticks before that
                // change nothing.
                if (this.YouTube_Player.Source != null)
                    if (this.YouTube_Player.NaturalDuration.HasTimeSpan)
                        lock (this.Prevent_DeadLock)
                        {
                            this.Dispatcher.Invoke(() =>
                            {
                                this.Navigation_Bars.Minimum = 0;
                                // Maximum is reset on every tick, so after a source change the bar
                                // follows the new duration.
                                this.Navigation_Bars.Maximum = this.YouTube_Player.NaturalDuration.TimeSpan.TotalSeconds;
                                // Also stores the position in CurrentPosition, the field that
                                // Load_Audio seeks back to.
                                this.CurrentPosition = this.Navigation_Bars.Value = this.YouTube_Player.Position.TotalSeconds;
                                // For example, a position of 75.4 s and a duration of 3671 s give
                                // "00:01:15 / 01:01:11".
                                Elapsed_Times.Text = this.Get_Time_String_From_Seconds((int)this.YouTube_Player.Position.TotalSeconds) + " / " + this.Get_Time_String_From_Seconds((int)this.YouTube_Player.NaturalDuration.TimeSpan.TotalSeconds);
                                // The close control appears on the first tick that knows the
                                // duration.
                                if (this.Close.Visibility == Visibility.Hidden)
                                {
                                    this.Close.Visibility = Visibility.Visible;
                                }
                            });
                        }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "", MessageBoxButton.OK);   
            }

        }
        /// <summary>
        /// Formats whole seconds as hh:mm:ss. TimeSpan.Hours runs from 0 to 23, so days are
        /// dropped: 90000 s (1 day 1 h) shows as "01:00:00".
        /// </summary>
        private string Get_Time_String_From_Seconds(int Time)
        {
            TimeSpan t = TimeSpan.FromSeconds(Time);
            string formattedTime = string.Format("{0:D2}:{1:D2}:{2:D2}",
                            t.Hours,
                            t.Minutes,
                            t.Seconds);
            return formattedTime;
        }

        //Use this for know the current position of the player
        double CurrentPosition;
         
        private float _Current_Position;
        /// <summary>
        /// Reads and writes the player's live Position in seconds. The setter is a seek, and the
        /// float type limits precision to about seven significant digits.
        /// </summary>
        public float Current_Position
        {
            get 
            { 
                return (float)this.YouTube_Player.Position.TotalSeconds;
            }
            set 
            {
               this.YouTube_Player.Position = TimeSpan.FromSeconds(value);
             
            }
        }

        private void YouTube_Player_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Rewinds to the start when the media ends; the player's play state is not changed
            // here.
            this.Current_Position = 0;
        }

        private void Load_Audio(string audio_url)
        {
            // Setting Source first, then calling Play, then setting Position means the seek
            // applies to the new media.
            YouTube_Player.Source = new Uri(audio_url);
          YouTube_Player.Play();   
           
            // Both branches of the conditional give CurrentPosition, which is 0 unless a timer
            // tick has already run.
            this.YouTube_Player.Position = TimeSpan.FromSeconds(CurrentPosition == 0 ? 0 :  CurrentPosition);

            isPlaying = true;
        }

        #region Player_Action_Handle
                /// <summary>
                /// base.Close() is called because this.Close names the close element toggled in the
                /// tick handler. The player and timer are stopped first, so no tick runs against
                /// the cleared Source.
                /// </summary>
                private void Close_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.YouTube_Player.Stop();
            this.positonChangedTimer.Stop();
            this.YouTube_Player.Source = null;
            base.Close();
        }
        /// <summary>
        /// Lock object taken by PositonChangedTimer_Tick around its UI update.
        /// </summary>
        object Prevent_DeadLock = new object();

        /// <summary>
        /// Seeks only when the bar shows the Hand cursor and the left button is down. The click's
        /// share of the bar width scales Maximum: on a 400 px bar with Maximum 200, a click at x =
        /// 100 gives a rate of 0.25 and a seek to 50 s.
        /// </summary>
        private void Navigation_Down(object sender, MouseButtonEventArgs e)
        {
            if (this.Navigation_Bars.Cursor == Cursors.Hand && Mouse.LeftButton == MouseButtonState.Pressed)
            {
                try
                {
                    this.loading.Visibility = Visibility.Visible;
                    var mousePosition = e.GetPosition(this.Navigation_Bars).X;
                    var rate = (double)(mousePosition / this.Navigation_Bars.ActualWidth);
                    this.Current_Position = (float)(rate * this.Navigation_Bars.Maximum);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message.ToString(), "", MessageBoxButton.OK);
                }
                
            };
            // Returns keyboard focus to the window after the click.
            this.Focus();
        }

        /// <summary>
        /// Pauses and swaps the visible icon to Play; _Play_MouseDown does the reverse.
        /// </summary>
        private void _Pause_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.YouTube_Player.Pause();
                this._Pauses.Visibility = Visibility.Hidden;
                this._Plays.Visibility = Visibility.Visible;
                this.isPlaying = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "", MessageBoxButton.OK);
            }
            this.Focus();
        }

        private void _Play_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.YouTube_Player.Play();
                this._Pauses.Visibility = Visibility.Visible;
                this._Plays.Visibility = Visibility.Hidden;
                this.isPlaying = true; 
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "", MessageBoxButton.OK);
            }
            this.Focus();
        }

        /// <summary>
        /// Makes the speed items act as a radio group by unchecking their checkable siblings,
        /// whether the item sits directly in a ContextMenu or in a submenu MenuItem.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is MenuItem menuItem)
                {
                    // Find the ContextMenu that contains the MenuItem
                    // Presuming two levels of Ctx Menu, the listed approach is used.
                    IEnumerable<MenuItem> parentMenu = null;
                    if (menuItem.Parent is ContextMenu)
                    {
                        parentMenu = ((ContextMenu)menuItem.Parent).Items.OfType<MenuItem>();
                    }
                    if (menuItem.Parent is MenuItem)
                    {
                        parentMenu = ((MenuItem)menuItem.Parent).Items.OfType<MenuItem>();
                    }

                    //Uncheck the other checkable items
                    if (parentMenu != null)
                    {
                        foreach (var item in parentMenu)
                        {
                            if (item.IsCheckable && item != menuItem)
                            {
                                item.IsChecked = false;
                            }
                        }
                    }
                }
                string strone = "";
                if (speed1xs.IsChecked == true)
                {
                    strone = "1";
                }
                else if (speed2xs.IsChecked == true)
                {
                    strone = "2";
                }
                else if (speed1_75xs.IsChecked == true)
                {
                    strone = "1.75";
                }
                else if (speed1_5xs.IsChecked == true)
                {
                    strone = "1.5";
                }
                else if (speed1_25xs.IsChecked == true)
                {
                    strone = "1.25";
                }
                else if (speed0_7xs.IsChecked == true)
                {
                    strone = "0.75";
                }
                else if (speed0_5xs.IsChecked == true)
                {
                    strone = "0.5";
                }
                // InvariantCulture makes values such as "1.75" parse with a dot, whatever the
                // system locale.
                this.YouTube_Player.SpeedRatio = Convert.ToDouble(strone, CultureInfo.InvariantCulture);
            }
            catch (System.Exception)
            {
            }
            this.Focus();
        }


        /// <summary>
        /// Switches to another stream of the same media and keeps the listening position. The
        /// item's Tag must be a Youtube_Video_Quality_And_Link; otherwise link is null and the
        /// NullReferenceException is shown by the catch.
        /// </summary>
        private void MenuItem_Click_Quality(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is MenuItem menuItems)
                {
                    this.loading.Visibility = Visibility.Visible;
                    this.Dispatcher.Invoke(() =>
                    {
                        // Find the ContextMenu that contains the MenuItem
                        // Presuming two levels of Ctx Menu, the listed approach is used.
                        IEnumerable<MenuItem> parentMenu = null;
                        if (menuItems.Parent is ContextMenu)
                        {
                            parentMenu = ((ContextMenu)menuItems.Parent).Items.OfType<MenuItem>();
                        }
                        if (menuItems.Parent is MenuItem)
                        {
                            parentMenu = ((MenuItem)menuItems.Parent).Items.OfType<MenuItem>();
                        }

                        //Uncheck the other checkable items
                        if (parentMenu != null)
                        {
                            foreach (var item in parentMenu)
                            {
                                if (item.IsCheckable && item != menuItems)
                                {
                                    item.IsChecked = false;
                                }
                            }
                        }
                        Youtube_Video_Quality_And_Link link = menuItems.Tag as Youtube_Video_Quality_And_Link;
                        // The position is captured before Source changes, because a new source
                        // restarts playback. The local variable shadows the property, so
                        // this.Current_Position on the next lines is the setter that seeks.
                        float Current_Position = (float)this.YouTube_Player.Position.TotalSeconds;
                        this.YouTube_Player.Source = new Uri(link.video_link);
                        this.Current_Position = Current_Position;
                    });
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "", MessageBoxButton.OK);
            }
            this.Focus();
        }

        /// <summary>
        /// Set while a skip is in its one-second cooldown, so repeated clicks during that time are
        /// ignored.
        /// </summary>
        bool _isBackwarding, _isForwarding;
        /// <summary>
        /// Skips back ten seconds from the player's live position and disables the button for one
        /// second.
        /// </summary>
        private async void backward_10_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!_isBackwarding)
                {
                    if (backward_10.IsEnabled)
                    {
                        backward_10.IsEnabled = false;
                        _isBackwarding = true;
                        this.Current_Position = (float)this.YouTube_Player.Position.TotalSeconds - 10;

                        await Task.Delay(1000);

                        backward_10.IsEnabled = true;
                        _isBackwarding = false;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Skips forward ten seconds with the same one-second lock as backward_10_MouseDown.
        /// </summary>
        private async void forward_10_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!_isForwarding)
                {
                    if (forward_10.IsEnabled)
                    {
                        forward_10.IsEnabled = false;
                        _isForwarding = true;
                        this.Current_Position = (float)this.YouTube_Player.Position.TotalSeconds + 10;

                        await Task.Delay(1000);

                        forward_10.IsEnabled = true;
                        _isForwarding = false;
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Opens the settings image's context menu and gives it the image's DataContext, so
        /// bindings in the menu resolve. An image with no ContextMenu throws here, and the catch
        /// shows the message.
        /// </summary>
        private void _Setting_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Image settings_btn = sender as Image;
                if (settings_btn != null)
                {
                    settings_btn.ContextMenu.DataContext = settings_btn.DataContext;
                    settings_btn.ContextMenu.IsOpen = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "", MessageBoxButton.OK);
            }
        }

       

        #endregion
    }
}
