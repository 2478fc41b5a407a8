using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using WelneNia.Models;

namespace WelneNia
{
	/// <summary>
	/// Interaction logic for MessageReply_UserControl.xaml: the bubble of a group chat message sent
	/// as a reply. It quotes the message replied to above its own text; a click on the quote asks
	/// the chat to scroll to the original, and its menu starts a reply to this message.
	/// </summary>
	public partial class MessageReply_UserControl : UserControl
	{
		public MessageDisplayerInfo msgInfo;

		public event EventHandler Reply_Click;
		public event EventHandler Reply_Message_Click;

		public MessageReply_UserControl(string user_name, string message_time,
							  string message, bool Self_Message, string Msg_Key,
				   string pin_value, string user_ID, MessageDisplayerInfo msg_info)
		{
			InitializeComponent();
			msgInfo = msg_info;
			this.Tag = msgInfo;
			User_Name.Text = user_name;
			Message.Text = message;
			Messasge_Time.Text = message_time;
			Replied_Text.Text = msg_info.reply_Content;
			Replied_Time.Text = msg_info.reply_Time;
			if (!string.IsNullOrWhiteSpace(msg_info.reply_Image))
			{
				try
				{
					Replied_Image.Source = new BitmapImage(new Uri(msg_info.reply_Image));
					Replied_Image.Visibility = Visibility.Visible;
				}
				catch (UriFormatException) { }
			}
			Chat_folder.Chat_Bubble_Colours.Apply(Self_Message, Message_border, Messagebox_TailLeft, Messagebox_TailRight);
		}

		private void Replied_Message_MouseDown(object sender, MouseButtonEventArgs e)
		{
			Reply_Message_Click?.Invoke(this, e);
		}

		private void ThreeDot_MouseDown(object sender, MouseButtonEventArgs e)
		{
			contextmenu.PlacementTarget = ThreeDot;
			contextmenu.IsOpen = true;
		}

		private void Reply_message_Click(object sender, RoutedEventArgs e)
		{
			Reply_Click?.Invoke(this, e);
		}
	}
}
