using WelneNia.Controls;
using static WelneNia.Models.Offline_Download;
using System;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using MessageBox = System.Windows.MessageBox;
using Panel = System.Windows.Controls.Panel;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Threading;

namespace WelneNia.Partial_View
{
    /// <summary>
    /// Interaction logic for Download_Pdf_Page.xaml
    /// </summary>
    public partial class Download_Pdf_Page : UserControl
    {
        public string User_Id = string.Empty;
        public string video_Id = string.Empty;
        DispatcherTimer offline_timer = new DispatcherTimer();
        public event EventHandler Downloading_Complete_Single_File;
        public event EventHandler downloadsuccess;
        System.Windows.Forms.Timer Check_To_Start_Download_timer = new System.Windows.Forms.Timer();
        BackgroundWorker Background_Converter = new BackgroundWorker();

        public PdfDownloaderControl CurrentDownloader;
        public PdfDownloaderControl PreviousDownloader;

        public string downloading_Url;

        private byte[] _decryptedData;

        public int Check_To_Start_Download_timer_Tick { get; }

        public bool Is_Free_To_Download = true;
        /// <summary>
        /// Builds the list from saved records, then wires the timer and the worker. The timer
        /// starts disabled; Add_File_To_Download is what turns it on.
        /// </summary>
        public Download_Pdf_Page(string UserID)
        {
            InitializeComponent();
            User_Id = UserID;
            Load_Offline_Video_List();
            Check_To_Start_Download_timer.Tick += Check_To_Start_Download_timer_Tick1;
            // Interval is in milliseconds, so Start_Download is polled about every 3 ms on the UI
            // thread.
            Check_To_Start_Download_timer.Interval = 3;
            Background_Converter.DoWork += Background_Converter_DoWork;
            Background_Converter.ProgressChanged += Background_Converter_ProgressChanged;
            Background_Converter.RunWorkerCompleted += Background_Converter_RunWorkerCompleted;

        }

        private void Check_To_Start_Download_timer_Tick1(object sender, EventArgs e)
        {
            Start_Download();
        }


        /// <summary>
        /// Walks the list in display order and starts at most one download per call. An item whose
        /// final file is already on disk is marked complete without a request, and the scan moves
        /// on to the next item.
        /// </summary>
        private void Start_Download()
        {


            if (Is_Free_To_Download)
            {
                // Now the free downloader is a desired one but before downloading the file
                // we need to check if the file exists or not.
                // if the file exist in the disk the progress should be 100% without downloading
                // and the status should be Download Complete.
                bool has_Pending_Download = false;
                PdfDownloaderControl Downloader_to_remove = null;
                foreach (object Control in Download_Collection.Children)
                {
                    if (Control is PdfDownloaderControl)
                    {
                        CurrentDownloader = Control as PdfDownloaderControl;
                        // The status text is the completion marker, so it must match the string
                        // set elsewhere exactly, including the trailing period.
                        if (CurrentDownloader.Status != "Download Complete.")
                        {

                            has_Pending_Download = true;
                            if (!File.Exists(CurrentDownloader.Pdf_Info.File_Path))
                            {
                                // if the option never exist means the file is not downloaded
                                // then we have to download and show the progress and change the status.
                                if (Space_Available_To_Save(CurrentDownloader.Pdf_Info.File_Path))
                                {
                                    using (WebClient webClient = new WebClient())
                                    {
                                        try
                                        {


                                            App.Vdc_Token = CurrentDownloader.Pdf_Info.Pdf_Id;
                                            webClient.DownloadFileCompleted += Client_DownloadFileCompleted;
                                            webClient.DownloadProgressChanged += Client_DownloadProgressChanged;

                                            // The gate closes before the async call so the next
                                            // tick cannot start a second transfer. It reopens in
                                            // Background_Converter_RunWorkerCompleted, when an
                                            // item is found already on disk, or when the start fails.
                                            Is_Free_To_Download = false;
                                            // Bytes go to a .temp sibling. File_Path itself
                                            // appears only after encryption, and its existence is
                                            // what marks an item done on later scans.
                                            webClient.DownloadFileAsync(new Uri(CurrentDownloader.Source_URL), CurrentDownloader.Pdf_Info.File_Path + ".temp");
                                            CurrentDownloader.Status = "Downloading...";
                                            // Stop after starting one download so that only a
                                            // single transfer runs at a time.
                                            break;
                                        }
                                        catch (Exception ex)
                                        {

                                            MessageBox.Show("Download failed: " + ex.Message);

                                            Downloader_to_remove = CurrentDownloader;
                                            Download_Collection.Children.Remove(Downloader_to_remove);
                                            // Nothing started, so the gate reopens for the next item.
                                            Is_Free_To_Download = true;

                                            // Leaving the loop right after Remove keeps the
                                            // foreach from continuing over the changed collection.
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // The timer stops first, or its ticks would show the box
                                    // again and again while it is open. Nothing was saved, so the
                                    // same item is tried again when a download is next added.
                                    Check_To_Start_Download_timer.Enabled = false;
                                    MessageBox.Show("No space Available");
                                    return;
                                }

                            }
                            else
                            {
                                // if the file is already present in the disk then move further.

                                CurrentDownloader.Status = "Download Complete.";
                                CurrentDownloader.Progress = 100;
                                PreviousDownloader = CurrentDownloader;
                                Is_Free_To_Download = true;



                            }



                        }

                    }
                }


                if (!has_Pending_Download)
                {
                    Is_Free_To_Download = true;
                    Check_To_Start_Download_timer.Enabled = false;

                }

                if (Downloader_to_remove != null)
                {
                    Download_Collection.Children.Remove(Downloader_to_remove);
                }

            }

            Check_To_Start_Download_timer.Enabled = true;
        }

        private void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (Convert.ToInt32(e.ProgressPercentage * 10) % 10 == 0)
            {
                CurrentDownloader.Progress = e.ProgressPercentage;
            }

            // Shows raw bytes and percent, for example "524288 50" halfway through a 1 MiB file.
            total_percentage.Content = e.BytesReceived.ToString() + " " + (e.ProgressPercentage.ToString());
        }

        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // A failed or cancelled transfer is not converted; without its .temp it is reported
            // failed.
            if (e.Error != null || e.Cancelled) File.Delete(CurrentDownloader.Pdf_Info.File_Path + ".temp");
            Start_Converting();

        }







        private void Start_Converting()
        {

            CurrentDownloader.Status = "Assembling and Saving...";
            // RunWorkerAsync throws if the worker is still busy. The one-download gate is what
            // keeps these calls from overlapping.
            Background_Converter.RunWorkerAsync();
        }

        /// <summary>
        /// True only when the target drive has more than 1 MiB (1,048,576 bytes) free. Any
        /// exception, such as a malformed path or one with no parent directory, yields false.
        /// </summary>
        private bool Space_Available_To_Save(string Path)
        {
            try
            {
                FileInfo fi = new FileInfo(Path);
                DriveInfo drivedata = new DriveInfo(fi.Directory.Root.FullName);
                if (drivedata.AvailableFreeSpace > (1024 * 1024 * 1))
                {
                    return true;
                }
            }
            catch
            {

            }
            return false;
        }

        private void Load_Offline_Video_List()
        {
            // Saved items get an empty source URL and true as the third argument, unlike items
            // added through Add_File_To_Download.
            List<Offline_Pdf_Info> download_Datas = App.localDatabase.Get_Offline_Pdf_List(User_Id);
            foreach (Offline_Pdf_Info item in download_Datas)
            {
                PdfDownloaderControl downloaderControl = new PdfDownloaderControl(item, "", true);
                downloaderControl.Width = 1200;
                Thickness m1 = new Thickness();
                m1.Bottom = 10;
                m1.Top = 10;
                m1.Left = 0;
                m1.Right = 0;
                downloaderControl.Margin = m1;
                Download_Collection.Children.Add(downloaderControl);
            }
        }












        /// <summary>
        /// Runs on the UI thread after DoWork. The outcome comes from App.enc_dec_successfull,
        /// which DoWork sets for each conversion.
        /// </summary>
        private void Background_Converter_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            if (App.enc_dec_successfull)
            {
                if (File.Exists(CurrentDownloader.Pdf_Info.File_Path + ".temp"))
                {
                    File.Delete(CurrentDownloader.Pdf_Info.File_Path + ".temp");
                }
                CurrentDownloader.Status = "Download Complete.";
                PreviousDownloader = CurrentDownloader;

                if (Downloading_Complete_Single_File != null)
                {
                    Downloading_Complete_Single_File.Invoke(this, e);
                }


                // Reopens the gate so the next tick picks up the following pending item.
                Is_Free_To_Download = true;
                downloadsuccess?.Invoke(this, e);

            }
            else
            {
                CurrentDownloader.Status = "Download Failed.";
                // Remove the downloader control in the collection this will allow to downlaod the file again
                Dispatcher.Invoke(() =>
                {
                    if (Download_Collection.Children.Contains(CurrentDownloader))
                    {
                        Download_Collection.Children.Remove(CurrentDownloader);
                    }
                });
                // The failed item is gone from the list, so the gate reopens for the next one.
                Is_Free_To_Download = true;
            }
        }

        private void Background_Converter_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (Convert.ToInt32(e.ProgressPercentage * 10) % 10 == 0)
            {
                CurrentDownloader.Progress = e.ProgressPercentage;
            }
        }

        /// <summary>
        /// Runs on a worker thread. Reads the whole .temp file into memory, encrypts it, and writes
        /// the result to File_Path.
        /// </summary>
        private void Background_Converter_DoWork(object sender, DoWorkEventArgs e)
        {
            // Each conversion starts afresh; a missing .temp means the transfer failed.
            App.enc_dec_successfull = File.Exists(CurrentDownloader.Pdf_Info.File_Path + ".temp");
            try
            {
                if (File.Exists(CurrentDownloader.Pdf_Info.File_Path + ".temp"))
                {
                    byte[] encrypted = Crypto.Encrypt1(File.ReadAllBytes(CurrentDownloader.Pdf_Info.File_Path + ".temp"));
                    // The final file is written before the .temp is removed, so the downloaded
                    // bytes are on disk at every step.
                    File.WriteAllBytes(CurrentDownloader.Pdf_Info.File_Path, encrypted);
                    File.Delete(CurrentDownloader.Pdf_Info.File_Path + ".temp");
                }

            }
            catch (Exception ex)
            {
                App.enc_dec_successfull = false;
                // The message window and the children belong to the UI thread, so both are
                // marshalled there.
                Dispatcher.Invoke(() =>
                {
                    MessageBox.Show("Conversion failed: " + ex.Message);
                    if (Download_Collection.Children.Contains(CurrentDownloader))
                    {
                        Download_Collection.Children.Remove(CurrentDownloader);
                    }
                });
            }
        }

        /// <summary>
        /// An entry matches only when both course id and pdf id are equal, using ordinal,
        /// case-sensitive comparison.
        /// </summary>
        public bool Contains_Control_Already_pdf(string Course_ID, string pdfid)
        {
            foreach (var Control in Download_Collection.Children)
            {
                if (Control is PdfDownloaderControl)
                {

                    PdfDownloaderControl control = Control as PdfDownloaderControl;

                    if (control.Pdf_Info.Course_Id == Course_ID && control.Pdf_Info.Pdf_Id == pdfid)
                    {
                        return true;
                    }

                }
            }

            return false;

        }

        /// <summary>
        /// Appends to the end of the list, which is also download order, then starts polling.
        /// downloading_Url keeps only the most recent URL.
        /// </summary>
        public void Add_File_To_Download(Offline_Pdf_Info offline_pdf_Info, string Downloading_URL)
        {
            downloading_Url = Downloading_URL;
            PdfDownloaderControl downloaderControl = new PdfDownloaderControl(offline_pdf_Info, Downloading_URL, false);
            downloaderControl.Width = 1200;
            Thickness m1 = new Thickness();
            m1.Bottom = 10;
            m1.Top = 10;
            m1.Left = 0;
            m1.Right = 0;
            downloaderControl.Margin = m1;
            Download_Collection.Children.Add(downloaderControl);
            Check_To_Start_Download_timer.Enabled = true;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Reads the whole file into one buffer and passes it to Crypto.Decrypt1.
        /// </summary>
        private byte[] Decrypteddata(string file_Path)
        {
            using (var fs = new FileStream(file_Path, FileMode.Open))
            {
                byte[] decrData = new byte[fs.Length];
                fs.Read(decrData, 0, decrData.Length);
                fs.Close();
                return Crypto.Decrypt1(decrData);
            }

        }
    }
}
