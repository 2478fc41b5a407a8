using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WelneNia.Models;

namespace WelneNia.Chat_folder
{
	/// <summary>
	/// Interaction logic for Chat_message_displayer.xaml: the text bubble of the course group chat.
	/// Any message can be replied to; only one's own can be edited or deleted.
	/// </summary>
	public partial class Chat_message_displayer : UserControl
	{
		public MessageDisplayerInfo msgInfo;

		public event EventHandler Editclick;
		public event EventHandler Deleteclick;
		public event EventHandler Replyclick;

		public Chat_message_displayer(string user_name, string message_time,
							  string message, bool Self_Message, string Msg_Key,
				   string pin_value, string user_ID, MessageDisplayerInfo msg_info)
		{
			InitializeComponent();
			msgInfo = msg_info;
			this.Tag = msgInfo;
			User_Name.Text = user_name;
			Message.Text = message;
			Messasge_Time.Text = message_time;
			IsEdited.Visibility = msg_info.is_edited == "1" ? Visibility.Visible : Visibility.Hidden;
			Chat_Bubble_Colours.Apply(Self_Message, Message_border, Messagebox_TailLeft, Messagebox_TailRight);
			Edit_message.Visibility = Self_Message ? Visibility.Visible : Visibility.Collapsed;
			Delete_message.Visibility = Self_Message ? Visibility.Visible : Visibility.Collapsed;
			pin_picture.Visibility = msg_info.pin == "1" ? Visibility.Visible : Visibility.Hidden;
		}

		private void ThreeDot_MouseDown(object sender, MouseButtonEventArgs e)
		{
			contextmenu.PlacementTarget = ThreeDot;
			contextmenu.IsOpen = true;
		}

		private void Reply_message_Click(object sender, RoutedEventArgs e)
		{
			Replyclick?.Invoke(this, e);
		}

		private void Edit_message_Click(object sender, RoutedEventArgs e)
		{
			Editclick?.Invoke(this, e);
		}

		private void Delete_message_Click(object sender, RoutedEventArgs e)
		{
			Deleteclick?.Invoke(this, e);
		}
	}

	/// <summary>
	/// Colours a bubble as its siblings do: one's own messages in a 30% tint of the primary colour
	/// with the tail on the right, others' in light grey with the tail on the left.
	/// </summary>
	internal static class Chat_Bubble_Colours
	{
		public static void Apply(bool Self_Message, Border Message_border, System.Windows.Shapes.Polygon TailLeft, System.Windows.Shapes.Polygon TailRight)
		{
			SolidColorBrush brush;
			if (Self_Message)
			{
				var primary = (SolidColorBrush)new BrushConverter().ConvertFrom(App.clientdetails.primarycolor);
				brush = new SolidColorBrush(Color.FromArgb(76, primary.Color.R, primary.Color.G, primary.Color.B));
			}
			else
				brush = (SolidColorBrush)new BrushConverter().ConvertFromString("#F6F6F6");
			Message_border.Background = brush;
			var tail = Self_Message ? TailRight : TailLeft;
			tail.Stroke = brush;
			tail.Fill = brush;
			TailRight.Visibility = Self_Message ? Visibility.Visible : Visibility.Hidden;
			TailLeft.Visibility = Self_Message ? Visibility.Hidden : Visibility.Visible;
		}
	}
}
