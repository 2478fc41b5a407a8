/*
 * A list row for one offline PDF. The constructor stores the download info and source URL, shows
 * the file name, and sets the status and progress from whether the download has already finished.
 * Outside code updates the row just by assigning Status and Progress, whose setters write straight
 * into the status label, progress bar and percentage text. Clicking the row reads the file, passes
 * its bytes through Crypto.Decrypt1 and opens the result in a modal pdfviewer window.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using static WelneNia.Models.Offline_Download;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for PdfDownloaderControl.xaml
    /// </summary>
    public partial class PdfDownloaderControl : UserControl
    {
        public PdfDownloaderControl(Offline_Pdf_Info offline_pdf_Info, string SourceURL, bool Is_Downloaded)
        {
            InitializeComponent();
            Pdf_Info = offline_pdf_Info;
            Source_URL = SourceURL;
            // Tag holds the same info object as Pdf_Info, and UserControl_MouseDown reads the file
            // path back from it.
            this.Tag = offline_pdf_Info;
            txt_Name.Text = offline_pdf_Info.File_Name;
            // These assignments go through the property setters, so a finished download shows
            // "Download Complete." at 100 % and anything else shows "Pending..." at 0 %.
            this.Status = Is_Downloaded ? "Download Complete." : "Pending...";
            this.Progress = Is_Downloaded ? 100 : 0;
            // The same client logo path fills both the background mask and the image; new Uri
            // needs this path to be an absolute path or URI.
            Image_Mask_BG.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(App.clientdetails.logopath));
            Resource_Image.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(App.clientdetails.logopath));
        }

        public Offline_Pdf_Info Pdf_Info;

        private string _Status = string.Empty;
        private int _Progress = 0;

        public int Progress
        {
            get { return _Progress; }
            // The value is passed on as given: setting 45 moves the bar to 45 and shows "45 %".
            set { _Progress = value; pregressBarEx1.Value = value; percentage.Content = value.ToString() + " %"; }
        }
        public string Status
        {
            get { return _Status; }
            set { _Status = value; Process.Content = value; }
        }
        public string Source_URL = string.Empty;
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is PdfDownloaderControl)
            {
                PdfDownloaderControl pdfdownload = sender as PdfDownloaderControl;
                if (pdfdownload != null)
                {
                    Offline_Pdf_Info pdf_Info = pdfdownload.Tag as Offline_Pdf_Info;
                    // A row whose download never finished has no file yet, or one still being written.
                    if (File.Exists(pdf_Info.File_Path))
                    {
                        byte[] pdfBytes;
                        try
                        {
                            pdfBytes = DecryptPdf(pdf_Info.File_Path);
                        }
                        catch (IOException)
                        {
                            MessageBox.Show("The file is not available.");
                            return;
                        }
                        // ShowDialog blocks this handler until the viewer window is closed.
                        new pdfviewer(pdfBytes).ShowDialog();
                    }
                }
            }
        }
        private Byte[] DecryptPdf(string inputFilePath)
        {
            // FileMode.Open requires the file to exist, and it throws if the file is missing.
            using (FileStream fs = new FileStream(inputFilePath, FileMode.Open))
            {
                // The buffer is sized to the whole file, and the full buffer is decrypted in one
                // call after the stream is read.
                byte[] Resource_Buffer = new byte[fs.Length];
                fs.Read(Resource_Buffer, 0, Resource_Buffer.Length);
                fs.Close();
                return Crypto.Decrypt1(Resource_Buffer);
            }
        }

        private void Main_Body_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Grid_Border_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void Grid_Border_MouseEnter(object sender, MouseEventArgs e)
        {

        }

    }
}
