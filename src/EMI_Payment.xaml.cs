/*
 * Shows one EMI installment as a card: its number, amount, date and status, with the status
 * colored and the invoice download button or the pay blinker shown to match. Clicking download
 * asks for a save path and stores it in pdf_save_location. It then runs a LoadingBackgroundWorker
 * whose DoWork handler downloads the invoice URL to that path and whose completion handler reports
 * the outcome. App.First_Due_Payment is shared by every card, so only one Due or Over Due card
 * gets the blinker.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WelneNia.Models;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for EMI_Payment.xaml
    /// </summary>
    public partial class EMI_Payment : UserControl
    {
        Get_EMI_Installment_Payments Installment_Data;
        Course_Purchase_History Course_Data;
        public string pdf_save_location;
        public string course_id = "";
        public string userid = "";
        public string username = "";
        public string usermobile = "";
        public string useremail = "";
        public EMI_Payment()
        {
            InitializeComponent();
        }

        public EMI_Payment(Get_EMI_Installment_Payments Installment_Data, Course_Purchase_History History_Data, string user_id, string user_name, string user_mobile, string user_email)
        {
            InitializeComponent();
            this.Installment_Data = Installment_Data;
            Course_Data = History_Data;
            course_id = Course_Data.id;
            userid = user_id;
            username = user_name;
            usermobile = user_mobile;
            useremail = user_email;

            Installment_Number.Text = "Installment Number " + Installment_Data.emi_no;
            Amount_Area.Text = Installment_Data.total_mrp;
            // creation_date is Unix seconds, and long.Parse throws on a non-numeric value; the
            // time is shifted by +5:30 before formatting, so 20:00 UTC shows as the next day's
            // date.
            Transaction_Date.Text = DateTimeOffset.FromUnixTimeSeconds(long.Parse(Installment_Data.creation_date)).AddHours(5).AddMinutes(30).ToString("dd MMM yyyy");
            Payment_status.Text = Installment_Data.emi_status;

            if(Installment_Data.emi_status == "Paid")
            {
                Payment_status.Foreground =  new SolidColorBrush(Colors.DarkGreen);
                Dwnld_btn.Visibility = Visibility.Visible;
            }

            // Runs after the Paid check, so a paid installment with amount "0.00" still ends with
            // the download button hidden.
            if(Installment_Data.total_mrp == "0.00")
            {
                Payment_status.Foreground = new SolidColorBrush(Colors.DarkGreen);
                Dwnld_btn.Visibility = Visibility.Hidden;
            }

            // Runs last among the color checks, so Due or Over Due turns the status red even when
            // the amount is "0.00".
            if(Installment_Data.emi_status == "Due" || Installment_Data.emi_status == "Over Due")
            {
                Payment_status.Foreground = new SolidColorBrush(Colors.Firebrick);
            }

            // The first card built while the shared flag is false with a Due or Over Due status
            // gets the blinker and sets the flag, so later cards skip it; nothing here resets it.
            if(App.First_Due_Payment == false)
            {
                if (Installment_Data.emi_status == "Due" || Installment_Data.emi_status == "Over Due")
                {
                    Pay_Blinker.Visibility = Visibility.Visible;
                    App.First_Due_Payment = true;
                }
            }
        }

        private void Download_Inv_Btn_Click(object sender, MouseButtonEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.Filter = "PDF File|*.pdf;";
            saveFileDialog.FileName = "Installment_no_" + Installment_Data.emi_no + "_invoice";
            if (saveFileDialog.ShowDialog() == true)
            {
                // Kept in a field because PdfDownloader_DoWork reads the path rather than
                // receiving it.
                pdf_save_location = saveFileDialog.FileName;

                LoadingBackgroundWorker loadingBackgroundWorker = new LoadingBackgroundWorker(null);
                loadingBackgroundWorker.DoWork += PdfDownloader_DoWork;
                loadingBackgroundWorker.RunWorkerComplete += PdfDownloader_RunWorkerComplete;
                loadingBackgroundWorker.ShowDialog();
            }
        }

        private void PdfDownloader_RunWorkerComplete(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // A non-null Error means the download failed, so only its message is shown and the
            // success notice is skipped.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, "Error", MessageBoxButton.OK);
                return;
            }
            MessageBox.Show("File Saved Successfully.", "Information", MessageBoxButton.OK);
        }

        private void PdfDownloader_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Exceptions from DownloadFile, such as a network or file-access failure, are not
            // caught in this method.
            using (var webClient = new System.Net.WebClient())
            {
                webClient.DownloadFile(Installment_Data.invoice_url, pdf_save_location);
            }
        }

        /// <summary>
        /// No payment happens here; the button only points the user elsewhere.
        /// </summary>
        private void Pay_Now_Btn_Cick(object sender, MouseButtonEventArgs e)
        {
            MessageBox.Show("Please go to the Website or Android Application for the further payment.", "Information", MessageBoxButton.OK);
        }
    }
}
