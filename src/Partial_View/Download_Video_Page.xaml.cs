/*
 * Lists a user's offline videos, downloads queued ones one at a time and re-encodes each into its
 * final file. A WinForms timer calls Start_Download. It walks Download_Collection in order, marks
 * items whose final file already exists as complete, and starts a WebClient transfer of the first
 * missing one into a .temp file. Is_Free_To_Download is the gate shared by these steps: once a
 * transfer starts, it reopens only in the converter's completion handler, so CurrentDownloader
 * keeps pointing at the item in flight. When the transfer ends, Start_Converting runs
 * Background_Converter. Its DoWork writes the block file, and its completion handler sets the
 * status, raises the events and removes failed items.
 */
using WelneNia.Controls;
using static WelneNia.Models.Offline_Download;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using MessageBox = System.Windows.MessageBox;
using Panel = System.Windows.Controls.Panel;
using System.ComponentModel;
using System.Linq;

namespace WelneNia.Partial_View
{

    public partial class Download_Video_Page : UserControl
    {
        public string User_Id = string.Empty;
        public string video_Id = string.Empty;
        DispatcherTimer offline_timer = new DispatcherTimer();
        public event EventHandler Downloading_Complete_Single_File;
        public event EventHandler downloadsuccess;

        System.Windows.Forms.Timer Check_To_Start_Download_timer = new System.Windows.Forms.Timer();

        BackgroundWorker Background_Converter = new BackgroundWorker();




        /// <summary>
        /// Shared by Start_Download, the WebClient handlers and the converter. It is reassigned
        /// only inside the gated loop, so after a transfer starts it stays on that item until
        /// Background_Converter_RunWorkerCompleted reopens the gate.
        /// </summary>
        public Donwload_video_Control CurrentDownloader;
        public Donwload_video_Control PreviousDownloader;
        public string downloading_Url;
        private byte[] _decryptedData;

        public bool Is_Free_To_Download = true;
        public Download_Video_Page(string UserID)
        {
            InitializeComponent();
            User_Id = UserID;
            // The list loads before the timer is wired, and the timer starts disabled, so these
            // saved items are first checked only after Add_File_To_Download turns the timer on.
            Load_Offline_Video_List();
         
            Check_To_Start_Download_timer.Tick += Check_To_Start_Download_timer_Tick;
            // Interval is in milliseconds, so a tick is asked for about every 3 ms; the gate, not
            // the timer, keeps a second transfer from starting.
            Check_To_Start_Download_timer.Interval = 3;
            Background_Converter.DoWork += Background_Converter_DoWork;
            Background_Converter.ProgressChanged += Background_Converter_ProgressChanged;
            Background_Converter.RunWorkerCompleted += Background_Converter_RunWorkerCompleted;

        }



        /// <summary>
        /// Called for every finished transfer, failed ones included; the worker decides the outcome
        /// from whether the .temp file survived.
        /// </summary>
        private void Start_Converting()
        {

            CurrentDownloader.Status = "Assembling and Saving...";
            Background_Converter.RunWorkerAsync();
        }

        private void Background_Converter_DoWork(object sender, DoWorkEventArgs e)
        {
            // Plain data is cut into blocks of 1048576 bytes, 1 MiB.
            int bufferSize = 1048576;
            // Each conversion starts afresh; a missing .temp means the transfer failed.
            App.enc_dec_successfull = File.Exists(CurrentDownloader.Video_Info.File_Path + ".temp");

            try
            {
                if (File.Exists(CurrentDownloader.Video_Info.File_Path + ".temp"))
                {
                    // The PDF downloader also sets the token, so it is set again for this video.
                    App.Vdc_Token = CurrentDownloader.Video_Info.Vdc_ID;
                    // The whole .temp file is read and DecryptDRM's output is held in memory; its
                    // bytes are then re-encrypted block by block into the final file.
                    byte[] encData_1 = Crypto.DecryptDRM(File.ReadAllBytes(CurrentDownloader.Video_Info.File_Path + ".temp"));

                    // FileMode.Create truncates any final file already at that path before the new
                    // blocks and trailer are written.
                    using (FileStream outFile = new FileStream(CurrentDownloader.Video_Info.File_Path, FileMode.Create))
                    using (BinaryWriter bw = new BinaryWriter(outFile))
                    {
                        byte[] buffer = new byte[bufferSize];


                        int bytesRead;

                        List<int> blocksSize = new List<int>();
                        List<int> blocksSize_1 = new List<int>();
                        Int64 originalLength = 0;
                        using (MemoryStream inStream = new MemoryStream(encData_1))
                        {
                            // For a 2,621,440-byte input, the reads return 1048576, 1048576 and
                            // 524288 bytes, giving three encrypted blocks and three entries in
                            // each size list.
                            while ((bytesRead = inStream.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                byte[] encrData = Crypto.Encrypt1(buffer);
                                bw.Write(encrData, 0, encrData.Length);
                                // blocksSize keeps each block's plain length and blocksSize_1 the
                                // length Encrypt1 returned, both in block order; the two tables
                                // follow the data.
                                blocksSize.Add(bytesRead);
                                blocksSize_1.Add(encrData.Length);
                                originalLength += bytesRead;
                                
                            }
                        }

                        // Each BinaryWriter.Write(int) adds 4 little-endian bytes, so for N blocks
                        // this table takes 4N bytes.
                        foreach (int size in blocksSize)
                        {
                            bw.Write(size);
                        }

                       

                        foreach (int size in blocksSize_1)
                        {
                            bw.Write(size);
                        }
                        
                        // The count closes the size tables. In the three-block example, the file
                        // holds the three encrypted blocks, 12 bytes of plain sizes, 12 bytes of
                        // encrypted sizes and the 4-byte count 3, then the digest.
                        bw.Write(blocksSize_1.Count);

                        // The digest is computed from a newly generated GUID string on every
                        // write.
                        var guidBuffer = Crypto.encodeDigest1(Guid.NewGuid().ToString());

                        bw.Write(guidBuffer);
                    }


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
        /// Runs on the UI thread after DoWork returns. DoWork catches its own exceptions, so
        /// App.enc_dec_successfull, not e.Error, picks the branch.
        /// </summary>
        private void Background_Converter_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            if (App.enc_dec_successfull)
            {
                // This DoWork does not delete the .temp file itself, so on success it is removed
                // here.
                if (File.Exists(CurrentDownloader.Video_Info.File_Path + ".temp"))
                {
                    File.Delete(CurrentDownloader.Video_Info.File_Path + ".temp");
                }

                CurrentDownloader.Status = "Download Complete.";
                PreviousDownloader = CurrentDownloader;

                // This fires before the gate reopens, so its handlers still see CurrentDownloader
                // set to the finished item.
                if (Downloading_Complete_Single_File != null)
                {
                    Downloading_Complete_Single_File.Invoke(this, e);
                }


                Is_Free_To_Download = true;
                downloadsuccess.Invoke(this, e);

            }
            else
            {
                // Failure covers two cases: a transfer error or cancellation, whose .temp was
                // deleted, and an exception in DoWork, which may already have removed the control.
                // That second case is why the Contains check is needed.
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

        private void Check_To_Start_Download_timer_Tick(object sender, EventArgs e)
        {
            Start_Download();
        }

        /// <summary>
        /// Returns true on the first video control whose Course_Id and Stream_Id both match; string
        /// == is ordinal, so IDs that differ only in case count as different.
        /// </summary>
        public bool Contains_Control_Already(string Course_ID, string VideoID)
        {
            foreach (var Control in Download_Collection.Children)
            {
                if (Control is Donwload_video_Control)
                {

                    Donwload_video_Control control = Control as Donwload_video_Control;

                    if (control.Video_Info.Course_Id == Course_ID && control.Video_Info.Stream_Id == VideoID)
                    {
                        return true;
                    }

                }
            }

            return false;

        }

        /// <summary>
        /// The new control goes to the end of Download_Collection, and Start_Download walks the
        /// children in order, so it is fetched after every earlier pending item.
        /// </summary>
        public void Add_File_To_Download(Offline_Video_Info offline_Video_Info, string Downloading_URL)
        {
            downloading_Url = Downloading_URL;
            Donwload_video_Control downloaderControl = new Donwload_video_Control(offline_Video_Info, Downloading_URL, false);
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

        private void Start_Download()
        {


            // When the gate is closed the scan is skipped and the tick only re-enables the timer
            // below.
            if (Is_Free_To_Download)
            {
                // Now the free downloader is a desired one but before downloading the file
                // we need to check if the file exists or not.
                // if the file exist in the disk the progress should be 100% without downloading
                // and the status should be Download Complete.
                bool has_Pending_Download = false;
                Donwload_video_Control Downloader_to_remove = null;
                foreach (var Control in Download_Collection.Children)
                {
                    if (Control is Donwload_video_Control)
                    {
                        // Every visited control becomes CurrentDownloader, so when the loop ends
                        // without a break it is left on the last video control in the panel.
                        CurrentDownloader = Control as Donwload_video_Control;
                        if (CurrentDownloader.Status != "Download Complete.")
                        {

                            has_Pending_Download = true;
                            // Only the final file counts: a .temp left by an interrupted transfer
                            // does not, so such an item is fetched again.
                            if (!File.Exists(CurrentDownloader.Video_Info.File_Path))
                            {
                                // if the option never exist means the file is not downloaded
                                // then we have to download and show the progress and change the status.
                                if (Space_Available_To_Save(CurrentDownloader.Video_Info.File_Path))
                                {
                                    using (WebClient webClient = new WebClient())
                                    {
                                        try
                                        {


                                            App.Vdc_Token = CurrentDownloader.Video_Info.Vdc_ID;
                                            webClient.DownloadFileCompleted += Client_DownloadFileCompleted;
                                            webClient.DownloadProgressChanged += Client_DownloadProgressChanged;

                                            // DownloadFileAsync only queues the transfer and
                                            // returns at once, so without the closed gate the next
                                            // tick would pick the same item.
                                            Is_Free_To_Download = false;
                                            webClient.DownloadFileAsync(new Uri(CurrentDownloader.Source_URL), CurrentDownloader.Video_Info.File_Path + ".temp");
                                            CurrentDownloader.Status = "Downloading...";
                                            break;
                                        }
                                        catch (Exception ex)
                                        {

                                            MessageBox.Show("Download failed: " + ex.Message);

                                            Downloader_to_remove = CurrentDownloader;
                                            // The break right after this keeps the loop from
                                            // moving on over the changed Children collection.
                                            Download_Collection.Children.Remove(Downloader_to_remove);
                                            // Nothing started, so the gate reopens for the next item.
                                            Is_Free_To_Download = true;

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


                // This stays false only when every video control read "Download Complete." before
                // this pass; items found on disk during the pass still set it.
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

        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // A failed or cancelled transfer is not converted; without its .temp it is reported
            // failed.
            if (e.Error != null || e.Cancelled) File.Delete(CurrentDownloader.Video_Info.File_Path + ".temp");
            Start_Converting();

        }

        /// <summary>
        /// Returns true only when the drive holding Path has more than 1048576 free bytes (1 MiB).
        /// A bad path, a missing drive or any other exception yields false, which Start_Download
        /// reports as no space.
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

        private void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (Convert.ToInt32(e.ProgressPercentage * 10) % 10 == 0)
            {
                CurrentDownloader.Progress = e.ProgressPercentage;
            }

            // The label shows the raw bytes received and the percent; for example, 524288 bytes of
            // a 1 MiB file reads "524288 50".
            total_percentage.Content = e.BytesReceived.ToString() + " " + (e.ProgressPercentage.ToString());
        }

        /// <summary>
        /// Each saved record becomes a control with an empty source URL. A record whose final file
        /// exists is marked complete on the first tick without any transfer.
        /// </summary>
        public void Load_Offline_Video_List()
        {
            List<Offline_Video_Info> download_Datas = App.localDatabase.Get_Offline_Video_List_By_User_ID(User_Id);
            foreach (Offline_Video_Info item in download_Datas)
            {
                Donwload_video_Control downloaderControl = new Donwload_video_Control(item, "", true);
                downloaderControl.Width= 1200;
                Thickness m1 = new Thickness();
                m1.Bottom = 10;
                m1.Top = 10;
                m1.Left = 0;
                m1.Right = 0;
                downloaderControl.Margin = m1;
                Download_Collection.Children.Add(downloaderControl);
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }
       

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
