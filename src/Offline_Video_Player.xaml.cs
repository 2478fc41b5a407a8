/*
 * Plays a video through a virtual file. On load, it registers a file at the destination path
 * through BoxedAppSDK, backed by a VirtualFileStream over the source path. It then points the
 * media element at that destination path and starts playback by hand.
 */
using BoxedAppSDK;
using Microsoft.Win32.SafeHandles;
using System;
using System.Windows;
using System.Windows.Controls;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Offline_Video_Player.xaml
    /// </summary>
    public partial class Offline_Video_Player : Window
    {
        string Destination_FileName;
        string Source_FileName;
        public Offline_Video_Player(string path, string destination)
        {
            Destination_FileName = destination;
            Source_FileName = path;
            InitializeComponent();
        }

        private void Window_Closed(object sender, EventArgs e)
        {

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The returned handle is wrapped so that it closes at the end of the empty using
            // block, before the media element opens the same path.
            using (SafeFileHandle safeFileHandle = new SafeFileHandle(NativeMethods.BoxedAppSDK_CreateVirtualFileBasedOnIStream(Destination_FileName, NativeMethods.EFileAccess.GenericWrite, NativeMethods.EFileShare.Read, IntPtr.Zero, NativeMethods.ECreationDisposition.New, NativeMethods.EFileAttributes.Normal, IntPtr.Zero, new VirtualFileStream(Source_FileName)), true))
            {

            }
            Mediaplayer.Source = new Uri(Destination_FileName);
            // Manual LoadedBehavior is what lets the Play call below control playback.
            Mediaplayer.LoadedBehavior = MediaState.Manual;
            Mediaplayer.Play();
        }

        private void Window_Activated(object sender, EventArgs e)
        {

        }
    }
}
