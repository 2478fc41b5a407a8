using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WelneNia.Models;

namespace WelneNia.Chat_folder
{
	/// <summary>
	/// Interaction logic for Chat_pdf_displayer.xaml: the PDF bubble of the course group chat. It
	/// shows the file name from the link; a click asks the chat to open the PDF.
	/// </summary>
	public partial class Chat_pdf_displayer : UserControl
	{
		public MessageDisplayerInfo msgInfo;

		public event EventHandler openpdffile;
		public event EventHandler Deleteclick;

		public Chat_pdf_displayer(string user_name, string message_time,
							  string message, bool Self_Message, string Msg_Key,
				   string pin_value, string user_ID, MessageDisplayerInfo msg_info)
		{
			InitializeComponent();
			msgInfo = msg_info;
			this.Tag = msgInfo;
			User_Name.Text = user_name;
			File_Name.Text = Uri.UnescapeDataString((message ?? "").Split('/').Last());
			Messasge_Time.Text = message_time;
			Chat_Bubble_Colours.Apply(Self_Message, Message_border, Messagebox_TailLeft, Messagebox_TailRight);
			ThreeDot.Visibility = Self_Message ? Visibility.Visible : Visibility.Hidden;
			pin_picture.Visibility = msg_info.pin == "1" ? Visibility.Visible : Visibility.Hidden;
		}

		private void Pdf_MouseDown(object sender, MouseButtonEventArgs e)
		{
			openpdffile?.Invoke(this, e);
		}

		private void ThreeDot_MouseDown(object sender, MouseButtonEventArgs e)
		{
			contextmenu.PlacementTarget = ThreeDot;
			contextmenu.IsOpen = true;
		}

		private void Delete_message_Click(object sender, RoutedEventArgs e)
		{
			Deleteclick?.Invoke(this, e);
		}
	}
}
