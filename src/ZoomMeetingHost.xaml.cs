/*
 * Hosts a Zoom web meeting inside a WebView2 control, builds the join URL from a meeting ID or a
 * full join link, and drives the page with injected scripts. Those scripts hide invite, feedback
 * and reaction controls, fill in the user's name, click Join, and report meeting state back with
 * postMessage. The messages update _inMeeting, and an ended message or a post-meeting URL closes
 * the window. The close button first clicks Zoom's Leave button when _inMeeting is set.
 * ZoomMeetingLauncher creates the window owned by the main window and clears the main window's
 * Topmost flag, and Window_Closing sets it back.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Microsoft.Web.WebView2.Core;

namespace WelneNia
{
    /// <summary>
    /// Zoom Meeting Host Window
    /// Hosts Zoom meeting web client (zoom.us/wc/join/...) using WebView2
    /// </summary>
    public partial class ZoomMeetingHost : Window
    {
        /// <summary>
        /// Meeting number used in the web client URL; when it is blank, GetZoomJoinUrl falls back
        /// to the digits after "/j/" in _joinUrl.
        /// </summary>
        private string _meetingId;
        /// <summary>
        /// When blank, GetZoomJoinUrl takes the pwd query value from _joinUrl instead.
        /// </summary>
        private string _passcode;
        /// <summary>
        /// Inserted into the auto-join script as a JSON string literal, so quotes or backslashes in
        /// the name cannot break the JavaScript; null becomes an empty string.
        /// </summary>
        private string _userName;
        private string _sdkKey;
        private string _sdkSecret;
        private string _joinUrl; // Full join URL (optional, used if meetingId is empty)
        /// <summary>
        /// Overwritten by the IN_MEETING and NOT_IN_MEETING messages the page posts about every 1.5
        /// s, then read by the SourceChanged handler and BtnClose_Click.
        /// </summary>
        private bool _inMeeting = false; // Track if user was in a meeting

        /// <summary>
        /// Only stores the arguments; all browser setup happens later in Window_Loaded.
        /// </summary>
        public ZoomMeetingHost(string meetingId, string passcode, string userName, string sdkKey, string sdkSecret, string joinUrl)
        {
            // Creates the named controls (txtStatus, txtSubStatus, loadingPanel, zoomWebView) that
            // the later handlers use.
            InitializeComponent();
            _meetingId = meetingId;
            _passcode = passcode;
            _userName = userName;
            _sdkKey = sdkKey;
            _sdkSecret = sdkSecret;
            _joinUrl = joinUrl;
        }

        /// <summary>
        /// Exceptions from the awaited setup steps reach the catch below and show in the status
        /// text, but the event lambdas added here run after this method returns and are outside
        /// that try.
        /// </summary>
        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                txtStatus.Text = "Connecting to Zoom Meeting...";
                txtSubStatus.Text = "Loading...";

                // Initialize WebView2 environment
                string userDataFolder = System.IO.Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "WelneNiaZoom");

                // A dedicated data folder under LocalAppData keeps this browser profile apart from
                // other WebView2 hosts on the machine.
                var env = await CoreWebView2Environment.CreateAsync(null, userDataFolder);
                // CoreWebView2 is null until this completes, so every following line depends on
                // awaiting it first.
                await zoomWebView.EnsureCoreWebView2Async(env);

                // Turning off context menus, dev tools, page zoom and browser shortcut keys keeps
                // the user inside the meeting page.
                zoomWebView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                zoomWebView.CoreWebView2.Settings.AreDevToolsEnabled = false;
                zoomWebView.CoreWebView2.Settings.IsZoomControlEnabled = false;
                zoomWebView.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;

                // Handle popup windows inside the browser - open in same window
                zoomWebView.CoreWebView2.NewWindowRequested += (s, args) =>
                {
                    // Marking the request handled stops a separate browser window; the target
                    // loads in this same view instead, replacing the current page, unless it is
                    // empty or about:blank.
                    args.Handled = true;
                    if (!string.IsNullOrEmpty(args.Uri) && args.Uri != "about:blank")
                    {
                        zoomWebView.CoreWebView2.Navigate(args.Uri);
                    }
                };

                // Clear cache each time to force re-login with fresh user name
                await zoomWebView.CoreWebView2.Profile.ClearBrowsingDataAsync();

                // Inject CSS to hide Invite function (buttons/links only - safe)
                string hideCss = @"
                    (function() {
                        var style = document.createElement('style');
                        style.id = 'vc-hide-style';
                        style.textContent = 
                            'button[aria-label*=""Invite""], a[aria-label*=""Invite""], ' +
                            'button[aria-label*=""invite""], a[aria-label*=""invite""], ' +
                            'button[aria-label*=""React""], button[aria-label*=""react""], ' +
                            'button[aria-label*=""Feedback""], button[aria-label*=""feedback""], ' +
                            '.copy-url-container, .copy-invitation, ' +
                            '.participants-section-container__invite-btn, ' +
                            '[class*=""feedback""], [class*=""reaction""], ' +
                            '[class*=""meeting-info""], [class*=""invite-link""], [class*=""dial-in""] ' +
                            '{ display: none !important; }';
                        function addStyle() {
                            if (document.head) { document.head.appendChild(style); }
                            else { setTimeout(addStyle, 50); }
                        }
                        addStyle();
                    })();
                ";
                // Registered before any navigation so it runs in every new document, including
                // redirects. addStyle retries every 50 ms because document.head may not exist yet
                // when a document is created.
                await zoomWebView.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(hideCss);

                // Build Zoom web client URL
                string joinUrl = GetZoomJoinUrl();

                // Null comes back when neither a meeting ID nor "/j/" digits are available; the
                // method stops here with the loading panel still shown and the browser hidden.
                if (string.IsNullOrWhiteSpace(joinUrl))
                {
                    txtStatus.Text = "No meeting information available";
                    txtSubStatus.Text = "Missing meeting ID or join URL";
                    return;
                }

                // Navigate to Zoom web client
                loadingPanel.Visibility = Visibility.Collapsed;
                // The browser is shown before navigation so the user watches the Zoom page load.
                zoomWebView.Visibility = Visibility.Visible;

                // Inject JS to auto-fill name, auto-join, and hide unwanted UI after page loads
                zoomWebView.CoreWebView2.NavigationCompleted += async (s, args) =>
                {
                    // Runs after each completed navigation, so every new document gets its own
                    // copy. fillAndJoin first runs after 1 s, then retries every 500 ms for at
                    // most 40 attempts (about 20 s). It sets the value through the native input
                    // setter and fires input and change events so the page's own scripts register
                    // the name. After clicking Join it checks again 1.5 s later and retries if a
                    // text input is still present; those retries count toward the same 40.
                    string postScript = @"
                        (function() {
                            // ===== POINT 5: Auto-fill name and auto-join (skip joining page) =====
                            var joinAttempts = 0;
                            function fillAndJoin() {
                                joinAttempts++;
                                if (joinAttempts > 40) return; // stop after 20 sec

                                var nameInput = document.getElementById('inputname') || document.querySelector('input[type=""text""]');
                                if (nameInput) {
                                    var nativeInputValueSetter = Object.getOwnPropertyDescriptor(window.HTMLInputElement.prototype, 'value').set;
                                    nativeInputValueSetter.call(nameInput, " + System.Text.Json.JsonSerializer.Serialize(_userName ?? "") + @");
                                    nameInput.dispatchEvent(new Event('input', { bubbles: true }));
                                    nameInput.dispatchEvent(new Event('change', { bubbles: true }));

                                    // Try to find and click the join button
                                    var joinBtn = document.getElementById('joinBtn') 
                                        || document.querySelector('button.zm-btn--primary')
                                        || document.querySelector('button.btn-primary')
                                        || document.querySelector('.joinWindowBtn button')
                                        || document.querySelector('.footer button');

                                    // Also search by button text
                                    if (!joinBtn) {
                                        var btns = document.querySelectorAll('button');
                                        for (var i = 0; i < btns.length; i++) {
                                            var bt = (btns[i].innerText || '').trim().toLowerCase();
                                            if (bt === 'join' || bt === 'join now') { joinBtn = btns[i]; break; }
                                        }
                                    }

                                    if (joinBtn && !joinBtn.disabled) {
                                        joinBtn.click();
                                        // Verify if joined - if input still visible, retry
                                        setTimeout(function() {
                                            if (document.getElementById('inputname') || document.querySelector('input[type=""text""]')) {
                                                fillAndJoin();
                                            }
                                        }, 1500);
                                    } else {
                                        setTimeout(fillAndJoin, 500);
                                    }
                                } else {
                                    // No name input - maybe already in meeting or still loading
                                    setTimeout(fillAndJoin, 500);
                                }
                            }
                            setTimeout(fillAndJoin, 1000);

                            // ===== Hide unwanted elements - ONLY target buttons/links (safe) =====
                            function cleanupZoomUI() {
                                // Only hide specific buttons - don't touch div/span (breaks Zoom UI)
                                var btns = document.querySelectorAll('button, a');
                                btns.forEach(function(el) {
                                    var text = (el.innerText || el.textContent || '').toLowerCase().trim();
                                    var label = (el.getAttribute('aria-label') || '').toLowerCase();

                                    // Hide Invite / Copy link / Feedback / React buttons
                                    if ((label.includes('invite') || text === 'invite' || 
                                         text.includes('copy invite') || text.includes('copy invitation') ||
                                         label.includes('feedback') || text === 'feedback' ||
                                         label.includes('react') || text === 'react' || text === 'reactions') &&
                                        text.length < 30) {
                                        el.style.display = 'none';
                                    }
                                });

                                // Hide meeting ID/passcode ONLY in specific info containers (safe targeting)
                                var infoEls = document.querySelectorAll('[class*=""meeting-info""], [class*=""invite-link""], [class*=""dial-in""], [class*=""phone-call""]');
                                infoEls.forEach(function(el) { el.style.display = 'none'; });

                                // Track meeting state - check if Leave button exists
                                var inMeeting = false;
                                for (var i = 0; i < btns.length; i++) {
                                    var lt = (btns[i].innerText || '').trim().toLowerCase();
                                    var ll = (btns[i].getAttribute('aria-label') || '').toLowerCase();
                                    if (lt === 'leave' || ll.includes('leave')) { inMeeting = true; break; }
                                }
                                window.chrome.webview.postMessage(inMeeting ? 'IN_MEETING' : 'NOT_IN_MEETING');
                            }
                            setInterval(cleanupZoomUI, 1500);

                            // Monitor for meeting end/leave - check URL AND page content
                            setInterval(function() {
                                var href = window.location.href;
                                // Check URL for post-meeting redirect
                                if (href.includes('/postattendee') ||
                                    href.includes('/leave') ||
                                    href.includes('reason=ended') ||
                                    href.includes('reason=leave') ||
                                    href.includes('/aftermeeting')) {
                                    window.chrome.webview.postMessage('MEETING_ENDED');
                                    return;
                                }

                                // Check page content for post-leave messages
                                var bodyText = (document.body ? document.body.innerText : '').toLowerCase();
                                if (bodyText.includes('you have left the meeting') ||
                                    bodyText.includes('you left the meeting') ||
                                    bodyText.includes('the meeting has ended') ||
                                    bodyText.includes('this meeting has been ended') ||
                                    bodyText.includes('host has ended this meeting') ||
                                    bodyText.includes('meeting is over') ||
                                    (bodyText.includes('rejoin') && bodyText.includes('meeting'))) {
                                    window.chrome.webview.postMessage('MEETING_ENDED');
                                    return;
                                }

                                // Detect Zoom home/landing page (redirected after leave)
                                // Home page has 'Sign In', 'Sign Up', 'Join Meeting', 'Zoom Workplace'
                                if (window.__wasInMeeting &&
                                    (bodyText.includes('zoom workplace') ||
                                     (bodyText.includes('sign in') && bodyText.includes('join meeting')) ||
                                     bodyText.includes('download the zoom app'))) {
                                    window.chrome.webview.postMessage('MEETING_ENDED');
                                    return;
                                }

                                // If we WERE in meeting but now no Leave button exists -> left the meeting
                                var hasLeave = false;
                                var btns = document.querySelectorAll('button, a');
                                for (var i = 0; i < btns.length; i++) {
                                    var lt = (btns[i].innerText || '').trim().toLowerCase();
                                    var ll = (btns[i].getAttribute('aria-label') || '').toLowerCase();
                                    if (lt === 'leave' || ll.includes('leave')) { hasLeave = true; break; }
                                }
                                if (window.__wasInMeeting && !hasLeave) {
                                    window.chrome.webview.postMessage('MEETING_ENDED');
                                }
                                if (hasLeave) { window.__wasInMeeting = true; }
                            }, 1500);
                        })();
                    ";

                    // The monitor below posts MEETING_ENDED for post-meeting URLs or
                    // end-of-meeting text, and on the landing page once __wasInMeeting is set. It
                    // also posts it when a Leave button was seen earlier but is now gone.
                    // __wasInMeeting is set only after that check, so the first tick that finds
                    // Leave arms it and a later tick without Leave fires. cleanupZoomUI hides only
                    // short-labelled (under 30 characters) buttons and links.
                    try
                    {
                        // Errors are swallowed because an exception escaping an async void lambda
                        // would be rethrown on the dispatcher and could end the application.
                        await zoomWebView.CoreWebView2.ExecuteScriptAsync(postScript);
                    }
                    catch { }
                };

                // Listen for messages from the JS
                zoomWebView.CoreWebView2.WebMessageReceived += (s, args) =>
                {
                    // Every message the injected scripts post is a plain string, so the string
                    // form is enough here.
                    string msg = args.TryGetWebMessageAsString();
                    if (msg == "MEETING_ENDED")
                    {
                        // Dispatcher.Invoke runs Close on the window's thread, which raises
                        // Window_Closing.
                        this.Dispatcher.Invoke(() => this.Close());
                    }
                    else if (msg == "IN_MEETING")
                    {
                        // Replaced on every cleanupZoomUI tick, so this reflects the page's latest
                        // scan for a Leave button.
                        _inMeeting = true;
                    }
                    else if (msg == "NOT_IN_MEETING")
                    {
                        _inMeeting = false;
                    }
                };

                // Navigate to Zoom web client (auto-fill & auto-join handled via JS injection)
                zoomWebView.CoreWebView2.Navigate(joinUrl);

                // Detect meeting end via URL change (e.g. postattendee page, meeting ended page)
                zoomWebView.CoreWebView2.SourceChanged += (s, args) =>
                {
                    // Lower-casing makes these checks case-insensitive; the markers match the URL
                    // checks in the injected monitor, so either path can close the window.
                    string url = (zoomWebView.CoreWebView2.Source ?? "").ToLower();
                    // Common post-meeting URLs
                    if (url.Contains("/postattendee") ||
                        url.Contains("/leave") ||
                        url.Contains("/aftermeeting") ||
                        url.Contains("reason=ended") ||
                        url.Contains("reason=leave"))
                    {
                        // Returning skips the second check so Close is invoked only once for this
                        // change.
                        this.Dispatcher.Invoke(() => this.Close());
                        return;
                    }
                    // If we were in a meeting and now navigating back to wc/join home page = left
                    if (_inMeeting && !url.Contains("/wc/"))
                    {
                        // For example, after being in a meeting under a "/wc/" address, a redirect
                        // to the Zoom home page has no "/wc/" and closes the window.
                        this.Dispatcher.Invoke(() => this.Close());
                    }
                };
            }
            catch (Exception ex)
            {
                // Only failures in the awaited setup steps land here, and the message is shown in
                // place of the loading text.
                txtStatus.Text = "Error loading Zoom";
                txtSubStatus.Text = ex.Message;
            }
        }

        /// <summary>
        /// Build Zoom web client join URL from meeting ID or extract from joinUrl
        /// Format: https://zoom.us/wc/join/{meetingNumber}?pwd={passcode}
        /// </summary>
        private string GetZoomJoinUrl()
        {
            string meetingNumber = _meetingId;

            // If meeting ID is empty, try to extract from _joinUrl
            // Pattern: https://zoom.us/j/{meetingNumber} or https://zoom.us/j/{meetingNumber}?pwd={passcode}
            if (string.IsNullOrWhiteSpace(meetingNumber) && !string.IsNullOrWhiteSpace(_joinUrl))
            {
                // Matches only digits directly after "/j/"; links in other path formats leave
                // meetingNumber blank.
                var match = System.Text.RegularExpressions.Regex.Match(_joinUrl, @"/j/(\d+)");
                if (match.Success)
                {
                    meetingNumber = match.Groups[1].Value;
                }
            }

            if (string.IsNullOrWhiteSpace(meetingNumber))
            {
                // Null tells Window_Loaded to show the "No meeting information" status.
                return null;
            }

            // Get passcode
            string pwd = _passcode;
            if (string.IsNullOrWhiteSpace(pwd) && !string.IsNullOrWhiteSpace(_joinUrl))
            {
                // Captures up to the next "&" or the end, so the example link yields "abc". An
                // explicit _passcode always takes priority over the link.
                var pwdMatch = System.Text.RegularExpressions.Regex.Match(_joinUrl, @"[?&]pwd=([^&]+)");
                if (pwdMatch.Success)
                {
                    pwd = pwdMatch.Groups[1].Value;
                }
            }

            // Zoom web client URL format
            string url = $"https://zoom.us/wc/join/{meetingNumber}";
            if (!string.IsNullOrWhiteSpace(pwd))
            {
                // The passcode is appended as captured, without further encoding.
                url += $"?pwd={pwd}";
            }

            return url;
        }

        /// <summary>
        /// When _inMeeting is set, Leave is clicked in the page before the window closes, so Zoom
        /// gets a proper exit instead of just unloading the page.
        /// </summary>
        private async void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // If user was in a meeting, click Leave button first to properly leave
            if (_inMeeting)
            {
                try
                {
                    // Clicks the first button or link whose text is "leave" or whose aria-label
                    // contains "leave", then after 400 ms clicks the first confirm button reading
                    // "leave meeting" or "leave".
                    string leaveScript = @"
                        (function() {
                            var btns = document.querySelectorAll('button, a');
                            for (var i = 0; i < btns.length; i++) {
                                var t = (btns[i].innerText || '').trim().toLowerCase();
                                var l = (btns[i].getAttribute('aria-label') || '').toLowerCase();
                                if (t === 'leave' || l.includes('leave')) {
                                    btns[i].click();
                                    // After clicking Leave, click the confirm 'Leave Meeting' button
                                    setTimeout(function() {
                                        var confirmBtns = document.querySelectorAll('button, a');
                                        for (var j = 0; j < confirmBtns.length; j++) {
                                            var ct = (confirmBtns[j].innerText || '').trim().toLowerCase();
                                            if (ct === 'leave meeting' || ct === 'leave') {
                                                confirmBtns[j].click();
                                                break;
                                            }
                                        }
                                    }, 400);
                                    break;
                                }
                            }
                        })();
                    ";
                    // Any script failure is ignored and the window still closes below.
                    await zoomWebView.CoreWebView2.ExecuteScriptAsync(leaveScript);
                    // The 1.5 s delay covers the 400 ms confirm step before Window_Closing unloads
                    // and disposes the browser; the page's own monitor may close the window
                    // sooner.
                    await Task.Delay(1500); // Wait for leave to complete
                }
                catch { }

                // Close the host window
                this.Close();
            }
            else
            {
                // Not in meeting yet, just close
                this.Close();
            }
        }

        /// <summary>
        /// Each cleanup step has its own try, so a failure in one does not skip the next, and the
        /// owner's Topmost is restored last.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Navigate to about:blank to properly close Zoom session
                // This ensures the "Leave Meeting" button works on next open
                if (zoomWebView?.CoreWebView2 != null)
                {
                    // Loading about:blank unloads the Zoom page before the control is disposed.
                    zoomWebView.CoreWebView2.Navigate("about:blank");
                }
            }
            catch { }

            try
            {
                // After disposal the control's CoreWebView2 can no longer be used.
                zoomWebView?.Dispose();
            }
            catch { }

            // Undoes the Topmost = false set in LaunchMeeting; it always sets true, whatever the
            // owner's value was before.
            if (Owner != null)
            {
                Owner.Topmost = true;
            }
        }
    }

    /// <summary>
    /// Zoom Meeting Launcher Helper
    /// </summary>
    public static class ZoomMeetingLauncher
    {
        /// <summary>
        /// Ends every process named ZoomMeeting. Because the loop is inside one try, the first Kill
        /// that throws stops the remaining kills silently.
        /// </summary>
        public static void KillZoomMeeting()
        {
            try
            {
                // Kill any existing ZoomMeeting.exe just in case
                var procs = System.Diagnostics.Process.GetProcessesByName("ZoomMeeting");
                foreach (var p in procs)
                {
                    p.Kill();
                }
            }
            catch { }
        }

        /// <summary>
        /// Checks the application folder, then a ZoomMeeting subfolder, and returns the first path
        /// that exists.
        /// </summary>
        public static string GetZoomExePath()
        {
            string[] possiblePaths = new[]
            {
                System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZoomMeeting.exe"),
                System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZoomMeeting", "ZoomMeeting.exe")
            };

            foreach (string path in possiblePaths)
            {
                if (System.IO.File.Exists(path))
                    return path;
            }

            // When neither file exists the first candidate is still returned, so callers must
            // check that the file exists themselves.
            return possiblePaths[0];
        }

        public static bool IsAvailable()
        {
            // Always true, since meetings open in the WebView2 window rather than an external
            // program.
            return true; // WebView2 based, always available
        }

        /// <summary>
        /// Only meetingId, passcode, userName, zoomAccessKey, zoomSecretKey and joinUrl reach the
        /// window, with zoomAccessKey and zoomSecretKey filling its sdkKey and sdkSecret slots.
        /// Null arguments become empty strings, and a null name becomes "User".
        /// </summary>
        public static bool LaunchMeeting(string meetingId, string passcode, string sdkToken, string userName,
            string sdkKey = "", string zakToken = "", string zoomAccessKey = "", string zoomSecretKey = "", string joinUrl = "")
        {
            try
            {
                var host = new ZoomMeetingHost(
                    meetingId ?? "",
                    passcode ?? "",
                    userName ?? "User",
                    zoomAccessKey ?? "",
                    zoomSecretKey ?? "",
                    joinUrl ?? ""
                );

                // Making the main window the owner keeps the host above it; its Topmost flag is
                // cleared so it cannot cover the host.
                var currentWindow = Application.Current.MainWindow;
                if (currentWindow != null)
                {
                    host.Owner = currentWindow;
                    currentWindow.Topmost = false;
                }

                // Show is non-modal and returns at once, so true means the window opened, not that
                // the meeting was joined.
                host.Show();
                host.Activate();

                return true;
            }
            catch (Exception ex)
            {
                // Construction or display failures are reported to the user here, and false is
                // returned instead of throwing.
                System.Windows.MessageBox.Show(
                    $"Failed to launch Zoom Meeting: {ex.Message}",
                    "Zoom Meeting Error",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
                return false;
            }
        }
    }
}
