using System;
using System.IO;
using System.Windows;
using Microsoft.Web.WebView2.Core;
using System.Windows.Forms;
using System.Windows.Controls;

namespace WelneNia
{
    public partial class pdfviewer : Window
    {
        /// <summary>
        /// InitAsync is async void, so the constructor returns before the view is ready. Failures
        /// surface only as a message box.
        /// </summary>
        public pdfviewer(byte[] data)
        {
            InitializeComponent();
            InitAsync(data);
        }

        private async void InitAsync(byte[] data)
        {
            try
            {
                string Temp_Path = Path.GetTempPath();
                var options = new CoreWebView2EnvironmentOptions(
     "--disk-cache-size=200" // Set disk cache size
 );


                // Initialize WebView2 with cache settings
                CoreWebView2Environment webView2Environment = await CoreWebView2Environment.CreateAsync(
                    browserExecutableFolder: null,
                    userDataFolder: Temp_Path, // Set user data folder
                    options: options // Provide cache settings
                );
                await pdfwebview.EnsureCoreWebView2Async(webView2Environment);
                if (pdfwebview.CoreWebView2 != null)
                {
                    pdfwebview.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                    pdfwebview.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                    pdfwebview.CoreWebView2.Settings.HiddenPdfToolbarItems = CoreWebView2PdfToolbarItems.Save | CoreWebView2PdfToolbarItems.Print | CoreWebView2PdfToolbarItems.SaveAs | CoreWebView2PdfToolbarItems.FullScreen | CoreWebView2PdfToolbarItems.MoreSettings;
                    // A null array makes this throw, which is caught below and shown as an error.
                    // Base64 grows the data by a third; for example, 3 MB of PDF becomes a 4 MB
                    // string.
                    string base64data = Convert.ToBase64String(data);
                    // The whole PDF is inlined as a data URL, so nothing is written to disk or
                    // fetched again.
                    string iframeHtmlString = "<iframe src='data:application/pdf;base64," + base64data + "' width='100%' height='100%'></iframe>";

                    pdfwebview.CoreWebView2.NavigateToString(iframeHtmlString);
                }
                else
                {
                    // Inside namespace WelneNia, this resolves to the themed WelneNia.MessageBox,
                    // not the WPF or Windows Forms one.
                    MessageBox.Show("CoreWebView2 is null. WebView2 might not be initialized properly.", "", MessageBoxButton.OK);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred: " + ex.Message, "", MessageBoxButton.OK);
            }
        }
    }
}
