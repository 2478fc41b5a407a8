/*
 * Shows one class card: title, course name, start and end times, a thumbnail cached on disk, and
 * either a countdown to the start or a blinking live marker. Every timestamp arrives as Unix
 * seconds in a string and is turned into a DateTimeOffset shifted by 5 hours 30 minutes before it
 * is formatted or compared with App.Server_Time. The constructor sets the properties in a fixed
 * order, then picks timers from Is_Live and live_status. Both timer handlers re-parse Live_Date
 * and Video_Time on each tick and share Counter_Grid and the two timer fields.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WelneNia.Models;
using System.Net;
using System.Windows.Controls;
using System.IO;
using System.Windows.Threading;

namespace WelneNia.Controls
{
	/// <summary>
	/// Interaction logic for Live_Class_Resource_Viewer.xaml
	/// </summary>
	public partial class Live_Class_Resource_Viewer : UserControl
	{
		private DispatcherTimer Live_Blinker_Timer = new DispatcherTimer();
		/// <summary>
		/// Local cache path for the thumbnail; it must be set before Video_Image, which reads it.
		/// </summary>
		private string Photo_Saving_URL = "";
		private DispatcherTimer Live_Counter_Timer = new DispatcherTimer();
		private string _Title;
		public string Title { get { return _Title; } set { _Title = value; txt_Name.Text = value; } }
		private DateTimeOffset _End_Time;
		public DateTimeOffset End_Time { get { return _End_Time; } set { _End_Time = value; } }
		private string _Live_Date;
		public string Live_Date
		{
			get { return _Live_Date; }
			set
			{
				_Live_Date = value;

				// Throws on a non-numeric value, so the constructor passes "0" in place of blank
				// input.
				Live_Date_txt.Text = DateTimeOffset.FromUnixTimeSeconds(long.Parse(value)).AddHours(5).AddMinutes(30).ToString("dd MMM yyyy");
			}
		}
		private string _Video_Time;
		/// <summary>
		/// Ignores its own value and formats Live_Date, so Live_Date must be assigned first.
		/// </summary>
		public string Video_Time { get { return _Video_Time; } set { _Video_Time = value; Class_Timing_txt.Text = DateTimeOffset.FromUnixTimeSeconds(long.Parse(Live_Date)).AddHours(5).AddMinutes(30).ToString("hh:mm tt"); } }
		private string _Video_Image;

		public string Video_Image
		{
			get
			{
				return _Video_Image;
			}
			set
			{
				_Video_Image = value;
				if (!string.IsNullOrWhiteSpace(value))
				{
					try
					{
						if (!new FileInfo(Photo_Saving_URL).Directory.Exists)
						{
							new FileInfo(Photo_Saving_URL).Directory.Create();
						}
						// A missing or zero-length file triggers a download; otherwise the cached
						// file is shown without any network request.
						if (!File.Exists(Photo_Saving_URL) || new FileInfo(Photo_Saving_URL).Length == 0)
						{
							try
							{
								using WebClient client = new WebClient();
								client.DownloadFileCompleted += Client_DownloadFileCompleted;
								client.DownloadFileAsync(new Uri(_Video_Image), Photo_Saving_URL);
							}
							catch (Exception)
							{

							}
						}
						else
						{
							BitmapImage image = new BitmapImage(new Uri(Photo_Saving_URL));
							Resource_Image.Source = image;
							Mask_Image.ImageSource = image;

						}
					}
					catch
					{

					}
				}
			}
		}

		private void Client_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{
			// Deleting the partial file makes the next Video_Image assignment download again
			// instead of loading a broken image.
			if (e.Error != null || e.Cancelled)
			{
				try { File.Delete(Photo_Saving_URL); } catch { }
				return;
			}
			// The image controls are updated through the Dispatcher, and both targets share one
			// BitmapImage.
			Dispatcher.Invoke(new Action(() =>
			{

				try
				{
					if (File.Exists(Photo_Saving_URL))
					{
						var image = new BitmapImage(new Uri(Photo_Saving_URL));
						Resource_Image.Source = image;
						Mask_Image.ImageSource = image;
					}
				}
				catch
				{

				}

			}));
		}

		bool is_live = false;
		string Live_Staus;

		/// <summary>
		/// default Constructor
		/// </summary>
		/// <param name="Title">setVideo Title</param>
		/// <param name="Course_Name">Set Course Name</param>
		/// <param name="Live_Date">pass UNIX Time Only</param>
		/// <param name="Video_Time">Duration of the class in seconds</param>
		/// <param name="Video_Image_URL">Photo Url</param>
		/// <param name="Local_File_Path">Local File URL</param>
		/// <param name="Is_Live">Whether the video is live or not.</param>
		public Live_Class_Resource_Viewer(string Title,string Course_Name,string Live_Date,string Video_Time,string Video_Image_URL,string Local_File_Path,bool Is_Live,string live_status, string end_Date)
		{
			InitializeComponent();
			// Copies four colour and logo values from App.clientdetails for the XAML bindings.
			this.DataContext = new Client_details()
			{
				secondarycolor = App.clientdetails.secondarycolor,
				primarycolor = App.clientdetails.primarycolor,
				logopath = App.clientdetails.logopath,
				complementary_color = App.clientdetails.complementary_color
			};

			Photo_Saving_URL = Local_File_Path;
			Live_Staus = live_status;
			Live_Blinker.Visibility = (Is_Live)?Visibility.Visible:Visibility.Hidden;
			is_live = Is_Live;
			this.Title = Title;
			this.Live_Date = string.IsNullOrWhiteSpace(Live_Date)?"0":Live_Date;
			this.Video_Time = string.IsNullOrWhiteSpace(Video_Time) ? "0" : Video_Time;
			// These checks use the constructor parameters, which hide the properties of the same
			// name. Blank or "0" leaves a single space; otherwise the full date and time
			// overwrites what the setters wrote.
			if(string.IsNullOrEmpty(Live_Date) || Live_Date == "0")

            {
				Live_Date_txt.Text = " ";
            }
			if (!string.IsNullOrEmpty(Live_Date) && Live_Date != "0")
			{
				Live_Date_txt.Text = DateTimeOffset.FromUnixTimeSeconds(long.Parse(Live_Date)).AddHours(5).AddMinutes(30).ToString("dd MMM yyyy hh:mm tt");
			}
			if (string.IsNullOrEmpty(end_Date) || end_Date == "0")
			{
				Class_Timing_txt.Text = " ";
			}
			if (!string.IsNullOrEmpty(end_Date) && end_Date != "0")
			{
				Class_Timing_txt.Text = DateTimeOffset.FromUnixTimeSeconds(long.Parse(end_Date)).AddHours(5).AddMinutes(30).ToString("dd MMM yyyy hh:mm tt");
			}

			txt_Course_Name.Text = Course_Name;
			Video_Image = Video_Image_URL;
			if (Is_Live)
			{
				Live_Blinker_Timer = new DispatcherTimer();
				Live_Blinker_Timer.Interval = TimeSpan.FromSeconds(1);
				Live_Blinker_Timer.Tick += Live_Blinker_Timer_Tick;
				Live_Blinker_Timer.Start();

				// The end is start plus duration: Live_Date "1000" and Video_Time "3600" give Unix
				// second 4600 before the shift.
				End_Time = DateTimeOffset.FromUnixTimeSeconds(long.Parse(this.Live_Date) + long.Parse(this.Video_Time)).AddHours(5).AddMinutes(30);
				if (App.Server_Time > End_Time)
				{
					Live_Counter_Timer.Stop();

					Counter_Grid.Visibility = Visibility.Hidden;
				}
			}
			else
			{
				End_Time = DateTimeOffset.FromUnixTimeSeconds(long.Parse(this.Live_Date) + long.Parse(this.Video_Time)).AddHours(5).AddMinutes(30);
				if (App.Server_Time < End_Time)
				{
					// Only status "0" or "1" gets a ticking countdown, and "2" hides it. Any other
					// value leaves Counter_Grid as the XAML shows it.
					if (Live_Staus == "0" || Live_Staus == "1")
					{
						Live_Counter_Timer.Tick += Live_Counter_Timer_Tick;
						Live_Counter_Timer.Interval = TimeSpan.FromSeconds(1);
						Live_Counter_Timer.Start();
					}
					if (Live_Staus == "2")
					{
						Live_Counter_Timer.Stop();

						Counter_Grid.Visibility = Visibility.Hidden;
					}
				}
				else 
				{
					Counter_Grid.Visibility = Visibility.Hidden;
				}
			}

		}

		private void Live_Counter_Timer_Tick(object sender, EventArgs e)
		{
			// Counts down to the start time. Once it is reached, the counter hides, and only a
			// card built with Is_Live starts a fresh blinker timer.
			var Waiting_Time = DateTimeOffset.FromUnixTimeSeconds(long.Parse(Live_Date)).AddHours(5).AddMinutes(30);
			if (App.Server_Time < Waiting_Time)
			{
				Video_Starting_Timer.Text = Get_Time_String_From_Seconds((int)(Waiting_Time - App.Server_Time).TotalSeconds);
			}
			else
			{
				Counter_Grid.Visibility = Visibility.Hidden;
				Live_Blinker_Timer = new DispatcherTimer();
				Live_Blinker_Timer.Interval = TimeSpan.FromSeconds(1);
				Live_Blinker_Timer.Tick += Live_Blinker_Timer_Tick;
				if(is_live)
                {
					Live_Blinker_Timer.Start();
					Live_Blinker.Visibility = Visibility.Visible;
				}
				
				Live_Counter_Timer.Stop();
			}
		}

		private string Get_Time_String_From_Seconds(int Time)
		{
			TimeSpan span = TimeSpan.FromSeconds(Time);

			// Days fold into hours, so 90061 seconds gives "25:01:01".
			return string.Format("{0}:{1:D2}:{2:D2}", (span.Hours + span.Days * 24), span.Minutes, span.Seconds);
		}





		private void Live_Blinker_Timer_Tick(object sender, EventArgs e)
		{
			// While the class has not ended, the counter text is refreshed and then hidden once
			// the start time is reached; after the end it is hidden outright.
			End_Time = DateTimeOffset.FromUnixTimeSeconds(long.Parse(Live_Date) + long.Parse(Video_Time)).AddHours(5).AddMinutes(30);
			if (App.Server_Time < End_Time)
			{
				var Waiting_Time = DateTimeOffset.FromUnixTimeSeconds(long.Parse(Live_Date)).AddHours(5).AddMinutes(30);
				Video_Starting_Timer.Text = Get_Time_String_From_Seconds((int)(Waiting_Time - App.Server_Time).TotalSeconds);
				if ((int)(Waiting_Time - App.Server_Time).TotalSeconds <= 0)
				{
					Live_Counter_Timer.Stop();
					Counter_Grid.Visibility = Visibility.Hidden;
				}
			}
			else 
			{
				Live_Counter_Timer.Stop();
				Counter_Grid.Visibility = Visibility.Hidden;
			}



			// Visible phases last 1 second and hidden phases 500 ms, since each toggle sets the
			// interval for the phase it starts.
			if (Live_Blinker.Visibility == Visibility.Visible)
			{
				Live_Blinker_Timer.Interval = TimeSpan.FromMilliseconds(500);
				Live_Blinker.Visibility = Visibility.Hidden;
			}
			else
			{
				Live_Blinker_Timer.Interval = TimeSpan.FromSeconds(1);
				Live_Blinker.Visibility = Visibility.Visible;
			}
		}
	}
}
