/*
 * Hosts a WPF media window that plays either a local file or a YouTube video, which YoutubeExplode
 * resolves into a direct stream URL, with seek, volume, speed, quality and full-screen controls.
 * The constructor sets the texts, hides the close icon for five seconds and, when online, starts a
 * background loop that shows download speed. Once the MediaElement has loaded, Load_Youtube_video
 * runs, and a failed load is retried once from the last known position. Two UI timers keep the
 * seek bar and time label in step with playback and move the watermark to random spots. Keys reach
 * the same handlers as the on-screen icons, and the close icon and Window_Closed share one
 * teardown that stops playback and the speed loop.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using WelneNia.Models;
using static WelneNia.Models.Offline_Download;
using YoutubeExplode;
using YoutubeExplode.Videos.Streams;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Youtube_player.xaml.
    /// </summary>
    public partial class Youtube_player : Window
    {


        private string encryptedVideoFilePath;
        private Offline_Video_Info _Video_Info;
        /// <summary>
        /// Source passed to Load_Youtube_video on every load and reload. For offline use it is a
        /// file path, and online it is a YouTube link.
        /// </summary>
        private string youtubeUrl;
        /// <summary>
        /// True after Play and false after Pause. Space reads it in Play_Pause_Video to choose
        /// which of the two to do.
        /// </summary>
        private bool isPlaying;
        /// <summary>
        /// Interface picked once in the constructor. The speed loop reads its counters every
        /// second.
        /// </summary>
        private NetworkInterface networkInterface;
        private long bytesSent;
        /// <summary>
        /// Last received-byte counter the speed loop read. It starts at zero, so the first
        /// difference is the interface's whole running total.
        /// </summary>
        private long bytesReceived;
        /// <summary>
        /// Last playback position in seconds, written by the one-second timer. Load_Youtube_video
        /// seeks to it, so a reload after a media failure resumes near where playback stopped.
        /// </summary>
        private double CurrentPosition;
        public bool offline = false;
        private string videoId;
        private float _Current_Position;

        private byte[] aesKey = Encoding.UTF8.GetBytes("YourAESKey1234567");
        private byte[] aesIV = Encoding.UTF8.GetBytes("YourAESIV12345678");
        /// <summary>
        /// Runs on the UI thread every second from Window_Loaded. It refreshes the seek bar, the
        /// time text and the loading overlay.
        /// </summary>
        private DispatcherTimer positonChangedTimer = new DispatcherTimer();
        /// <summary>
        /// Moves the watermark every five seconds.
        /// </summary>
        private DispatcherTimer Watermark_Relocate_Timer = new DispatcherTimer();
        private DispatcherTimer Video_Player_Time_Setter = new DispatcherTimer();
        /// <summary>
        /// Lock object taken around the seek-bar refresh in PositonChangedTimer_Tick.
        /// </summary>
        private Object Prevent_DeadLock = new Object();
        /// <summary>
        /// Muxed streams of the current video, one entry per quality. Load_Quality_Levels builds
        /// the quality menu from this list.
        /// </summary>
        private List<Youtube_Video_Quality_And_Link> Video_Playlist = new List<Youtube_Video_Quality_And_Link>();
        /// <summary>
        /// Set while a ten-second skip is in its one-second cooldown, so repeated clicks or key
        /// presses are ignored until it ends.
        /// </summary>
        private bool _isBackwarding = false;
        private bool _isForwarding = false;
        /// <summary>
        /// True between a media failure and the next MediaOpened. A second failure while it is set
        /// closes the window instead of retrying.
        /// </summary>
        private bool mediaFailedReloading = false;
        /// <summary>
        /// Volatile because the background speed loop reads it while the UI thread writes it in
        /// Close_MouseDown. Setting it ends the loop on its next pass.
        /// </summary>
        private volatile bool speedMonitorStopped = false;

        /// <summary>
        /// One-shot timer that reveals the close icon five seconds after construction.
        /// </summary>
        private DispatcherTimer dispatcherTimer = new DispatcherTimer();



        /// <summary>
        /// Stores the texts and the source, keeps the offline flag and the optional offline info,
        /// and defers loading until the MediaElement's Loaded event. The speed loop starts only if
        /// the internet check passes. Without a connection the speed label is never updated.
        /// </summary>
        public Youtube_player(string title, string Video_Link, string Watermark, Dashboard_Window Parent_Window, bool offline , Offline_Video_Info offline_Video_Info)
        {
            InitializeComponent();
            Title.Text = title;
            youtubeUrl = Video_Link;
            this.Watermark.Text = Watermark;

            // The close icon starts hidden. It appears when dispatcherTimer fires after five
            // seconds or when the position timer first sees a known duration, whichever comes
            // first.
            Close.Visibility = System.Windows.Visibility.Hidden;
            this.offline = offline;
            if (offline_Video_Info != null)
            {
                _Video_Info = offline_Video_Info;
            }
           
          

            // Loading waits for this event so the MediaElement exists in the visual tree before a
            // Source is assigned.
            YouTube_Player.Loaded += YouTube_Player_Loaded;
            

            if (Helper.Check_Internet_Connection())
            {
                networkInterface = GetActiveNetworkInterface();
                StartMonitoringInternetSpeed();
            }
            dispatcherTimer.Tick += dispatcherTimer_Tick;
            dispatcherTimer.Interval = new TimeSpan(0, 0, 5);
            dispatcherTimer.Start();
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            Close.Visibility = System.Windows.Visibility.Visible;
            // Stopping the timer makes it fire only once.
            dispatcherTimer.Stop();
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            // Called on every activation, so the helper always holds the handle of whichever
            // player window was focused last.
            Helper.Set_Current_Window_Handle(this);
        }


        /// <summary>
        /// Starts the two repeating UI timers once the window has loaded. Both use the Dispatcher,
        /// so their ticks run on the UI thread.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Watermark_Relocate_Timer.Interval = TimeSpan.FromSeconds(5);
            Watermark_Relocate_Timer.Tick += Watermark_Relocate_Timer_Tick;
            Watermark_Relocate_Timer.Start();

            positonChangedTimer.Interval = TimeSpan.FromSeconds(1);
            positonChangedTimer.Tick += PositonChangedTimer_Tick;
            positonChangedTimer.Start();
        }

        private void YouTube_Player_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The handlers are attached before the first load, so even a failure of the
                // initial source reaches the retry logic.
                YouTube_Player.MediaFailed += YouTube_Player_MediaFailed;
                YouTube_Player.MediaEnded += YouTube_Player_MediaEnded;
                // A successful open clears the retry flag, so a later failure gets one retry
                // again.
                YouTube_Player.MediaOpened += (s, a) => mediaFailedReloading = false;
                Load_Youtube_video(youtubeUrl);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
        }

        private void YouTube_Player_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Puts the position back to the start when playback ends. The player is not stopped
            // here.
            Current_Position = 0;
        }

        private void YouTube_Player_MediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
            YouTube_Player.Stop();
            YouTube_Player.Source = null;
            // A failure stops the player, clears the source and reloads the same url from the
            // start of the load logic. A second failure before the media opens closes the window.
            if (mediaFailedReloading)
            {
                MessageBox.Show("Video is not available ,please contact with institute helpline number.\n\n" + e.ErrorException?.Message);
                base.Close();
                return;
            }
            mediaFailedReloading = true;
            Load_Youtube_video(youtubeUrl);
        }

        /// <summary>
        /// Async void with a fire-and-forget loop, so the constructor does not wait for it. If no
        /// interface was found it only shows a message and returns.
        /// </summary>
        private async void StartMonitoringInternetSpeed()
        {
            if (networkInterface == null)
            {
                MessageBox.Show("No active network interface found.");
                return;
            }

            // Runs on a thread-pool thread until the window closes. It samples the interface counters once a
            // second, and the difference from the last sample is the bytes received in that
            // second.
            await Task.Run(() =>

            {
                while (!speedMonitorStopped)
                {
                    // Counters are cumulative since the interface came up. Only their difference
                    // between samples means anything.
                    var stats = networkInterface.GetIPv4Statistics();
                    var newSent = stats.BytesSent;
                    var newReceived = stats.BytesReceived;

                    var bytesReceivedPerSecond = newReceived - bytesReceived;

                    bytesSent = newSent;
                    bytesReceived = newReceived;

                    // Integer division on long values, so fractions are dropped. For example,
                    // 50,000 bytes in a second is 400,000 bits, and 400,000 / 1024 gives 390,
                    // shown as "390.00 Kbps" in yellow.
                    var speedReceivedKbps = (bytesReceivedPerSecond * 8) / 1024;
                    // For example, 300,000 bytes is 2,400,000 bits. That is 2343 Kbps, above 1024,
                    // so this branch's 2,400,000 / 1,048,576 truncates to 2 and "2.00 Mbps" shows
                    // in green.
                    var speedReceivedMbps = (bytesReceivedPerSecond * 8) / (1024 * 1024);


                    if (speedReceivedKbps > 0 && speedReceivedKbps <= 1024)
                    {

                        // Invoke blocks the background thread until the UI thread has updated the
                        // label, since controls can only be touched on their own thread.
                        Application.Current.Dispatcher.Invoke(() => { ReceivedSpeedTextBlock.Text = $"{speedReceivedKbps:F2} Kbps"; Internet_Speed_Logo.Background = new SolidColorBrush(Color.FromRgb(255, 255, 000)); });
                    }
                    else if (speedReceivedKbps > 1024)
                    {
                        Application.Current.Dispatcher.Invoke(() => { ReceivedSpeedTextBlock.Text = $"{speedReceivedMbps:F2} Mbps"; Internet_Speed_Logo.Background = new SolidColorBrush(Color.FromRgb(000, 255, 000)); });
                    }
                    else
                    {
                        // Reached when the Kbps value is zero, meaning fewer than 128 bytes
                        // arrived. It shows bytes times eight followed by the word "bytes", on a
                        // red background.
                        Application.Current.Dispatcher.Invoke(() => { ReceivedSpeedTextBlock.Text = $"{bytesReceivedPerSecond * 8:F2} bytes"; Internet_Speed_Logo.Background = new SolidColorBrush(Color.FromRgb(255, 000, 000)); });
                    }

                    // Sleeps about a second, so each difference covers about one second plus the
                    // time the Invoke took.
                    Thread.Sleep(1000);
                }

            });
        }


        /// <summary>
        /// Returns the first interface, in enumeration order, that is up and not loopback, or null
        /// if none is. With several active adapters only that first one is measured.
        /// </summary>
        private NetworkInterface GetActiveNetworkInterface()
        {
            foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    return nic;
                }
            }
            return null;
        }

        /// <summary>
        /// Does nothing until a source is set and its duration is known. Both are false while a
        /// stream is still opening.
        /// </summary>
        private void PositonChangedTimer_Tick(object sender, EventArgs e)
        {
            try
            {



                if (YouTube_Player.Source != null)
                {
                    if (YouTube_Player.NaturalDuration.HasTimeSpan)
                    {
                        lock (Prevent_DeadLock)
                        {
                            // The timer already ticks on the UI thread, so this Invoke runs the
                            // body inline.
                            Dispatcher.Invoke(new Action(() =>
                            {
                                Navigation_Bars.Minimum = 0;
                                // The seek bar works in seconds: its maximum is the duration and
                                // its value is the position. Navigation_Down turns click ratios
                                // back into seconds using this maximum.
                                Navigation_Bars.Maximum = YouTube_Player.NaturalDuration.TimeSpan.TotalSeconds;
                                // Also saves the position into CurrentPosition, the value a reload
                                // resumes from.
                                CurrentPosition = Navigation_Bars.Value = YouTube_Player.Position.TotalSeconds;

                                Elapsed_Times.Text = Get_Time_String_From_Seconds((int)YouTube_Player.Position.TotalSeconds) + " / " + Get_Time_String_From_Seconds((int)YouTube_Player.NaturalDuration.TimeSpan.TotalSeconds);

                                if (YouTube_Player.IsBuffering == false)
                                {
                                    loading.Visibility = Visibility.Hidden;
                                }

                                if (Close.Visibility == Visibility.Hidden)
                                {
                                    Close.Visibility = Visibility.Visible;
                                }
                            }));
                        }
                    }
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message.ToString()); }
        }

        /// <summary>
        /// Formats whole seconds as hh:mm:ss. For example, 3725 gives "01:02:05". TimeSpan.Hours is
        /// 0 to 23, so a length of a day or more loses its days: 90000 seconds shows "01:00:00".
        /// </summary>
        private string Get_Time_String_From_Seconds(int Time)
        {
            TimeSpan Span_Duration = TimeSpan.FromSeconds(Time);
            string time = string.Format("{0:D2}:{1:D2}:{2:D2}",
                              Span_Duration.Hours,
                              Span_Duration.Minutes,
                              Span_Duration.Seconds);

            return time;
        }

        /// <summary>
        /// Async void, so callers continue at the first await. Every exception, including those
        /// from the network calls after it, ends in the catch, which shows a message and closes the
        /// window.
        /// </summary>
        private async void Load_Youtube_video(string url)
        {
            try
            {

                if (offline)
                {
                    // An offline source is played as given, with a single quality, so the quality
                    // menu is hidden.
                    menuqualitys.Visibility = System.Windows.Visibility.Collapsed;
                    YouTube_Player.Source = new Uri(url);
                    // Manual behaviour is set so that the Play call below takes effect.
                    YouTube_Player.LoadedBehavior = MediaState.Manual;
                    YouTube_Player.Play();
                    isPlaying = true;
                }
                else
                {

                    loading.Visibility = System.Windows.Visibility.Visible;
                    youtubeUrl = url;
                    var youtube = new YoutubeClient();
                    // Parse accepts a full URL or a bare ID and throws on anything else, which
                    // leads to the catch.
                    var videoId = YoutubeExplode.Videos.VideoId.Parse(youtubeUrl);
                    var streamManifest = await youtube.Videos.Streams.GetManifestAsync(videoId);
              // Muxed streams hold audio and video together, so one MediaElement can play them
              // without merging. The one with the highest video quality is picked.
              var streamInfo = streamManifest.GetMuxedStreams().GetWithHighestVideoQuality();

                    if (streamInfo == null)
                    {
                        // When no muxed stream exists, this message is shown and the window
                        // closes.
                        MessageBox.Show("Is video ke liye koi aisi stream nahi mili jo chal sake. Video private ya region-locked ho sakta hai.");
                        base.Close();
                        return;
                    }
                    // Labels are sorted as text, not by resolution. For example, "720p" comes
                    // before "360p", and "1080p" comes after both.
                    Video_Playlist = streamManifest.GetMuxedStreams().Select(v => new Youtube_Video_Quality_And_Link() { quality_name = v.VideoQuality.Label, video_link = v.Url }).OrderByDescending(q => q.quality_name).ToList();

                    YouTube_Player.Source = new Uri(streamInfo.Url);

                    YouTube_Player.Play();
                    // Seeks to the last saved position. It is zero on the first load and the last
                    // timer value after a failure reload.
                    YouTube_Player.Position = TimeSpan.FromSeconds(CurrentPosition);
                    isPlaying = true;

                    Load_Quality_Levels();
                    loading.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Video is not available ,please contact with institute helpline number.\n\n" + ex.Message.ToString());
                base.Close();
            }
        }

        /// <summary>
        /// Takes the 11 ID characters after the first "v=" or "/" that is directly followed by 11
        /// such characters. For example, in a "watch?v=abcdefghijk" URL the slashes fail, because
        /// "/" or "." comes next, and "abcdefghijk" is returned. With no match the result is an
        /// empty string.
        /// </summary>
        public static string ExtractVideoId(string youtubeUrl)
        {
            var regex = new Regex(@"(?:v=|\/)([a-zA-Z0-9_-]{11}).*");
            var match = regex.Match(youtubeUrl);
            if (match.Success)
            {
                return match.Groups[1].Value;
            }
            return string.Empty;
        }

        /// <summary>
        /// Rebuilds the quality menu from Video_Playlist. Each item's Tag carries its entry, and
        /// MenuItem_Click_Quality reads the stream URL from it.
        /// </summary>
        private void Load_Quality_Levels()
        {
            menuqualitys.Items.Clear();
            foreach (Youtube_Video_Quality_And_Link v in Video_Playlist)
            {
                MenuItem m = new MenuItem();
                m.Header = v.quality_name;
                m.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                m.Background = new SolidColorBrush(Color.FromRgb(28, 28, 28));
                m.IsCheckable = true;
                m.Click += MenuItem_Click_Quality;
                m.Tag = v;
                menuqualitys.Items.Add(m);
            }
        }

        private void Watermark_Relocate_Timer_Tick(object sender, EventArgs e)
        {
            Dispatcher.Invoke(new Action(() =>
            {

                try
                {
                    // The watermark is not moved while the quality menu is open.
                    if (!menuqualitys.IsVisible)
                    {
                        Random rand = new Random();
                        // The 50-pixel margin keeps the watermark's top-left corner inside the
                        // area. If the area is under 50 pixels in either direction the upper bound
                        // is negative, Random.Next throws, and the catch shows the message.
                        int x = rand.Next(0, (int)(Watermark_And_Loading_Area.ActualWidth - 50));
                        int y = rand.Next(0, (int)(Watermark_And_Loading_Area.ActualHeight - 50));
                        Watermark.Margin = new Thickness(x, y, 0, 0);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message.ToString());
                }
            }));
        }

        /// <summary>
        /// Shared teardown: it stops playback and releases the source, stops the timers named here,
        /// signals the speed loop to end, and closes the window. Escape and Window_Closed call it
        /// with null arguments.
        /// </summary>
        private void Close_MouseDown(object sender, MouseButtonEventArgs e)
        {
            YouTube_Player.Stop();
            YouTube_Player.Source = null;
            Watermark_Relocate_Timer.Stop();
            Video_Player_Time_Setter.Stop();
            speedMonitorStopped = true;
            base.Close();
        }

        private void Chat_Open_Close_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Seeks only when the bar shows a hand cursor and the left button is down. The click's
        /// fraction of the bar width times the maximum gives seconds. For example, 150 px on a 600
        /// px bar with a 240 s video gives 0.25 × 240 = 60 s.
        /// </summary>
        private void Navigation_Down(object sender, MouseButtonEventArgs e)
        {
            if (Navigation_Bars.Cursor == Cursors.Hand && Mouse.LeftButton == MouseButtonState.Pressed)
            {
                try
                {
                    loading.Visibility = System.Windows.Visibility.Visible;
                    double range = e.GetPosition(Navigation_Bars).X / Navigation_Bars.ActualWidth;
                    Current_Position = (float)(range * Navigation_Bars.Maximum);
                }
                catch (Exception ex) { MessageBox.Show(ex.Message.ToString()); }
            }

            // Focus goes back to the window so the keyboard shortcuts in Window_KeyDown keep
            // working after a click.
            Focus();
        }

        /// <summary>
        /// Pauses, swaps the pause icon for the play icon and records the state for the Space key.
        /// The arguments are not read, so the null calls from Play_Pause_Video work.
        /// </summary>
        private void _Pause_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                YouTube_Player.Pause();
                _Pauses.Visibility = Visibility.Collapsed;
                _Plays.Visibility = Visibility.Visible;
                isPlaying = false;
            }
            catch (Exception ex) { MessageBox.Show(ex.Message.ToString()); }

            Focus();
        }

        private void _Play_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                YouTube_Player.Play();
                _Pauses.Visibility = Visibility.Visible;
                _Plays.Visibility = Visibility.Collapsed;

                isPlaying = true;
            }
            catch (Exception ex) { MessageBox.Show(ex.Message.ToString()); }

            Focus();
        }

        private void Go_Live_Btn_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void play_fromstart_Btn_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Raises the volume by 0.05 and moves the volume bar by the same step. No step is taken
        /// once the volume is already 1.0 or more.
        /// </summary>
        private void Volume_KeyUp()
        {
            try
            {
                if (YouTube_Player.Volume < 1.0)
                {
                    YouTube_Player.Volume += 0.05;
                    Volume_Bars.Value += 0.05;
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message.ToString()); }

            Focus();
        }

        /// <summary>
        /// Lowers the volume by 0.05 and moves the volume bar by the same step. No step is taken
        /// once the volume is 0.0 or less.
        /// </summary>
        private void Volume_KeyDown()
        {
            try
            {
                if (YouTube_Player.Volume > 0.0)
                {
                    YouTube_Player.Volume -= 0.05;
                    Volume_Bars.Value -= 0.05;
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message.ToString()); }

            Focus();
        }

        private void Volume_Bar_Down(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The click's fraction of the bar width, scaled to the bar's maximum, becomes the
                // new volume.
                double newValue = e.GetPosition(Volume_Bars).X / Volume_Bars.ActualWidth * Volume_Bars.Maximum;
                Volume_Bars.Value = newValue;
                YouTube_Player.Volume = Volume_Bars.Value;
            }
            catch (Exception ex) { MessageBox.Show(ex.Message.ToString()); }
        }

        private void _Setting_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Opens the clicked image's context menu and gives it the image's DataContext.
                // Senders that are not an Image are ignored.
                Image v = sender as Image;
                if (v != null)
                {
                    v.ContextMenu.DataContext = v.DataContext;
                    v.ContextMenu.IsOpen = true;
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message.ToString()); }
        }

        private void menuspeed_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Makes checkable sibling items behave like radio buttons, then maps the first checked
        /// speed item, in the order listed, to a SpeedRatio.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is MenuItem)
                {
                    IEnumerable<MenuItem> siblings = null;
                    MenuItem clickedMenuItem = (MenuItem)sender;

                    if (clickedMenuItem.Parent is ContextMenu)
                    {
                        siblings = ((ContextMenu)clickedMenuItem.Parent).Items.OfType<MenuItem>();
                    }

                    if (clickedMenuItem.Parent is MenuItem)
                    {
                        siblings = ((MenuItem)clickedMenuItem.Parent).Items.OfType<MenuItem>();
                    }

                    if (siblings != null)
                    {
                        foreach (MenuItem sibling in siblings)
                        {
                            if (sibling.IsCheckable && sibling != clickedMenuItem)
                            {
                                sibling.IsChecked = false;
                            }
                        }
                    }
                }

                string s = "";

                if (speed1xs.IsChecked == true)
                { s = "1"; }
                else if (speed2xs.IsChecked == true)
                { s = "2"; }
                else if (speed1_75xs.IsChecked == true)
                { s = "1.75"; }
                else if (speed1_5xs.IsChecked == true)
                { s = "1.5"; }
                else if (speed1_25xs.IsChecked == true)
                { s = "1.25"; }
                else if (speed0_7xs.IsChecked == true)
                { s = "0.75"; }
                else if (speed0_5xs.IsChecked == true)
                { s = "0.5"; }

                YouTube_Player.SpeedRatio = Convert.ToDouble(s);
            }
            catch (Exception) { }

            Focus();
        }

        /// <summary>
        /// Uses the same radio-style unchecking as MenuItem_Click, then switches the source to the
        /// chosen stream's URL while keeping the playback position.
        /// </summary>
        private void MenuItem_Click_Quality(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is MenuItem)
                {
                    // The overlay is shown here. The position timer hides it again once the new
                    // stream is no longer buffering.
                    loading.Visibility = System.Windows.Visibility.Visible;

                    Dispatcher.Invoke(new Action(() =>
                    {
                        IEnumerable<MenuItem> siblings = null;
                        MenuItem clickedMenuItem = (MenuItem)sender;

                        if (clickedMenuItem.Parent is ContextMenu)
                        {
                            siblings = ((ContextMenu)clickedMenuItem.Parent).Items.OfType<MenuItem>();
                        }

                        if (clickedMenuItem.Parent is MenuItem)
                        {
                            siblings = ((MenuItem)clickedMenuItem.Parent).Items.OfType<MenuItem>();
                        }

                        if (siblings != null)
                        {
                            foreach (MenuItem sibling in siblings)
                            {
                                if (sibling.IsCheckable && sibling != clickedMenuItem)
                                {
                                    sibling.IsChecked = false;
                                }
                            }
                        }

                        Youtube_Video_Quality_And_Link v = clickedMenuItem.Tag as Youtube_Video_Quality_And_Link;
                        // The position is read before the source changes, because assigning a new
                        // source restarts from zero.
                        float Position = (float)YouTube_Player.Position.TotalSeconds;
                        YouTube_Player.Source = new Uri(v.video_link);
                        Current_Position = Position;
                    }));


                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message.ToString()); }

            Focus();
        }

        /// <summary>
        /// Wraps the player position as float seconds. Reading it needs no saved state, and setting
        /// it seeks immediately.
        /// </summary>
        public float Current_Position
        {
            get { return (float)YouTube_Player.Position.TotalSeconds; }
            set
            {
                YouTube_Player.Position = TimeSpan.FromSeconds(value);
            }
        }


        /// <summary>
        /// This "full screen" only collapses the title bar row to zero height. It does not change
        /// the window's state or size.
        /// </summary>
        private void _FullScreen_In_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                _FullScreen_Ins.Visibility = Visibility.Collapsed;
                _FullScreen_Outs.Visibility = Visibility.Visible;
                Title_Bar.Height = new GridLength(0);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message.ToString()); }

            Focus();
        }

        private void _FullScreen_Out_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                _FullScreen_Ins.Visibility = Visibility.Visible;
                _FullScreen_Outs.Visibility = Visibility.Collapsed;
                // Restores the title bar row to 30 pixels.
                Title_Bar.Height = new GridLength(30);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message.ToString()); }

            Focus();
        }

        /// <summary>
        /// Seeks back ten seconds from the current position, then keeps the button disabled and the
        /// flag set for one second. Clicks or Left presses during that second do nothing.
        /// </summary>
        private async void backward_10_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!_isBackwarding && backward_10.IsEnabled)
                {
                    backward_10.IsEnabled = false;
                    _isBackwarding = true;

                    loading.Visibility = System.Windows.Visibility.Visible;
                    Current_Position = (float)YouTube_Player.Position.TotalSeconds - 10;
                    await Task.Delay(1000);
                    backward_10.IsEnabled = true;
                    _isBackwarding = false;
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message.ToString()); }
        }

        /// <summary>
        /// Same as backward_10_MouseDown, ten seconds forward, with its own flag and button.
        /// </summary>
        private async void forward_10_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!_isForwarding && forward_10.IsEnabled)
                {
                    forward_10.IsEnabled = false;
                    _isForwarding = true;

                    loading.Visibility = System.Windows.Visibility.Visible;
                    Current_Position = (float)YouTube_Player.Position.TotalSeconds + 10;
                    await Task.Delay(1000);
                    forward_10.IsEnabled = true;
                    _isForwarding = false;
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message.ToString()); }
        }

        /// <summary>
        /// Any exception from a key action is shown in a message box rather than escaping the key
        /// event.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                Window_Key_Pressed(e.Key);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Maps keys to actions: Escape exits full screen or closes, Left and Right skip ten
        /// seconds, Space toggles play, Up and Down change the volume, and F toggles full screen.
        /// Other keys are ignored.
        /// </summary>
        private void Window_Key_Pressed(Key key)
        {
            if (key == Key.Escape)
            {
                Exit_FullScreen_Or_Player();
            }
            else if (key == Key.Left)
            {
                Go_Back_10_Sec();
            }
            else if (key == Key.Right)
            {
                Go_Forward_10_Sec();
            }
            else if (key == Key.Space)
            {
                Play_Pause_Video();
            }
            else if (key == Key.Up)
            {
                Volume_KeyUp();
            }
            else if (key == Key.Down)
            {
                Volume_KeyDown();
            }
            else if (key == Key.F)
            {
                FullScreen_In_Or_Out();
            }
        }

        private void Play_Pause_Video()
        {
            if (isPlaying)
            {
                _Pause_MouseDown(null, null);
            }
            else
            {
                _Play_MouseDown(null, null);
            }
        }

        /// <summary>
        /// Acts on whichever of the two full-screen icons is visible, since exactly one is shown at
        /// a time.
        /// </summary>
        private void FullScreen_In_Or_Out()
        {
            if (_FullScreen_Ins.IsVisible == true)
            {
                _FullScreen_Ins.PerformClick();
            }
            else
            {
                _FullScreen_Outs.PerformClick();
            }
        }

        /// <summary>
        /// Escape leaves full screen first. A second Escape, or one pressed when not in full
        /// screen, closes the player.
        /// </summary>
        private void Exit_FullScreen_Or_Player()
        {
            if (_FullScreen_Outs.IsVisible == true)
            {
                _FullScreen_Outs.PerformClick();
            }
            else
            {
                Close_MouseDown(null, null);
            }
        }

        private void Go_Forward_10_Sec()
        {
            forward_10_MouseDown(null, null);
        }

        private void Go_Back_10_Sec()
        {
            backward_10_MouseDown(null, null);
        }

        /// <summary>
        /// Runs the shared teardown on any close, including the system close button, so the
        /// background speed loop ends with the window.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            Close_MouseDown(null, null);
        }
    }
}
