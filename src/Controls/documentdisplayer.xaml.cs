/*
 * Renders one chat message bubble, adding PDF view and save controls when the message type is
 * "pdf". The constructor decodes a "userId_flag" pin string to decide whether the pin icon shows
 * and whether the menu offers "UnPin". Pin_click toggles that state, updates shared App counters
 * and raises PinClick, while PDFMouseDown raises openpdffile. Saving a PDF starts in
 * Pdfdownload_MouseDown, which stores the link and target path in fields, then continues through
 * PdfDownloader_DoWork and PdfDownloader_RunWorkerComplete.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for DocumentDisplayer.xaml
    /// </summary>
    public partial class DocumentDisplayer : UserControl
    {
        /// <summary>
        /// The link, decoded link and target path are held in fields so the worker's DoWork handler
        /// can read them.
        /// </summary>
        String downloading_link = "";
        String PDF_Downloading_Link = "";
        String pdf_saving_location = "";
        public String pinUserID;
        public string finalp;
        public string pin_value;
        String Web_Link = "";
        public string pin;
        public string Msgkey;
        public string userID;
        public string pdfurl;
        public Models.MessageDisplayerInfo msgInfo;
        /// <summary>
        /// user_ID is stored in userID before the pin state is evaluated.
        /// </summary>
        public DocumentDisplayer(string user_name, string message_time, string message, bool Self_Message, String Msg_Key, String pin_value, String user_ID, Models.MessageDisplayerInfo msg_info)
        {
            InitializeComponent();
            User_Name.Text = user_name;
            pdfurl = message;
            Web_Link = message;
            Messasge_Time.Text = message_time;
            msgInfo = msg_info;
            userID = user_ID;
            // Own messages get a square bottom-right corner; others get a square bottom-left
            // corner.
            if (Self_Message)
                Main_Area.CornerRadius = new CornerRadius(15, 15, 0, 15);
            else
                Main_Area.CornerRadius = new CornerRadius(15, 15, 15, 0);
            this.Msgkey = Msg_Key;
            // For PDFs the bubble shows the label "PDF" instead of the link, which stays in pdfurl
            // and Web_Link.
            if (msg_info.type == "pdf")
            {
                Message.Text = "PDF";
                imgpdfdownload.Visibility = Visibility.Visible;
                pdfimage.Visibility = Visibility.Visible;
            }
            else
                Message.Text = message;
            try
            {

                // The pin_value parameter shadows the field, so the field stays unset here; only
                // Pin_click writes it.
                pin = pin_value;
                if (pin != null)
                {
                    // Expects "userId_flag", so "42_1" gives pinUserID "42" and finalp "1". A
                    // string without '_' throws on parts[1]; the catch absorbs it and finalp stays
                    // null.
                    string[] parts = pin.Split('_');

                    finalp = parts[1];
                    pinUserID = parts[0];
                }
            }
            catch (Exception ex)
            {

            }

            // The pin shows only when the flag is "1" and belongs to this user; with "42_1" and
            // user_ID "42" it shows and the menu reads "UnPin".
            if (finalp != "1" || pinUserID != userID)
            {
                pin_picture.Visibility = Visibility.Hidden;
            }
            else
            {
                pin_it.Header = "UnPin";
            }
            // The menu follows msg_info.Self_Message, not the Self_Message parameter.
            if (!msg_info.Self_Message)
                menu_button.Visibility = Visibility.Collapsed;
            else
                menu_button.Visibility = Visibility.Visible;
        }
        public event EventHandler PinClick;
        private void Pin_click(object sender, RoutedEventArgs e)
        {
            // Toggles on the icon's visibility; a Collapsed icon matches neither branch, so
            // nothing happens.
            if (pin_picture.Visibility == Visibility.Hidden)
            {
                // Pinning is refused once App.pinnvvallue is above 1. This branch reads that
                // counter but does not raise it, while unpinning lowers it by one.
                if (App.pinnvvallue > 1)
                {
                    MessageBox.Show("Not allowed", "", MessageBoxButton.OK);
                    return;
                }
                App.unpinnvvallue = 1;
                pin_value = "1";
                pin_picture.Visibility = Visibility.Visible;
                if (PinClick is object)
                    PinClick(this, e);
            }

            else if (pin_picture.Visibility == Visibility.Visible)
            {
                App.pinnvvallue--;
                App.unpinnvvallue = 0;
                pin_value = "0";
                pin_picture.Visibility = Visibility.Hidden;
                if (PinClick is object)
                    PinClick(this, e);
            }
          
        }

        public event EventHandler openpdffile;
        private async void PDFMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Hit testing is switched off for one second so repeated clicks don't raise
            // openpdffile again while the first is handled; the await keeps the UI thread free
            // meanwhile.
            Grid control = sender as Grid;
            control.IsHitTestVisible = false;
            if (openpdffile is object)
                openpdffile(this, e);
            await Task.Delay(1000);
            control.IsHitTestVisible = true;
        }


        private void Border_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        { 
        }

        private void Pdfdownload_MouseDown(object sender, MouseButtonEventArgs e)
        {

            try
            {
                Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog
                {
                    Filter = "PDF File|*.pdf;",
                    FileName = getText("PDF" + App.Server_Time.ToUnixTimeSeconds().ToString())
                };
                if (saveFileDialog.ShowDialog() == true)
                {
                    // Drops the "#toolbar=0" fragment and URL-decodes the rest before downloading.
                    downloading_link = Web_Link.Replace("#toolbar=0", "");
                    PDF_Downloading_Link = System.Web.HttpUtility.UrlDecode(downloading_link);
                    pdf_saving_location = saveFileDialog.FileName;


                    LoadingBackgroundWorker PdfDownloader = new LoadingBackgroundWorker(null);
                    PdfDownloader.DoWork += PdfDownloader_DoWork;
                    PdfDownloader.RunWorkerComplete += PdfDownloader_RunWorkerComplete;
                    // Both handlers are attached before ShowDialog, so the download and its result
                    // message are wired up when the worker runs.
                    PdfDownloader.ShowDialog();

                }
            }
            catch
            {
            }
        }
        public static String getText(String text)
        {
            // Replaces each character that is not a word character, space or hyphen with '_', so
            // "a.b/c" becomes "a_b_c".
            return System.Text.RegularExpressions.Regex.Replace(text, @"[^\w \-]", "_");
        }
        private void PdfDownloader_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            using (var client = new System.Net.WebClient())
            {
                // Blocking download into the file chosen in the save dialog.
                client.DownloadFile(new Uri(PDF_Downloading_Link), pdf_saving_location);
               
            }
        }

        private void PdfDownloader_RunWorkerComplete(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // A set e.Error means the save failed; otherwise a success message is shown.
            if (e.Error != null)
            {
                MessageBox.Show("File could not be saved.", "Error", MessageBoxButton.OK);
                return;
            }
            MessageBox.Show("File Saved Successfully.", "Information", MessageBoxButton.OK);
        }
    }
}
