/*
 * A chat bubble that plays an audio message whose address is msgInfo.Message and lets the author
 * pin or unpin it. The constructor shapes the bubble by sender, reads the pin state from a
 * "user_flag" string and starts a one-second DispatcherTimer that moves the progress slider and
 * resets the play icon at the end of playback. Only one bubble is meant to play at a time:
 * Play_Button_Click stops whatever instance App.currentlyPlayingAudio holds and puts itself there,
 * and PauseButton_Click clears it again. Pinning changes the app-wide counters App.pinnvvallue and
 * App.unpinnvvallue before raising PinClick.
 */
using System;
using System.Media;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using WelneNia.Models;

namespace WelneNia.Controls
{
    public partial class Chat_audioPlayer : System.Windows.Controls.UserControl
    {
        Window Current_Open_Window;
        public string pinUserID;
        public string finalp;
        public string pin_value;
        public string pin;
        public string Msgkey;
        public string userID;
        public string audio_link;

        private bool mediaPlayerIsPlaying = false;
        private bool userIsDraggingSlider = false;
        public WelneNia.Models.MessageDisplayerInfo msgInfo;
        public Chat_audioPlayer(string user_name, string message_time, string message, bool Self_Message, string Msg_Key, string pin_value, string user_ID, WelneNia.Models.MessageDisplayerInfo msg_info)
        {
            InitializeComponent();
            User_Name.Text = user_name;
            Messasge_Time.Text = message_time;
            msgInfo = msg_info;
            // The corner with radius 0 points to the sender's side: bottom-right for one's own
            // messages, bottom-left for others.
            Main_Area.CornerRadius = Self_Message ? new CornerRadius(15, 15, 0, 15) : new CornerRadius(15, 15, 15, 0);
            Msgkey = Msg_Key;
            userID = user_ID;
            DispatcherTimer timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(1);
            timer.Tick += timer_Tick;
            timer.Start();
            audio_link = message;

            try
            {

                // Inside the constructor, pin_value is the parameter, not the field of the same
                // name, so the field stays unset until Pin_click writes it.
                pin = pin_value;
                if (pin != null)
                {
                    // The pin string has the form "userID_flag"; "abc_1" gives pinUserID "abc" and
                    // finalp "1". A string with no '_' throws at t[1]; the empty catch leaves
                    // finalp null, and the bubble counts as unpinned.
                    var t = pin.Split('_');
                    finalp = t[1];
                    pinUserID = t[0]; ;
                }

            }
            catch (Exception exx)
            {

            }
            // The pin icon shows, and the menu offers "UnPin", only when the flag is "1" and the
            // pin belongs to the same user as this message.
            if (finalp != "1" || pinUserID != userID)
            {
                pin_picture.Visibility = Visibility.Hidden;

            }
            else
            {
                pin_it.Header = "UnPin";
            }
            // The menu button depends on msg_info.Self_Message, not on the Self_Message parameter
            // that sets the corner shape.
            if (msg_info.Self_Message == false)
            {
                menu_button.Visibility = Visibility.Collapsed;
            }
            else
            {
                menu_button.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// While the user drags the slider, the slider is not updated, so the thumb stays where the
        /// user holds it until DragCompleted seeks.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if ((mePlayer.Source != null))
            {
                if ((mePlayer.NaturalDuration.HasTimeSpan && userIsDraggingSlider == false))
                {
                    sliProgress.Minimum = 0;
                    sliProgress.Maximum = mePlayer.NaturalDuration.TimeSpan.TotalSeconds;
                    sliProgress.Value = mePlayer.Position.TotalSeconds;
                }
            }

            // When the position reaches the full duration, the icons switch back to "play" without
            // any call to Stop.
            if (mePlayer.Position == mePlayer.NaturalDuration)
            {
                _Pauses1.Visibility = Visibility.Hidden;
                _Plays1.Visibility = Visibility.Visible;
            }
        }
        public event EventHandler PinClick;
        /// <summary>
        /// The current state is read from the pin icon's visibility, so the icon and pin_value must
        /// stay in step.
        /// </summary>
        private void Pin_click(object sender, RoutedEventArgs e)
        {
            if (pin_picture.Visibility == Visibility.Hidden)
            {
                // Pinning is refused while App.pinnvvallue is above 1; on success
                // App.unpinnvvallue becomes 1, and PinClick is raised after pin_value is updated,
                // so a handler sees the new value.
                if (App.pinnvvallue > 1)
                {
                    MessageBox.Show("Not allowed", "", MessageBoxButton.OK);
                    return;
                }

                App.unpinnvvallue = 1;
                pin_value = "1";
                pin_picture.Visibility = Visibility.Visible;
                pin_it.Header = "UnPin";
                if (PinClick != null)
                {
                    PinClick(this, (EventArgs)e);
                }
            }
            else if (pin_picture.Visibility == Visibility.Visible)
            {
                // Unpinning lowers the app-wide pin count by one and sets pin_value to "0" before
                // PinClick is raised.
                App.pinnvvallue = App.pinnvvallue - 1;
                App.unpinnvvallue = 0;
                pin_value = "0";
                pin_it.Header = "Pin";
                pin_picture.Visibility = Visibility.Hidden;
                if (PinClick != null)
                {
                    PinClick(this, (EventArgs)e);
                }
            }
        }
        private void Open_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
        private void Open_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            mePlayer.Source = new Uri(msgInfo.Message);
        }
        private void Play_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (mePlayer != null) && (mePlayer.Source != null);
        }
        private void Play_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            mePlayer.Play();
            mediaPlayerIsPlaying = true;
        }
        private void Pause_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Pause is enabled while mediaPlayerIsPlaying is true. Pause_Executed does not clear
            // it, so only Stop turns these commands off.
            e.CanExecute = mediaPlayerIsPlaying;
        }
        private void Pause_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            mePlayer.Pause();
        }
        private void Stop_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = mediaPlayerIsPlaying;
        }

        private void Stop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            mePlayer.Stop();
            mediaPlayerIsPlaying = false;
        }

        private void sliProgress_DragStarted(object sender, DragStartedEventArgs e)
        {
            userIsDraggingSlider = true;
        }
        private void sliProgress_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            userIsDraggingSlider = false;
            // The seek happens only when the drag ends, which turns slider seconds back into a
            // player position.
            mePlayer.Position = TimeSpan.FromSeconds(sliProgress.Value);
        }
        private void sliProgress_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Formats the slider value as hours, minutes and seconds, e.g. 75 seconds gives
            // "00:01:15".
            lblProgressStatus.Text = TimeSpan.FromSeconds(sliProgress.Value).ToString(@"hh\:mm\:ss");
        }
        private void Grid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            //e.g. I add 10% volume for each event
            mePlayer.Volume += (e.Delta > 0) ? 0.1 : -0.1;
        }

        /// <summary>
        /// The player is stopped before the shared instance is told to stop. This covers the case
        /// where this control is itself App.currentlyPlayingAudio.
        /// </summary>
        private void Play_Button_Click(object sender, RoutedEventArgs e)
        {
            mePlayer.Stop();

            // Stop currently playing audio if there is any
            if (App.currentlyPlayingAudio != null)
            {
                App.currentlyPlayingAudio.StopAudio();
                App.currentlyPlayingAudio = null;
            }

            // The source is set again on each click, so playback always starts from the beginning
            // of msgInfo.Message.
            mePlayer.Source = new Uri(msgInfo.Message);
            mePlayer.Play();
            _Pauses1.Visibility = Visibility.Visible;
            _Plays1.Visibility = Visibility.Hidden;

            // Store the current instance as the currently playing audio player
            App.currentlyPlayingAudio = this;
        }
        /// <summary>
        /// Only acts while some instance is registered in App.currentlyPlayingAudio. It is called
        /// on the old instance before the caller clears the registration.
        /// </summary>
        public void StopAudio()
        {
            if (App.currentlyPlayingAudio != null)
            {
                mePlayer.Stop();
                _Pauses1.Visibility = Visibility.Hidden;
                _Plays1.Visibility = Visibility.Visible;
            }
        }

        private void PauseButton_Click(object sender, RoutedEventArgs e)
        {
            mePlayer.Pause();
            _Pauses1.Visibility = Visibility.Hidden;
            _Plays1.Visibility = Visibility.Visible;

            // Remove the current instance as the currently playing audio player
            if (App.currentlyPlayingAudio == this)
            {
                App.currentlyPlayingAudio = null;
            }
        }

        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Same label as sliProgress_ValueChanged but in minutes and seconds only, e.g. 75
            // seconds gives "01:15".
            lblProgressStatus.Text = TimeSpan.FromSeconds(sliProgress.Value).ToString(@"mm\:ss");
        }

    }
}
