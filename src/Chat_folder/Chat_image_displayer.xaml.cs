/*
 * Renders one image chat message as a bubble with its own colour scheme, pin marker and context
 * menu. The image file is downloaded once into a per-user cache folder and loaded from there. Once
 * loaded, the image is sized into a landscape or portrait box. Clicking the image opens a modal
 * viewer, and reply and delete requests are passed to the host through events.
 */
using System;
using System.CodeDom;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WelneNia.Models;

namespace WelneNia.Chat_folder
{
	/// <summary>
	/// Interaction logic for chat_image_displayer.xaml
	/// </summary>
	public partial class Chat_image_displayer : UserControl
	{
		public MessageDisplayerInfo msgInfo;
		Window Current_Open_Window;
		public Chat_image_displayer(string user_name, string message_time,
							  string message, bool Self_Message, string Msg_Key,
				   string pin_value, string user_ID, MessageDisplayerInfo msg_info)
		{
			InitializeComponent();

			Image.Loaded += Image_Loaded;
			msgInfo = msg_info;
			this.Tag = msgInfo;
			User_Name.Text = user_name;
			// LoadImageFromURL returns null on any failure, leaving the image empty and skipping
			// the sizing in Image_Loaded.
			Image.Source = LoadImageFromURL(msgInfo.Message);
			Messasge_Time.Text = message_time;
			if (!String.IsNullOrWhiteSpace(message))
			{
				if (!message.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !message.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				{
					message = "https://" + message;
				}
			}
			// The Uri is built only to parse the text; if parsing fails the constructor throws and
			// construction ends. The image itself uses msgInfo.Message, not this normalised text.
			new Uri(message);
			if (Self_Message)
			{
				var converter = new BrushConverter();
				var brush = (SolidColorBrush)converter.ConvertFrom(App.clientdetails.primarycolor);
				Color lighterColor = Color.FromArgb(76, brush.Color.R, brush.Color.G, brush.Color.B);
				Message_border.Background = new SolidColorBrush(lighterColor);
				Messagebox_TailRight.Visibility = Visibility.Visible;
				Messagebox_TailLeft.Visibility = Visibility.Hidden;
				Messagebox_TailRight.Stroke = new SolidColorBrush(lighterColor);
				Messagebox_TailRight.Fill = new SolidColorBrush(lighterColor);
				ThreeDot.Visibility = Visibility.Visible;
			}
			else
			{
				var converter = new BrushConverter();
				var brush = (SolidColorBrush)converter.ConvertFromString("#F6F6F6");
				Message_border.Background = brush;
				Messagebox_TailLeft.Visibility = Visibility.Visible;
				Messagebox_TailRight.Visibility = Visibility.Hidden;
				Messagebox_TailLeft.Stroke = brush;
				Messagebox_TailLeft.Fill = brush;
			}
			if (msg_info.pin == "1")
			{
				pin_picture.Visibility = Visibility.Visible;
				pin_picture.Tag = msg_info.message_id;
			}
			else
				pin_picture.Visibility = Visibility.Hidden;


		}
		private void Image_Loaded(object sender, RoutedEventArgs e)
		{
			var image = Image.Source as BitmapImage;
			if (image != null)
			{
				// A wider-than-tall image such as 800x600 gets a 300x200 box; tall or square
				// images get 200x300.
				if (image.PixelWidth > image.PixelHeight)
				{
					ImageContainer.MaxWidth = 300;
					ImageContainer.MaxHeight = 200;
				}
				else
				{
					ImageContainer.MaxWidth = 200;
					ImageContainer.MaxHeight = 300;
				}
			}
		}

		private void MenuItem_Click(object sender, RoutedEventArgs e)
		{

		}

		/// <summary>
		/// The cache name is the URL's last path segment plus ".jpg", so a segment "abc.png"
		/// becomes "abc.png.jpg" under the local app-data WelneNia folder. Two URLs ending in the
		/// same segment share one file.
		/// </summary>
		string FileName => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\WelneNia\" + System.IO.Path.GetFileName(msgInfo.Message.Split('/').Last()) + ".jpg";

		private BitmapImage LoadImageFromURL(string URL)
		{
			try
			{
				using (var webClient = new WebClient())
				{
					// An existing cached file is reused without downloading again, and the folder
					// is created before the first download.
					if (!System.IO.File.Exists(FileName))
					{
						System.IO.FileInfo file = new System.IO.FileInfo(FileName);
						if (!file.Directory.Exists)
						{
							file.Directory.Create();
						}

						webClient.DownloadFile(URL, FileName);
					}


					BitmapImage bitmap = new System.Windows.Media.Imaging.BitmapImage();
					bitmap.BeginInit();
					bitmap.UriSource = new System.Uri(FileName);
					bitmap.EndInit();
					return bitmap;
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		private void Image_MouseDown(object sender, MouseButtonEventArgs e)
		{
			var Window = new Image_Displayer(msgInfo.Name, msgInfo.Message, FileName);
			Window.Topmost = true;
			Current_Open_Window = Window;
			// ShowDialog blocks, so Current_Open_Window refers to the viewer only while it is
			// open.
			Window.ShowDialog();
			Current_Open_Window = null;
		}

		public event EventHandler image_rply;

		private void Reply_message_Click(object sender, RoutedEventArgs e)
		{
			// Passes the routed event args on, with this control as sender.
			image_rply(this, e);
		}

		private void Image_MouseDown_1(object sender, MouseButtonEventArgs e)
		{

		}

		private void Image_MouseDown_2(object sender, MouseButtonEventArgs e)
		{
			try
			{
				contextmenu.Focusable = false;
				// Focusable is cleared before the menu is opened in code; any exception while
				// opening is ignored.
				contextmenu.IsOpen = true;
			}
			catch { }
		}

		public event EventHandler Deleteclick;

		private void Delete_message_Click(object sender, RoutedEventArgs e)
		{
			Deleteclick(this, null);
		}

		private void ThreeDot_MouseDown(object sender, MouseButtonEventArgs e)
		{
			try
			{
				contextmenu.Focusable = false;
				contextmenu.IsOpen = true;
			}
			catch { }
		}
	}
}
