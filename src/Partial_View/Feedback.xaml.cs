/*
 * A dialog that collects a star rating and a message for one video and sends them through
 * API_Manager.Feedback_Method_Api. Star buttons set selectedRating from their Tag, and the submit
 * handler checks both inputs before calling the API. A successful reply swaps the form for a
 * confirmation panel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace WelneNia.Partial_View
{
    public partial class Feedback : Window
    {
        /// <summary>
        /// 0 means no star has been chosen, and SubmitButton_Click refuses to send while it is 0.
        /// </summary>
        private int selectedRating = 0;
        string videoid;
        public Feedback(string videoID)
        {
            InitializeComponent();
            videoid = videoID;
        }

        private void Star_Click(object sender, RoutedEventArgs e)
        {

            if (erromessage.Visibility == Visibility.Visible)
            {
                erromessage.Visibility = Visibility.Hidden;
            }

            if (sender is Button starButton)
            {
                // The star's number comes from its Tag; a missing or non-numeric Tag makes this
                // throw.
                selectedRating = int.Parse(starButton.Tag.ToString());
                UpdateStarColors(selectedRating);
            }
        }

        private void SubmitButton_Click(object sender, RoutedEventArgs e)
        {
            string message = Message_Composer.Text.Trim();

            if (selectedRating == 0)
            {
                erromessage.Visibility = Visibility.Visible;
                erromessage.Text = "Please select a star rating.";
                return;
            }

            if (string.IsNullOrWhiteSpace(message))
            {
                erromessage.Visibility = Visibility.Visible;
                erromessage.Text = "Please write your feedback before submitting.";
                return;
            }
            try
            {
                // Called synchronously, so the window waits for the reply; videoid is the value
                // given to the constructor.
                var x = API_Manager.Feedback_Method_Api(videoid, selectedRating, message, "3");
                if (x.status)
                {       
                    feedbacksuccess_border.Visibility = Visibility.Visible;
                    feedback_form.Visibility = Visibility.Hidden;             
                }
                else
                {
                    // A rejected submission closes the window, whereas an exception below leaves
                    // it open for another try.
                    MessageBox.Show("Failed to submit feedback. Please try again later.", "Submission Error", MessageBoxButton.OK);
                    this.Close();
                    return;
                }
            }
            catch (Exception ex)   
            {

                MessageBox.Show("An error occurred while submitting feedback:\n" + ex.Message, "Error", MessageBoxButton.OK);
                return;
            }

        }

        /// <summary>
        /// Stars whose Tag value is at most rating turn orange and the rest turn gray. With rating
        /// 3, tags 1 to 3 are orange.
        /// </summary>
        private void UpdateStarColors(int rating)
        {
            foreach (var child in StarContainer.Children)
            {
                if (child is Button star)
                {
                    int starValue = int.Parse(star.Tag.ToString());
                    star.Foreground = starValue <= rating ? Brushes.Orange : Brushes.Gray;
                }
            }
        }

        /// <summary>
        /// Errors from Close are swallowed; the image's MouseDown handler below closes the window
        /// the same way.
        /// </summary>
        private void close_button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Typing clears a shown validation error, as picking a star does.
        /// </summary>
        private void Message_Composer_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (erromessage.Visibility == Visibility.Visible)
            {
                erromessage.Visibility = Visibility.Hidden;
            }
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception)
            {

            }
        }
    }
}
