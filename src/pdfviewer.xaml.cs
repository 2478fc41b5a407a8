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
                    // The PDF is answered from memory for one fixed address, so nothing is written to
                    // disk and its size is not bound by NavigateToString's 2 MB limit.
                    const string Pdf_Url = "https://welnenia.offline/document.pdf";
                    pdfwebview.CoreWebView2.AddWebResourceRequestedFilter(Pdf_Url, CoreWebView2WebResourceContext.All, CoreWebView2WebResourceRequestSourceKinds.All);
                    pdfwebview.CoreWebView2.WebResourceRequested += (s, e) => e.Response = webView2Environment.CreateWebResourceResponse(
                        new MemoryStream(data, false), 200, "OK", "Content-Type: application/pdf\nCache-Control: no-store");
                    pdfwebview.CoreWebView2.Navigate(Pdf_Url);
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
