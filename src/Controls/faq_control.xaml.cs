/*
 * Shows one FAQ question whose answer is added on demand: clicking the arrow grid builds a wrapped
 * TextBlock holding the answer, and clicking again removes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Timers;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for FAQ_Control.xaml
    /// </summary>
    public partial class FAQ_Control : UserControl
    {
        String Answer = "";
        public FAQ_Control(String Question, String Answer)
        {
            InitializeComponent();
            Question_txt.Text = Question;
            this.Answer = Answer;
        }

        private void Open_Close_Arrow_Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The arrow text holds the open state: ">" means closed and flips to "<" when opened.
            if (Open_Close_Arrow.Text == ">")
            {
                Open_Close_Arrow.Text = "<";
                TextBlock ACDetails = new TextBlock();
                ACDetails.Text = Answer;
                ACDetails.VerticalAlignment = VerticalAlignment.Center;
                ACDetails.HorizontalAlignment = HorizontalAlignment.Left;
                ACDetails.FontSize = 14;
                ACDetails.FontWeight = System.Windows.FontWeights.Normal;
                ACDetails.Foreground = new SolidColorBrush(Color.FromRgb(34,34,34));
                ACDetails.TextWrapping = TextWrapping.WrapWithOverflow;
                // Leaves 60 pixels of the current width as margin, so a 400-wide control gives a
                // 340 maximum; the width is read only at the moment of opening.
                ACDetails.MaxWidth = this.ActualWidth-60;
                Answer_Holder_Grid.Children.Add(ACDetails);
            }
            else
            {
                Open_Close_Arrow.Text = ">";
                // Closing discards the TextBlock, so each opening builds a fresh one from Answer.
                Answer_Holder_Grid.Children.Clear();
            }
        }

    }
}
