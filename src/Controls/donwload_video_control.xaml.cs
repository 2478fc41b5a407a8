/*
 * Lists one offline video with its quality, name, download status and progress, using the app logo
 * as its thumbnail. After confirmation, Delete_Click removes the video's database record and file,
 * and takes the control out of its StackPanel only when the record delete succeeds. Clicking the
 * control checks that the course still exists locally, exposes the stored content file under a
 * virtual .mp4 path through BoxedAppSDK and opens it in a modal Youtube_player.
 */
using BoxedAppSDK;
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using static WelneNia.Models.Offline_Download;

namespace WelneNia.Controls
{
    /// <summary>
    /// Interaction logic for Donwload_video_Control.xaml
    /// </summary>
    public partial class Donwload_video_Control : UserControl
    {
        public Offline_Video_Info Video_Info;
        /// <summary>
        /// Setting Progress also updates the bar and the label, so 42 shows "42 %". Status likewise
        /// writes its text to the Process label.
        /// </summary>
        public int Progress { get => _Progress; set { _Progress = value; pregressBarEx1.Value = value; percentage.Content = value.ToString() + " %"; } }
        public String Status { get => _Status; set { _Status = value; Process.Content = value; } }

        public String Source_URL = string.Empty;

        int _Progress = 0;
        String _Status = "";

        public Donwload_video_Control(Offline_Video_Info offline_Video_Info, String SourceURL, bool Is_Downloaded)
        {
            InitializeComponent();
            Video_Info = offline_Video_Info;
            Source_URL = SourceURL;
            // The info is also kept in Tag, where UserControl_MouseDown reads it back from the
            // sender.
            this.Tag = offline_Video_Info;
            qualityname.Text = offline_Video_Info.Quality;
            txt_Name.Text = offline_Video_Info.File_Name;
            // A finished download starts at "Download Complete." and 100; anything else starts at
            // "Pending..." and 0.
            Status = Is_Downloaded ? "Download Complete." : "Pending...";
            Progress = Is_Downloaded ? 100 : 0;
            Image_Mask_BG.ImageSource = new BitmapImage(new Uri(App.clientdetails.logopath));
            Resource_Image.Source = new BitmapImage(new Uri(App.clientdetails.logopath));
        }


        private void Delete_Click(object sender, RoutedEventArgs e)
        {

            if (MessageBox.Show("Do you really want to delete this offline video?", "Confirmation", MessageBoxButton.YesNo) == DialogResult.Yes)
            {
                try
                {
                    // The database record goes first. The file is deleted whether or not that
                    // succeeded, but the control leaves its StackPanel only when r is true.
                    bool r = App.localDatabase.Delete_Offline_Video_File(Video_Info.User_Id, Video_Info.Course_Id, Video_Info.Video_Id, Video_Info.Vdc_ID);
                    if (System.IO.File.Exists(Video_Info.File_Path)) System.IO.File.Delete(Video_Info.File_Path);
                    if (r)
                        (this.Parent as StackPanel).Children.Remove(this);
                    else
                        MessageBox.Show("Unable to delete video this time. Try After Completion .", "", MessageBoxButton.OK);
                }
                catch { }
            }
        }



        private void Main_Body_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void Grid_Border_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void Grid_Border_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Offline_Video_Info info = (sender as Donwload_video_Control).Tag as Offline_Video_Info;
            // No local course row for this Course_Id is treated as an expired course and stops
            // playback.
            if (App.localDatabase.Get_Course_id_with_course_id(info.Course_Id).Count == 0)
            {
                MessageBox.Show("Your course has been expired", "", MessageBoxButton.OK);
                return;
            }
            String File_Path = info.File_Path;
            // Vdc_ID is published through App.Vdc_Token before the player opens.
            App.Vdc_Token = info.Vdc_ID;
            if (System.IO.File.Exists(File_Path))
            {
                // The virtual name drops ".welnenia_content" and appends ".mp4", e.g.
                // "C:\v\lec1.welnenia_content" gives "C:\v\lec1.mp4".
                String File_Link_On_Disk = File_Path.Replace(".welnenia_content", "") + ".mp4";
                // Creates a virtual file at the .mp4 name whose contents come from a
                // VirtualFileStream over the stored file. The returned handle is closed straight
                // after, and only the path goes to the player.
                using (SafeFileHandle h = new SafeFileHandle(NativeMethods.BoxedAppSDK_CreateVirtualFileBasedOnIStream(File_Link_On_Disk,
                    NativeMethods.EFileAccess.GenericRead,
                    NativeMethods.EFileShare.Read,
                    IntPtr.Zero,
                    NativeMethods.ECreationDisposition.New,
                    NativeMethods.EFileAttributes.Normal,
                    IntPtr.Zero
                    , new VirtualFileStream(File_Path)), true))
                {
                }
                String MN = WelneNia.Properties.Settings.Default.Mobile;
                // Topmost plus ShowDialog keeps the player modal above other windows until it
                // closes; the mobile number from settings is passed along with the path.
                Youtube_player player = new Youtube_player(info.File_Name, File_Link_On_Disk, MN, null, true, info) { Topmost = true };
                player.ShowDialog();
            }
        }
    }
}
