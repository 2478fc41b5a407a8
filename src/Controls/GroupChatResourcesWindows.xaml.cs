/*
 * Shows one group chat message in its own window. Text and audio messages are placed as a
 * displayer control in the scrolling grid, while image and pdf messages keep their link and show
 * the web view instead. On first activation the WebView2 is set up with its own environment, and
 * when initialization completes the handler navigates to the stored link. Downloads started inside
 * the view are tracked, and when the latest one completes the view opens the saved file. Closing,
 * by the window or by its close button, blanks the page and disposes the view.
 */
using Microsoft.Web.WebView2.Core;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WelneNia.Controls
{
    public partial class GroupChatResourcesWindows : Window
    {
        bool WebReady;

        /// <summary>
        /// The most recent download started in the view and its target path. Each DownloadStarting
        /// replaces both, and the state handler reads these fields rather than its sender.
        /// </summary>
        CoreWebView2DownloadOperation downloadOperation;
        string Downloading_Path = "";
        /// <summary>
        /// Activated fires every time the window gains focus, so this flag limits web view setup to
        /// the first activation.
        /// </summary>
        bool FstRun = true;
        /// <summary>
        /// Stays empty for text and audio. Image and pdf store the message's link here for the
        /// navigation after initialization.
        /// </summary>
        string Web_Link = "";

        public GroupChatResourcesWindows(Models.MessageDisplayerInfo message)
        {
            InitializeComponent();
            // A type that matches no case leaves every panel at its markup visibility.
            switch (message.type)
            {
                case "text":
                    datagrid.Visibility = Visibility.Visible;
                    Chat_Holder_Scroll.Visibility = Visibility.Visible;
                    // Own messages are right-aligned and others left-aligned, with 10 px side
                    // margins; the wrapping Grid adds 5 px above and below.
                    Chat_folder.Chat_message_displayer MessageText = new Chat_folder.Chat_message_displayer(message.UserName, message.date, message.Message, message.Self_Message, message.Name, message.pin, message.UserID, message) { HorizontalAlignment = message.Self_Message ? HorizontalAlignment.Right : HorizontalAlignment.Left, Margin = new Thickness(10, 0, 10, 0) };
                    Grid grid = new Grid() { Margin = new Thickness(0, 5, 0, 5) };
                    grid.Children.Add(MessageText);
                    datagrid.Children.Add(grid);
                    break;

                case "audio":
                    datagrid.Visibility = Visibility.Visible;
                    Chat_Holder_Scroll.Visibility = Visibility.Visible;
                    Chat_folder.Chat_audio_displayer MessageAudio = new Chat_folder.Chat_audio_displayer(message.UserName, message.date, message.Message, message.Self_Message, message.Name, message.pin, message.UserID, message) { HorizontalAlignment = message.Self_Message ? HorizontalAlignment.Right : HorizontalAlignment.Left, Margin = new Thickness(10, 0, 10, 0) };
                    Grid grid1 = new Grid() { Margin = new Thickness(0, 5, 0, 5) };
                    grid1.Children.Add(MessageAudio);
                    datagrid.Children.Add(grid1);
                    break;

                case "image":
                    // Navigation is not done here because CoreWebView2 does not exist until
                    // initialization completes.
                    Web_Link = message.Message;
                    HTML_Viewer.Visibility = Visibility.Visible;
                    Webview_Scroll.Visibility = Visibility.Visible;
                    break;

                case "pdf":
                    Web_Link = message.Message;
                    HTML_Viewer.Visibility = Visibility.Visible;
                    Webview_Scroll.Visibility = Visibility.Visible;
                    break;
            }
        }

        private void closebutton_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void Window_Activated(object sender, EventArgs e)
        {
            // Runs on every activation, so the helper is told about this window each time it comes
            // to the front.
            Helper.Set_Current_Window_Handle(this as Window);

            if (FstRun)
            {
                FstRun = false;
                // InitAsync is async void and not awaited, so activation returns before the web
                // view is ready.
                InitAsync();
            }
        }

        /// <summary>
        /// Makes the environment with its user data folder in the temp directory and the disk cache
        /// size switch. It then turns off accelerator keys and default context menus and hides the
        /// PDF toolbar's save, save-as, print, full-screen and more-settings buttons. Every failure
        /// is swallowed, leaving the window open without web content.
        /// </summary>
        private async void InitAsync()
        {
            try
            {
                string path = Path.GetTempPath();
                var options = new CoreWebView2EnvironmentOptions("--disk-cache-size=200");
                var env = await CoreWebView2Environment.CreateAsync(null, path, options);
                // Source is cleared before EnsureCoreWebView2Async so the view is initialized with
                // the environment made above.
                HTML_Viewer.Source = null;
                await HTML_Viewer.EnsureCoreWebView2Async(env);
                try
                {
                    HTML_Viewer.CoreWebView2.NewWindowRequested += CoreWebView2_NewWindowRequested;
                    HTML_Viewer.CoreWebView2.DownloadStarting += CoreWebView2_DownloadStarting;
                    HTML_Viewer.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                    HTML_Viewer.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                    HTML_Viewer.CoreWebView2.Settings.HiddenPdfToolbarItems = CoreWebView2PdfToolbarItems.Save | CoreWebView2PdfToolbarItems.SaveAs | CoreWebView2PdfToolbarItems.Print | CoreWebView2PdfToolbarItems.FullScreen | CoreWebView2PdfToolbarItems.MoreSettings;
                }
                catch
                {

                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// The download is neither cancelled nor marked handled, so it continues under default
        /// handling. This method only records it and listens for its state changes.
        /// </summary>
        private void CoreWebView2_DownloadStarting(object sender, CoreWebView2DownloadStartingEventArgs e)
        {
            try
            {
                HTML_Viewer.Visibility = Visibility.Visible;
                downloadOperation = e.DownloadOperation;
                Downloading_Path = e.ResultFilePath;
                downloadOperation.StateChanged += DownloadOperation_StateChanged;
            }
            catch
            {

            }
        }

        private void DownloadOperation_StateChanged(object sender, object e)
        {
            if (downloadOperation != null)
            {
                if (downloadOperation.State == CoreWebView2DownloadState.Completed)
                {
                    HTML_Viewer.CoreWebView2.Navigate(new Uri(Downloading_Path).AbsoluteUri);
                }
            }
        }

        private void CoreWebView2_NewWindowRequested(object sender, CoreWebView2NewWindowRequestedEventArgs e)
        {
            try
            {
                // Marking the request handled keeps popups inside this view, and the explicit
                // Navigate loads the requested address here.
                e.Handled = true;
                HTML_Viewer.CoreWebView2.Navigate(e.Uri.ToString());
            }
            catch
            {

            }
        }

        /// <summary>
        /// Navigation waits for this event. If initialization failed, CoreWebView2 is null and the
        /// thrown exception is swallowed.
        /// </summary>
        private void HTML_Viewer_CoreWebView2InitializationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs e)
        {
            try
            {
                WebReady = true;
                HTML_Viewer.CoreWebView2.Navigate(Web_Link);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Teardown order is blank page, dispose view, then Close. If any earlier step throws, the
        /// catch still calls Close.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            try
            {
                WebReady = false;
                HTML_Viewer.CoreWebView2.Navigate(@"about:blank");
                HTML_Viewer.Dispose();
                Close();
            }
            catch
            {
                Close();
            }
        }

        /// <summary>
        /// Same teardown as Window_Closed, started from the close button.
        /// </summary>
        private void closebutton_MouseDown_1(object sender, MouseButtonEventArgs e)
        {
            try
            {
                WebReady = false;
                HTML_Viewer.CoreWebView2.Navigate(@"about:blank");
                HTML_Viewer.Dispose();
                Close();
            }
            catch
            {
                Close();
            }
        }
    }
}
