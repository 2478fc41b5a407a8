/*
 * Shows course HTML in English or Hindi inside a WebView2. It wraps the text in a page, writes it
 * to one fixed file and navigates the view to that file. The constructor picks the starting
 * language and writes the file. The first Loaded starts web view setup and pumps messages until
 * the completion handler, or a failed start, sets WebReady. Each language button rewrites the same
 * file before navigating again, and every instance writes the same path.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace WelneNia.Controls
{
    public partial class html_Content_Viewer_Control : UserControl
    {
        /// <summary>
        /// 2 starts in Hindi and any other value in English. 0 also shows both language buttons
        /// once initialization succeeds.
        /// </summary>
        int Visibility_Type;

        bool WebReady;

        string HTML_DATA_ENGLISH = "";
        string HTML_DATA_HINDI = "";
        string CEO_MESSAGE_ENGLISH = "";
        string CEO_MESSAGE_HINDI = "";

        /// <summary>
        /// File.WriteAllText does not create folders, so CacheData must already exist or writing
        /// the page throws.
        /// </summary>
        String Local_html_URL = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\CacheData\\temp.html";

        private bool FstRun = true;

        public html_Content_Viewer_Control(int visibility, string Course_ID, string HTML_Data_English, string HTML_Data_Hindi)
        {
            InitializeComponent();

            Visibility_Type = visibility;

            HTML_DATA_ENGLISH = HTML_Data_English;
            HTML_DATA_HINDI = HTML_Data_Hindi;

            this.Course_ID.Text = Course_ID;

            // The active language button gets the #EEFED500 background and the other gets white.
            if (visibility == 2)
            {
                var bc = new BrushConverter();
                English_Btn.Background = (Brush)bc.ConvertFrom("#FFFFFF");
                Hindi_Btn.Background = (Brush)bc.ConvertFrom("#EEFED500");

                Load_and_save_html_file(HTML_Data_Hindi, "", 2);
            }
            else
            {
                var bc = new BrushConverter();
                English_Btn.Background = (Brush)bc.ConvertFrom("#EEFED500");
                Hindi_Btn.Background = (Brush)bc.ConvertFrom("#FFFFFF");

                Load_and_save_html_file(HTML_DATA_ENGLISH, "", 1);
            }
        }

        /// <summary>
        /// Braces in the content are doubled because the whole page then goes through
        /// string.Format, whose {0} slot takes the CEO heading; "a{b}" becomes "a{{b}}" and comes
        /// out as "a{b}". The body text is "No Details Found." only when both HTML_DATA and
        /// Ceo_Message are blank. Ceo_Message must not be null, since Replace is called on it, and
        /// its p tags are stripped.
        /// </summary>
        private void Load_and_save_html_file(string HTML_DATA, string Ceo_Message, int type)
        {
            string html = "<!doctype html>" +
                            "<html font-family: Roboto, Arial, sans-serif;\" lang=\"en\" system-icons typography typography-spacing>" +
                            "<meta charset = \"UTF-8\" > " +
                            "<body oncontextmenu=\"return false;\"> " +
                            "<br />" +
                            (String.IsNullOrWhiteSpace(HTML_DATA) && (String.IsNullOrWhiteSpace(Ceo_Message)) ? "No Details Found." : (HTML_DATA ?? "").Replace("{", "{{").Replace("}", "}}")) +

                            "<p style=\"margin-left:0cm; margin-right:0cm\">&nbsp;</p>" +
                            "<p style=\"margin-left:0cm; margin-right:0cm\">&nbsp;</p>" +
                            "<p style=\"margin-left:0cm; margin-right:0cm\"><span style=\"font-size:16px; font-weight: bold;\"><span style=\"font-family:Arial\">{0}</span></span></p>"
                            + "<p style=\"margin-left:0cm; margin-right:0cm\"><span style=\"font-size:16px\"><span style=\"font-family:Arial\">" +
                            Ceo_Message.Replace("<p>", "").Replace("</p>", "").Replace("{", "{{").Replace("}", "}}") +
                            "</span></span></p>" +
                            "</body></html>";

            // The heading is empty when Ceo_Message is blank; otherwise it is English for type 1
            // and Hindi for any other type. Every call here passes an empty Ceo_Message.
            File.WriteAllText(Local_html_URL, (string.Format(html, String.IsNullOrWhiteSpace(Ceo_Message) ? "" : type == 1 ? "<p>Message from CEO</p>" : "<p>सीईओ का संदेश</p>")));
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Later Loaded events navigate again because Unloaded blanks the page.
            if (FstRun)
            {
                FstRun = false;
                InitAsync();
                // Loaded returns only after WebReady is set, by the completion handler or on a failed start.
                Wait();
            }
            else if (WebReady && HTML_Viewer.CoreWebView2 != null)
            {
                HTML_Viewer.CoreWebView2.Navigate(Local_html_URL);
            }
        }

        /// <summary>
        /// Pumps the message loop with WinForms DoEvents so the awaited setup and the completion
        /// event can run while Loaded is still on the stack. It loops until one of them sets
        /// WebReady.
        /// </summary>
        private void Wait()
        {
            while (!WebReady) System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Same environment setup as the window's web view, with the temp folder and disk cache
        /// switch, plus popup handling. Only the outer catch sets WebReady, so a failed start
        /// releases Wait.
        /// </summary>
        private async void InitAsync()
        {
            try
            {
                string path = Path.GetTempPath();
                var options = new Microsoft.Web.WebView2.Core.CoreWebView2EnvironmentOptions("--disk-cache-size=200");
                var env = await Microsoft.Web.WebView2.Core.CoreWebView2Environment.CreateAsync(null, path, options);
                // Cleared so that initialization uses the environment created here.
                HTML_Viewer.Source = null;
                await HTML_Viewer.EnsureCoreWebView2Async(env);
                try
                {
                    HTML_Viewer.CoreWebView2.NewWindowRequested += CoreWebView2_NewWindowRequested;
                }
                catch
                {

                }
            }
            catch
            {
                WebReady = true;
            }
        }

        /// <summary>
        /// Marking the request handled keeps popups in this view, and Navigate loads the requested
        /// address here.
        /// </summary>
        private void CoreWebView2_NewWindowRequested(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NewWindowRequestedEventArgs e)
        {
            try
            {
                e.Handled = true;
                HTML_Viewer.CoreWebView2.Navigate(e.Uri.ToString());
            }
            catch
            {

            }
        }

        /// <summary>
        /// WebReady is set before the success check so Wait ends on failure too. On success the
        /// page is loaded, and for type 0 both language buttons appear, with English unbordered as
        /// the active one.
        /// </summary>
        private void HTML_Viewer_CoreWebView2InitializationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs e)
        {
            WebReady = true;
            if (!e.IsSuccess) return;
            HTML_Viewer.CoreWebView2.Navigate(Local_html_URL);
            if (Visibility_Type == 0)
            {
                English_Btn.Visibility = Visibility.Visible;
                Hindi_Btn.Visibility = Visibility.Visible;
                English_Btn.BorderThickness = new Thickness(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Marks every key handled, so keys pressed in the view do nothing.
        /// </summary>
        private void HTML_Viewer_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Blanks the page on unload. The catch covers a view whose CoreWebView2 does not exist.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                HTML_Viewer.CoreWebView2.Navigate(@"about:blank");
            }
            catch
            {

            }
        }

        /// <summary>
        /// English is shown as active by removing its border and underlining Hindi. The file is
        /// rewritten before Navigate so the reload reads the new language.
        /// </summary>
        private void English_Btn_Click(object sender, RoutedEventArgs e)
        {
            English_Btn.BorderThickness = new Thickness(0);
            Hindi_Btn.BorderThickness = new Thickness(0, 0, 0, 1);

            var bc = new BrushConverter();
            English_Btn.Background = (Brush)bc.ConvertFrom("#EEFED500");
            Hindi_Btn.Background = (Brush)bc.ConvertFrom("#FFFFFF");

            Load_and_save_html_file(HTML_DATA_ENGLISH, "", 1);

            HTML_Viewer.CoreWebView2.Navigate(Local_html_URL);
        }

        /// <summary>
        /// Mirror of English_Btn_Click for the Hindi content.
        /// </summary>
        private void Hindi_Btn_Click(object sender, RoutedEventArgs e)
        {
            English_Btn.BorderThickness = new Thickness(0, 0, 0, 1);
            Hindi_Btn.BorderThickness = new Thickness(0);

            var bc = new BrushConverter();
            English_Btn.Background = (Brush)bc.ConvertFrom("#FFFFFF");
            Hindi_Btn.Background = (Brush)bc.ConvertFrom("#EEFED500");

            Load_and_save_html_file(HTML_DATA_HINDI, "", 2);

            HTML_Viewer.CoreWebView2.Navigate(Local_html_URL);
        }
    }
}
