/*
 * Hosts a WebView2 browser that opens a given link under a title. On the first Loaded event it
 * starts creating a browser environment that uses the temp folder for user data. It then pumps
 * messages in Wait until WebReady is set, either by the initialization-completed handler or by a
 * failed setup. A successful initialization navigates to the link. Popup requests are redirected
 * into the same view, each finished page has its context menu disabled, and all key presses are
 * swallowed.
 */
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace WelneNia.Controls
{
    public partial class Web_Link_Viewer_Control : UserControl
    {        
        /// <summary>
        /// Set in the initialization-completed handler, or when setup fails. Wait spins until then.
        /// </summary>
        private bool WebReady = false;

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.FstRun)
            {
                this.FstRun = false;
                this.InitAsync();
                // Pumps messages with WinForms DoEvents and returns only once WebReady is true. If
                // setup throws before initialization completes, WebReady is still set so the loop ends.
                this.Wait();
            }           
        }
        /// <summary>
        /// Loaded can fire again when the control re-enters the visual tree, and this flag keeps
        /// initialization to one run.
        /// </summary>
        private bool FstRun = true;
        private void Wait()
        {
            while (!this.WebReady)
                System.Windows.Forms.Application.DoEvents();
        }

        private async void InitAsync()
		{
   
			try
			{
				string folder = Path.GetTempPath();
				// Passes a disk-cache-size switch to the browser process, with no language, no
				// target version, single sign-on off and no custom schemes.
				CoreWebView2EnvironmentOptions options = new CoreWebView2EnvironmentOptions("--disk-cache-size=200", null, null, false, (List<CoreWebView2CustomSchemeRegistration>)null);
				// A null browser folder selects the installed WebView2 runtime, and the temp path
				// becomes the user data folder.
				CoreWebView2Environment coreWebView2Environment = await CoreWebView2Environment.CreateAsync(null, folder, options);
				this.HTML_Viewer.Source = (Uri)null;
				await this.HTML_Viewer.EnsureCoreWebView2Async(coreWebView2Environment);
				try
				{
					this.HTML_Viewer.CoreWebView2.NewWindowRequested += new EventHandler<CoreWebView2NewWindowRequestedEventArgs>(this.CoreWebView2_NewWindowRequested);
				}
				catch
				{
				}

			}
            catch
			{
				// Any setup failure still releases Wait. On success, only the
				// initialization-completed handler sets WebReady.
				this.WebReady = true;
			}
		}
		private string Web_Link = "";

		private void CoreWebView2_NewWindowRequested(object sender, CoreWebView2NewWindowRequestedEventArgs e)
		{
			try
			{
				// Marking the request handled stops a new window from opening, and the target then
				// loads in this viewer instead.
				e.Handled = true;
				this.HTML_Viewer.CoreWebView2.Navigate(e.Uri.ToString());

			}
			catch
			{

			}
		}

		public Web_Link_Viewer_Control(string Title, string Web_Link)
        {
            this.InitializeComponent();
            this.Web_Link = Web_Link;
            this.Title.Text = Title;
        }

        private void HTML_Viewer_NavigationCompleted(
          object sender,
          CoreWebView2NavigationCompletedEventArgs e)
        {
            WebView2 htmlViewer = this.HTML_Viewer;
            // The script runs after every completed navigation, so each newly loaded page also has
            // right-click suppressed.
            htmlViewer.CoreWebView2.ExecuteScriptAsync("window.addEventListener('contextmenu', window => {window.preventDefault();});");
        }

        private void HTML_Viewer_CoreWebView2InitializationCompleted(
          object sender,
          CoreWebView2InitializationCompletedEventArgs e)
        {
            // WebReady is set before the success check so Wait ends even when initialization
            // failed. In that case nothing is navigated.
            this.WebReady = true;
            if (e.IsSuccess)
                this.HTML_Viewer.CoreWebView2.Navigate(this.Web_Link);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // The viewer is navigated to a blank page before disposal, so the current page is
            // unloaded first.
            this.HTML_Viewer.CoreWebView2.Navigate("about:blank");
            this.HTML_Viewer.Dispose();
        }

        /// <summary>
        /// Every key is marked handled at the preview stage, so no keystroke reaches the web page.
        /// </summary>
        private void HTML_Viewer_PreviewKeyDown(object sender, KeyEventArgs e) => e.Handled = true;
    }
}
