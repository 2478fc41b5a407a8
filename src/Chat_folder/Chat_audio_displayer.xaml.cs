/*
 * Renders one audio chat message as a styled bubble with its own MediaElement player, slider and
 * play/pause icons. The constructor applies sender-dependent colours and the pin marker, and
 * starts a one-second timer that moves the slider along with playback. Playback state is kept in
 * two flags plus the shared App.currentlyPlayingAudio and App.currentlyPlayingAudiochat
 * references, which the play button uses to stop any other clip before starting this one. Delete
 * requests are passed to the hosting code through the Deleteclick event.
 */
using Emoji.Wpf;
using SharpVectors.Converters;
using System;
using System.CodeDom;
using System.Media;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using WelneNia.Models;

namespace WelneNia.Chat_folder
{
	/// <summary>
	/// Interaction logic for chat_audio_displayer.xaml
	/// </summary>
	public partial class Chat_audio_displayer : UserControl
	{
		/// <summary>
		/// Also stored in Tag, so code holding only the element can get back to the message it
		/// shows.
		/// </summary>
		public MessageDisplayerInfo msgInfo;
		Window Current_Open_Window;
		public string audio_link;

		/// <summary>
		/// Set by Play_Executed and cleared only by Stop_Executed; it is what enables the Pause and
		/// Stop commands.
		/// </summary>
		private bool mediaPlayerIsPlaying;
		/// <summary>
		/// True between DragStarted and DragCompleted, so the timer does not move the thumb while
		/// the user holds it.
		/// </summary>
		private bool userIsDraggingSlider;

		public Chat_audio_displayer(string user_name, string message_time,
							  string message, bool Self_Message, string Msg_Key,
				   string pin_value, string user_ID, MessageDisplayerInfo msg_info)
		{
			InitializeComponent();
			// A copy of the app-wide colours and logo becomes the DataContext that the XAML
			// bindings read.
			var c = new Client_details
			{
				secondarycolor = App.clientdetails.secondarycolor,
				primarycolor = App.clientdetails.primarycolor,
				logopath = App.clientdetails.logopath,
				version = App.clientdetails.version,
				foreground_color_1 = App.clientdetails.foreground_color_1,
				foreground_color_2 = App.clientdetails.foreground_color_2
			};
			DataContext = c;
			msgInfo = msg_info;
			this.Tag = msgInfo;
			User_Name.Text = user_name;
			Messasge_Time.Text = message_time;

			// Create a DispatcherTimer to update the progress slider and status text
			DispatcherTimer progressTimer = new DispatcherTimer();
			// Each control gets its own timer, ticking once a second for its whole lifetime.
			progressTimer.Interval = TimeSpan.FromSeconds(1);
			progressTimer.Tick += timer_Tick;
			progressTimer.Start();

			if (Self_Message)
			{
				var converter = new BrushConverter();
				var brush = (SolidColorBrush)converter.ConvertFrom(App.clientdetails.primarycolor);
				// Alpha 76 of 255 shows the primary colour at about 30% opacity; a primary of
				// #FF0000 gives ARGB(76,255,0,0).
				Color lighterColor = Color.FromArgb(76, brush.Color.R, brush.Color.G, brush.Color.B);
				Message_border.Background = new SolidColorBrush(lighterColor);
				Messagebox_TailRight.Visibility = Visibility.Visible;
				Messagebox_TailLeft.Visibility = Visibility.Hidden;
				Messagebox_TailRight.Stroke = new SolidColorBrush(lighterColor);
				Messagebox_TailRight.Fill = new SolidColorBrush(lighterColor);
				// The three-dot menu is made visible only for the user's own messages.
				ThreeDot.Visibility = Visibility.Visible;
			}
			else
			{
				var converter = new BrushConverter();
				// Messages from others use a fixed light grey with the left-hand tail.
				var brush = (SolidColorBrush)converter.ConvertFromString("#F6F6F6");
				Message_border.Background = brush;
				Messagebox_TailLeft.Visibility = Visibility.Visible;
				Messagebox_TailRight.Visibility = Visibility.Hidden;
				Messagebox_TailLeft.Stroke = brush;
				Messagebox_TailLeft.Fill = brush;
			}
			// Pin state arrives as the string "1"; any other value hides the marker. The message
			// id is kept in the marker's Tag.
			if (msg_info.pin == "1")
			{
				pin_picture.Visibility = Visibility.Visible;
				pin_picture.Tag = msg_info.message_id;
			}
			else
				pin_picture.Visibility = Visibility.Hidden;



		}


		private void timer_Tick(object sender, EventArgs e)
		{
			// Update the progress slider and status text
			if (mePlayer.Source != null)
			{
				// NaturalDuration has no TimeSpan until the media opens, so the slider range is
				// set only once the length is known.
				if (mePlayer.NaturalDuration.HasTimeSpan && !userIsDraggingSlider)
				{
					sliProgress.Minimum = 0;
					sliProgress.Maximum = mePlayer.NaturalDuration.TimeSpan.TotalSeconds;
					sliProgress.Value = mePlayer.Position.TotalSeconds;
				}
			}
			// Check if the current position has reached the total duration
			if (mePlayer.Position == mePlayer.NaturalDuration)
			{
				// Get the button and grid controls
				_Pauses1.Visibility = Visibility.Hidden;
				_Plays1.Visibility = Visibility.Visible;
			}




		}


		#region Common MediaElement Controls

		//***** OPEN *****//
		private void Open_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}
		private void Open_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// The message text is used directly as the media URI.
			mePlayer.Source = new Uri(msgInfo.Message);

		}
		//***** PLAY *****//
		private void Play_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Play is enabled once a source has been set, for example by the Open command.
			e.CanExecute = mePlayer != null && mePlayer.Source != null ? true : false;
		}
		private void Play_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			mePlayer.Play();
			mediaPlayerIsPlaying = true;
		}
		//***** PAUSE *****//
		private void Pause_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = mediaPlayerIsPlaying;
		}
		private void Pause_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			mePlayer.Pause();
		}
		//***** STOP *****//
		private void Stop_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = mediaPlayerIsPlaying;
		}
		private void Stop_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			mePlayer.Stop();
			mediaPlayerIsPlaying = false;
		}
		#endregion
		//***** Seek to a position in the media*****//
		private void sliProgress_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
		{
			userIsDraggingSlider = true;
		}
		private void sliProgress_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
		{
			userIsDraggingSlider = false;
			// Seeks only when the drag ends; a slider value of 42.0 moves playback to 00:00:42.
			mePlayer.Position = TimeSpan.FromSeconds(sliProgress.Value);
		}
		private void sliProgress_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			// Formats seconds as hours, minutes and seconds; 75 gives "00:01:15".
			lblProgressStatus.Text = TimeSpan.FromSeconds(sliProgress.Value).ToString(@"hh\:mm\:ss");
		}
		//***** Mousewheel adjusts volume *****//
		private void Grid_MouseWheel(object sender, MouseWheelEventArgs e)
		{
			// Each wheel notch changes volume by 0.1, up for positive Delta and down for negative.
			mePlayer.Volume += (e.Delta > 0) ? 0.1 : -0.1;
		}

		private void Play_Button_Click(object sender, RoutedEventArgs e)
		{
			// Stopping first returns this player to the start, so each click plays the clip from
			// the beginning.
			mePlayer.Stop();
			if (App.currentlyPlayingAudio != null)
			{

				App.currentlyPlayingAudio.StopAudio();
				App.currentlyPlayingAudio = null;
			}
			// Resets another chat audio control that is still registered as playing, so its icon
			// does not stay on pause.
			if (App.currentlyPlayingAudiochat is Chat_audio_displayer previous && previous != this)
			{
				previous.mePlayer.Stop();
				previous._Pauses1.Visibility = Visibility.Hidden;
				previous._Plays1.Visibility = Visibility.Visible;
			}
			mePlayer.Source = new Uri(msgInfo.Message);
			mePlayer.Play();
			// Switch the visibility of the button and grid
			_Pauses1.Visibility = Visibility.Visible;
			_Plays1.Visibility = Visibility.Hidden;
			// Registers this control so the next play click elsewhere can stop it.
			App.currentlyPlayingAudiochat = this;
		}

		/// <summary>
		/// Public so other code can stop this player; it acts only while App.currentlyPlayingAudio
		/// is set.
		/// </summary>
		public void StopAudio()
		{
			// Stop the currently playing audio
			if (App.currentlyPlayingAudio != null)
			{
				mePlayer.Stop();

				// Switch the visibility of the button and grid
				_Pauses1.Visibility = Visibility.Hidden;
				_Plays1.Visibility = Visibility.Visible;
			}
		}

		private void PauseButton_Click(object sender, RoutedEventArgs e)
		{
			mePlayer.Pause();

			// Switch the visibility of the button and grid
			_Pauses1.Visibility = Visibility.Hidden;
			_Plays1.Visibility = Visibility.Visible;
			// Pausing the registered control clears App.currentlyPlayingAudio but leaves
			// App.currentlyPlayingAudiochat pointing here.
			if (App.currentlyPlayingAudiochat == this)
			{
				App.currentlyPlayingAudio = null;
			}
		}

		/// <summary>
		/// Gives the same seconds in minutes and seconds only; 75 gives "01:15".
		/// </summary>
		private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			// Get the current value of the slider
			lblProgressStatus.Text = TimeSpan.FromSeconds(sliProgress.Value).ToString(@"mm\:ss");
		}


		public event EventHandler Deleteclick;

		private void Delete_message_Click(object sender, RoutedEventArgs e)
		{
			// Sends the control itself as sender, so the handler can read the message from Tag.
			Deleteclick(this, null);
		}

		private void ThreeDot_MouseDown(object sender, MouseButtonEventArgs e)
		{
		}
	}
}
