/*
 * Handles dashboard actions on the selected resource, with a near-identical method pair for each
 * of two sources: the stream selection (Current_Selected_Stream) and the folder selection
 * (Current_Selected_folder). An answer upload starts in a button handler that checks the deadline
 * and lets the user pick a PDF. It then runs through a loading worker that uploads the file to S3
 * and caches a local copy, and ends with an API call that records the URL and marks the resource
 * attempted. The other methods open test, image, HTML, web-link and video viewers from the same
 * selections. The shared fields filePath, TestId and App.upload_check carry state between these
 * steps, so filePath must be set before the worker starts.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.IO;
using System.Web;
using Newtonsoft.Json;
using Amazon.S3.Transfer;
using Amazon.S3;
using Amazon.CognitoIdentity;
using Amazon;
using WelneNia.Controls;
using WelneNia.Models;
using System.Net;
using Application = System.Windows.Application;
using Microsoft.Win32;

namespace WelneNia
{
    public partial class Dashboard_Window : Window
    {
        #region Subjective_Test_Series_Controls_Upload_Answer
        /// <summary>
        /// Click handler for the subjective-test window's answer button when the test came from the
        /// stream selection. The button's Content decides the mode: "Upload" starts a new upload
        /// after the permission and deadline checks, and any other content opens the answer already
        /// given.
        /// </summary>
        private void Subjective_Test_Series_Controls_Upload_Answer(object? sender, EventArgs e)
        {
            // The selection is read once at click time, and every later check in this handler uses
            // this same object.
            var course_content = Current_Selected_Stream;

            var button_item = sender as Button;
            // Content is an object, so this comparison is a reference check against the string
            // literal, not a text comparison.
            if (button_item.Content == "Upload")
            {
                // The server sends upload_allowed as text, and only the exact value "1" allows
                // uploading; any other value, including null, shows the refusal message below.
                if (course_content.upload_allowed == "1")
                {
                    DateTime nowUTC = DateTime.Now;
                    nowUTC = nowUTC.ToUniversalTime();
                    DateTime unixUTC = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    // Gets the current time as milliseconds since the Unix epoch in UTC, so it can
                    // be compared with end_date, which is stored in seconds.
                    var UnixMilliseconds_nowUTC = (nowUTC - unixUTC).TotalMilliseconds;
                    // end_date is in seconds, so it is multiplied by 1000 before the compare. For
                    // example, end_date "1700000000" gives 1,700,000,000,000 ms, and uploading is
                    // allowed only while now is strictly below that. long.Parse throws if end_date
                    // is empty or not numeric.
                    if (UnixMilliseconds_nowUTC < (long.Parse(course_content.end_date) * 1000))
                    {
                        OpenFileDialog openFileDialog = new OpenFileDialog();
                        openFileDialog.Filter = "PDF files (*.pdf)|*.pdf";
                        openFileDialog.Title = "Select a PDF file";

                        // ShowDialog returns a nullable bool, so it is compared with true: both
                        // Cancel (false) and null fall through to the else branch.
                        if (openFileDialog.ShowDialog() == true)
                        {
                            // The chosen path goes into the shared filePath field, because the
                            // DoWork handler and the S3 upload read the path from there rather
                            // than from their arguments.
                            filePath = openFileDialog.FileName;
                            // The worker window shows progress while the handlers attached below
                            // do the upload. Its ShowDialog blocks this handler until the work
                            // completes.
                            var obj = new LoadingBackgroundWorker(filePath,this);
                            obj.Owner = this;
                            // The stream variant of DoWork is attached here; it reports back to
                            // the stream selection, while the folder handler attaches the folder
                            // variant.
                            obj.DoWork += Upload_Answer_From_Local_DoWork;
                            obj.RunWorkerComplete += Upload_Answer_From_Local_RunWorkerComplete;
                            obj.ShowDialog();
                        }
                        else
                        {
                            // Cancelling the file picker puts the button back into upload mode so
                            // the user can try again.
                            button_item.Content = "Upload";
                            button_item.Tag = "Upload";
                        }
                    }
                    else
                    {
                        MessageBox.Show("You can't Upload Now , Exam time Expire.", "Information", MessageBoxButton.OK);
                    }
                }
                else
                {
                    MessageBox.Show("You can't Upload Now", "Information", MessageBoxButton.OK);
                }
                // The upload branch returns here, so the App.upload_check assignment at the end of
                // this method runs only for the view branch; during an upload the flag is set by
                // the upload methods.
                return;
            }
            else
            {
                // An empty answers_by_student value, or "0", means the server has no answer URL,
                // so the copy cached on this machine by an earlier upload is shown instead.
                if (string.IsNullOrEmpty(course_content.answers_by_student) || course_content.answers_by_student == "0")
                {
                    // This path matches the file the S3 upload downloads into, keyed only by
                    // TestId. A later upload for the same test overwrites it.
                    local_url = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\CacheData\\subjective_test_" + TestId + ".pdf";
                    if (File.Exists(local_url) == true)
                    {
                        // The last argument is false for a local file and true for the server URL
                        // in the else branch; both calls pass the title through unchanged.
                        var Aw = new Web_Link_Viewer(course_content.title, local_url, false) { Topmost = true };
                        // The dashboard drops Topmost while the child dialog is open so the dialog
                        // can sit above it, then gets it back once ShowDialog returns.
                        this.Topmost = false;
                        Aw.Owner = this;
                        Aw.ShowDialog();
                        this.Topmost = true;
                    }
                }
                else
                {
                    // A stored answer exists, so its server URL is opened directly and the local
                    // cache is not used.
                    var Aw = new Web_Link_Viewer(course_content.title, course_content.answers_by_student, true) { Topmost = true };
                    this.Topmost = false;
                    Aw.Owner = this;
                    Aw.ShowDialog();
                    this.Topmost = true;
                }
            }
            // Reached only after the view branch; a view always leaves the flag true.
            App.upload_check = true;
        }
        #endregion

        #region Subjective_Test_Series_Controls_Upload_Answer_Folder
        /// <summary>
        /// Folder counterpart of the stream upload handler, with the same deadline check and modes.
        /// It reads Current_Selected_folder and attaches the folder DoWork, so the API result
        /// updates the folder resource.
        /// </summary>
        private void Subjective_Test_Series_Controls_Upload_Answer_Folder(object? sender, EventArgs e)
        {
            // Reading Current_Selected_folder ties this handler to content opened from a folder; a
            // stream selection is not consulted.
            var course_content = Current_Selected_folder;

            var button_item = sender as Button;
            if (button_item.Content == "Upload")
            {
                if (course_content.upload_allowed == "1")
                {
                    DateTime nowUTC = DateTime.Now;
                    nowUTC = nowUTC.ToUniversalTime();
                    DateTime unixUTC = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    var UnixMilliseconds_nowUTC = (nowUTC - unixUTC).TotalMilliseconds;
                    if (UnixMilliseconds_nowUTC < (long.Parse(course_content.end_date) * 1000))
                    {
                        OpenFileDialog openFileDialog = new OpenFileDialog();
                        openFileDialog.Filter = "PDF files (*.pdf)|*.pdf";
                        openFileDialog.Title = "Select a PDF file";

                        if (openFileDialog.ShowDialog() == true)
                        {
                            filePath = openFileDialog.FileName;
                            var obj = new LoadingBackgroundWorker(filePath,this);
                            obj.Owner = this;
                            obj.DoWork += Upload_Answer_From_Local_Folder_DoWork;
                            obj.RunWorkerComplete += Upload_Answer_From_Local_RunWorkerComplete;
                            obj.ShowDialog();
                        }
                        else
                        {
                            button_item.Content = "Upload";
                            button_item.Tag = "Upload";
                        }
                    }
                    else
                    {
                        MessageBox.Show("You can't Upload Now , Exam time Expire.", "Information", MessageBoxButton.OK);
                    }
                }
                else
                {
                    MessageBox.Show("You can't Upload Now", "Information", MessageBoxButton.OK);
                }
                return;
            }
            else
            {
                if (string.IsNullOrEmpty(course_content.answers_by_student) || course_content.answers_by_student == "0")
                {
                    local_url = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\CacheData\\subjective_test_" + TestId + ".pdf";
                    if (File.Exists(local_url) == true)
                    {
                        var Aw = new Web_Link_Viewer(course_content.title, local_url, false) { Topmost = true };
                        this.Topmost = false;
                        Aw.Owner = this;
                        Aw.ShowDialog();
                        this.Topmost = true;
                    }
                }
                else
                {
                    var Aw = new Web_Link_Viewer(course_content.title, course_content.answers_by_student, true) { Topmost = true };
                    this.Topmost = false;
                    Aw.Owner = this;
                    Aw.ShowDialog();
                    this.Topmost = true;
                }
            }
            App.upload_check = true;
        }
        #endregion

        #region Upload_Answer_From_Local_DoWork
        /// <summary>
        /// DoWork handler for a stream upload. It takes the path from the filePath field and puts
        /// the resulting URL, or null on failure, into e.Result.
        /// </summary>
        private void Upload_Answer_From_Local_DoWork(object? sender, DoWorkEventArgs e)
        {
            // Copied into a local variable so the value checked below is the same one passed to
            // the upload, even if filePath changes meanwhile.
            var localfilePath = filePath;
            var toUpload = e.Argument;

            // With no path nothing is uploaded and e.Result stays null.
            if (!string.IsNullOrEmpty(localfilePath))
            {
                // GetAwaiter().GetResult() blocks the worker's thread until the whole upload,
                // download and API call chain finishes, and it throws the original exception
                // instead of an AggregateException. Failures inside the upload are already caught
                // there and come back as null.
                string S3_URL = UploadFileToS3Async(localfilePath).GetAwaiter().GetResult();
                e.Result = S3_URL;
            }
        }
        #endregion

        #region Upload_Answer_From_Local_Folder_DoWork
        /// <summary>
        /// DoWork handler for a folder upload, the same as the stream version except that it calls
        /// the folder upload chain, which updates Current_Selected_folder.
        /// </summary>
        private void Upload_Answer_From_Local_Folder_DoWork(object? sender, DoWorkEventArgs e)
        {
            var localfilePath = filePath;
            var toUpload = e.Argument;

            if (!string.IsNullOrEmpty(localfilePath))
            {
                // Blocks until the folder upload chain finishes; a null result means it already
                // showed a failure message.
                string S3_URL = UploadFileToS3_FolderAsync(localfilePath).GetAwaiter().GetResult();
                e.Result = S3_URL;
            }
        }
        #endregion

        #region UploadFileToS3Async
        /// <summary>
        /// Uploads the chosen PDF to S3 with Cognito credentials and returns the public URL built
        /// from the CloudFront host. Before returning it also saves a copy to the local cache and
        /// records the URL with the API. It returns null when offline or when any step throws.
        /// </summary>
        public async Task<string> UploadFileToS3Async(string file)
        {
            // The offline message goes through the dispatcher because this method can run off the
            // UI thread, where MessageBox cannot be shown directly.
            if (!Helper.Check_Internet_Connection())
            {
                Application.Current.Dispatcher.Invoke(() => MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information", MessageBoxButton.OK));
                // Returning null here skips the S3 call and leaves App.upload_check unchanged.
                return null;
            }

            // Region, bucket and identity pool all come from App.clientdetails, so a missing value
            // there surfaces as an exception that the catch blocks below turn into "Answer Not
            // Uploaded".
            var region = App.clientdetails.S3_Region;
            var bucket = App.clientdetails.Bucket_Name;
            var poolId = App.clientdetails.Cognito_ID;

            // The key groups uploads by app, user and test, and a millisecond timestamp keeps each
            // one unique. For example, app A, user 12, test 7 and time 1700000000123 give
            // "A/subjective_test_doc_user/12/7/12_1700000000123_pdf.pdf".
            string key = $"{App.clientdetails.appid}/subjective_test_doc_user/{User_Profile_Details.id}/{TestId}/{User_Profile_Details.id}_{DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()}_pdf.pdf";

            try
            {
                // Cognito identity-pool credentials are resolved by the SDK when the client first
                // needs them, so a bad pool ID fails inside UploadAsync, not on this line.
                var credentials = new CognitoAWSCredentials(poolId, region);
                // The client is disposed when the block ends, after the upload, download and API
                // call inside it have finished.
                using (var s3Client = new AmazonS3Client(credentials, region))
                {
                    var transferUtility = new TransferUtility(s3Client);

                    // The file sent is the one named by the filePath field. ContentType is set so
                    // the object is served as a PDF.
                    var request = new TransferUtilityUploadRequest
                    {
                        BucketName = bucket,
                        Key = key,
                        FilePath = filePath,
                        ContentType = "application/pdf"
                    };

                    // TransferUtility picks single or multipart upload by file size. Only after
                    // this succeeds are the download and API call attempted.
                    await transferUtility.UploadAsync(request);

                    string cloudfrontURL = App.clientdetails.CloudFront_URL;
                    string newUrl = "https://" + cloudfrontURL + "/" + key;
                    // The same cache path that the view branch of the upload handler opens when
                    // the server has no answer URL.
                    string downloadFile = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\CacheData\\subjective_test_" + TestId + ".pdf";
                    using (WebClient client = new WebClient())
                    {
                        // A synchronous download of the file just uploaded into the cache. If it
                        // throws, the general catch below reports the upload as failed even though
                        // the S3 object already exists.
                        client.DownloadFile(newUrl, downloadFile);
                    }
                    // The URL is recorded with the API only after the cache copy is saved. That
                    // call shows its own success or failure message and sets attempt and
                    // App.upload_check.
                    await UploadAnswerFromLocalAsync(newUrl);
                    return newUrl;
                }
            }
            catch (AmazonS3Exception)
            {
                // S3 errors are caught first only to separate them from the general catch; both
                // report the same message, clear App.upload_check and return null.
                Application.Current.Dispatcher.Invoke(() => MessageBox.Show("Answer Not Uploaded"));
                App.upload_check = false;
                return null;
            }
            catch (Exception)
            {
                // Any other failure, including network, download or API errors, is handled the
                // same way as an S3 error.
                Application.Current.Dispatcher.Invoke(() => MessageBox.Show("Answer Not Uploaded"));
                App.upload_check = false;
                return null;
            }
        }
        #endregion

        #region UploadFileToS3_FolderAsync
        /// <summary>
        /// Folder counterpart of the S3 upload, using the same key format and cache path. It
        /// differs only in that the final API call updates Current_Selected_folder.
        /// </summary>
        public async Task<string> UploadFileToS3_FolderAsync(string file)
        {
            if (!Helper.Check_Internet_Connection())
            {
                Application.Current.Dispatcher.Invoke(() => MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information", MessageBoxButton.OK));
                return null;
            }

            var region = App.clientdetails.S3_Region;
            var bucket = App.clientdetails.Bucket_Name;
            var poolId = App.clientdetails.Cognito_ID;

            // The key layout is the same as for stream uploads, so a stream answer and a folder
            // answer for one test land under the same user and test prefix.
            string key = $"{App.clientdetails.appid}/subjective_test_doc_user/{User_Profile_Details.id}/{TestId}/{User_Profile_Details.id}_{DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()}_pdf.pdf";

            try
            {
                var credentials = new CognitoAWSCredentials(poolId, region);
                using (var s3Client = new AmazonS3Client(credentials, region))
                {
                    var transferUtility = new TransferUtility(s3Client);

                    var request = new TransferUtilityUploadRequest
                    {
                        BucketName = bucket,
                        Key = key,
                        FilePath = filePath,
                        ContentType = "application/pdf"
                    };

                    await transferUtility.UploadAsync(request);

                    string cloudfrontURL = App.clientdetails.CloudFront_URL;
                    string newUrl = "https://" + cloudfrontURL + "/" + key;
                    string downloadFile = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\CacheData\\subjective_test_" + TestId + ".pdf";
                    using (WebClient client = new WebClient())
                    {
                        // Saves over the same cache file the stream path uses, since the path
                        // depends only on TestId.
                        client.DownloadFile(newUrl, downloadFile);
                    }
                    // Records the URL against the folder selection instead of the stream
                    // selection.
                    await UploadAnswerFromLocal_FolderAsync(newUrl);
                    return newUrl;
                }
            }
            catch (AmazonS3Exception)
            {
                Application.Current.Dispatcher.Invoke(() => MessageBox.Show("Answer Not Uploaded"));
                App.upload_check = false;
                return null;
            }
            catch (Exception)
            {
                Application.Current.Dispatcher.Invoke(() => MessageBox.Show("Answer Not Uploaded"));
                App.upload_check = false;
                return null;
            }
        }
        #endregion

        #region UploadAnswerFromLocalAsync
        /// <summary>
        /// Sends the uploaded URL to Subjective_test_api on a thread-pool thread. It then shows the
        /// server message on the UI thread and sets the resource's attempt flag and
        /// App.upload_check from the response status.
        /// </summary>
        private async Task UploadAnswerFromLocalAsync(string newUrl)
        {
            // Task.Run moves the blocking API call off the current thread, and awaiting it lets
            // the upload method finish only after the result has been applied.
            await Task.Run(() =>
            {
                API_Response res = new API_Response();
                var course_id = Course_Details.course_detail.id;
                // The selection is captured inside the task, so it is the Current_Selected_Stream
                // at the time the API call runs.
                var Current_Selected_Resource = Current_Selected_Stream;

                // The course, uploaded URL, test and user IDs together identify the answer on the
                // server.
                res = API_Manager.Subjective_test_api(course_id, newUrl, TestId, User_Profile_Details.id);

                // Dispatcher.Invoke runs the message box and the model updates on the UI thread
                // and waits for them to finish, so the task does not complete before they do.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (res.status)
                    {
                        MessageBox.Show(res.message, "Information", MessageBoxButton.OK);
                        // attempt is text, and "1" marks the resource as attempted.
                        Current_Selected_Resource.attempt = "1";
                        App.upload_check = true;
                    }
                    else
                    {
                        MessageBox.Show(res.message);
                        // A rejected answer resets attempt to "0", even if the file reached S3 and
                        // the cache.
                        Current_Selected_Resource.attempt = "0";
                        App.upload_check = false;
                    }
                });
            });
        }
        #endregion

        #region UploadAnswerFromLocal_FolderAsync
        /// <summary>
        /// Same as the stream version, but it applies the result to Current_Selected_folder.
        /// </summary>
        private async Task UploadAnswerFromLocal_FolderAsync(string newUrl)
        {
            await Task.Run(() =>
            {
                API_Response res = new API_Response();
                var course_id = Course_Details.course_detail.id;
                // Captured inside the task, so it reflects the folder selection when the API call
                // runs.
                var Current_Selected_Resource = Current_Selected_folder;

                res = API_Manager.Subjective_test_api(course_id, newUrl, TestId, User_Profile_Details.id);

                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (res.status)
                    {
                        MessageBox.Show(res.message, "Information", MessageBoxButton.OK);
                        Current_Selected_Resource.attempt = "1";
                        App.upload_check = true;
                    }
                    else
                    {
                        MessageBox.Show(res.message);
                        Current_Selected_Resource.attempt = "0";
                        App.upload_check = false;
                    }
                });
            });
        }
        #endregion

        #region Upload_Answer_From_Local_RunWorkerComplete
        /// <summary>
        /// No work is needed on completion, because the upload methods already show their own
        /// messages and set App.upload_check. Both upload handlers attach this handler.
        /// </summary>
        private void Upload_Answer_From_Local_RunWorkerComplete(object? sender, RunWorkerCompletedEventArgs e)
        {
        }
        #endregion
        #region Open_Test_Series_From_My_Folder
        /// <summary>
        /// Opens a test from the folder selection. For a subjective test (file_type "st") it shows
        /// Subjective_Test_Series_Controls; any other type gets Test_Series_Controls. Either opens
        /// only once start_date has passed, and a test that has not started yet shows its start
        /// time instead.
        /// </summary>
        private void Open_Test_Series_From_My_Folder(object sender)
        {
            var course_content = Current_Selected_folder;
            // sender must be a Grid whose first child is a Shop_Resource_Viewer, because its image
            // is passed to the test window below; any other layout throws there.
            var grid_panel = (sender as Grid);
            double UnixMilliseconds_nowUTC, UnixMilliseconds_to_play_start;
            DateTime nowUTC = DateTime.Now;
            nowUTC = nowUTC.ToUniversalTime();
            DateTime unixUTC = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            UnixMilliseconds_nowUTC = (nowUTC - unixUTC).TotalMilliseconds;
            // "st" selects the subjective variant; every other file_type value goes to the
            // objective test window.
            if (course_content.file_type == "st")
            {
                // start_date is in seconds, so ×1000 is used to compare it with now in
                // milliseconds; the window opens only when now is strictly later.
                if (UnixMilliseconds_nowUTC > (long.Parse(course_content.start_date) * 1000))
                {
                    // is_reattempt, start_date and end_date are parsed as longs here, so
                    // non-numeric values throw before any window appears. Only this subjective
                    // variant receives the attempt flag.
                    Subjective_Test_Series_Controls temp_cntrl = new Subjective_Test_Series_Controls(course_content.title, course_content.state, long.Parse(course_content.is_reattempt),
                          course_content.result_date, long.Parse(course_content.start_date), long.Parse(course_content.end_date), (grid_panel.Children[0] as Shop_Resource_Viewer).Resource_Image.Source, course_content.attempt);
                    // Kept in test_Series_Controls so that other handlers can reach the open
                    // subjective window.
                    test_Series_Controls = temp_cntrl;
                    // The folder variants of the handlers are attached, so paper, upload, answer
                    // and result actions all use Current_Selected_folder.
                    temp_cntrl.View_Answers += Subjective_Test_Series_Controls_View_Answers_Folder;
                    temp_cntrl.Paper_click += Subjective_Test_Series_Controls_Paper_Click_Folder;
                    temp_cntrl.Upload_Answer += Subjective_Test_Series_Controls_Upload_Answer_Folder;
                    temp_cntrl.Show_result += Subjective_Test_Series_Controls_Test_Marks_Folder;
                    temp_cntrl.Topmost = true;
                    temp_cntrl.Owner = this;
                    // Current_Open_Window holds the dialog only while ShowDialog blocks, and it is
                    // cleared when the dialog closes.
                    Current_Open_Window = temp_cntrl;
                    temp_cntrl.ShowDialog();
                    Current_Open_Window = null;
                }
                else
                {
                    // A message is shown only when now is strictly before the start instant.
                    if (UnixMilliseconds_nowUTC < (long.Parse(course_content.start_date) * 1000))
                    {
                        string strings = "This test will be available on ";
                        // The Unix start time is shifted forward by 5 hours 30 minutes before
                        // formatting. For example, 3600 s is 01:00 UTC and is shown as 06:30 AM.
                        DateTimeOffset time = DateTimeOffset.FromUnixTimeSeconds(long.Parse(course_content.start_date));
                        time = time.AddHours(5);
                        time = time.AddMinutes(30);
                        MessageBox.Show(strings + time.ToString("dd MMM,yyyy hh:mm tt"), "Information", MessageBoxButton.OK);
                    }
                }
            }
            else
            {
                // The objective branch keeps the same seconds-to-milliseconds conversion, with the
                // value stored in a variable first.
                UnixMilliseconds_to_play_start = long.Parse(course_content.start_date) * 1000;
                if (UnixMilliseconds_nowUTC > UnixMilliseconds_to_play_start)
                {
                    // The objective window gets no attempt flag. Its actions are routed to the
                    // Test_Series_Folder_Controls handlers.
                    Test_Series_Controls temp_controls = new Test_Series_Controls(course_content.title, course_content.state, long.Parse(course_content.is_reattempt),
                        course_content.result_date, long.Parse(course_content.start_date), long.Parse(course_content.end_date), (grid_panel.Children[0] as Shop_Resource_Viewer).Resource_Image.Source);
                    temp_controls.View_Answers += Test_Series_Folder_Controls_View_Answers;
                    temp_controls.Attempt_Now += Test_Series_Folder_Controls_Attempt_Now;
                    temp_controls.View_Rank += Test_Series_Folder_Controls_View_Rank;
                    temp_controls.Topmost = true;
                    temp_controls.Owner = this;
                    Current_Open_Window = temp_controls;
                    temp_controls.ShowDialog();
                    Current_Open_Window = null;
                }
                else
                {
                    if (UnixMilliseconds_nowUTC < (long.Parse(course_content.start_date) * 1000))
                    {
                        string strings = "This test will be available on ";
                        DateTimeOffset time = DateTimeOffset.FromUnixTimeSeconds(long.Parse(course_content.start_date));
                        time = time.AddHours(5);
                        time = time.AddMinutes(30);
                        MessageBox.Show(strings + time.ToString("dd MMM,yyyy hh:mm tt"), "Information", MessageBoxButton.OK);
                    }
                }
            }
        }
        #endregion
        #region Subjective_Test_Series_Controls_Paper_Click
        /// <summary>
        /// Opens the question paper URL for the stream selection in a web viewer. An empty question
        /// shows "File Not Found".
        /// </summary>
        private void Subjective_Test_Series_Controls_Paper_Click(object? sender, EventArgs e)
        {
            var course_content = Current_Selected_Stream;
            // Only the empty string is checked; a null question is not equal to "" and reaches the
            // viewer.
            if (course_content.question != "")
            {
                var Aw = new Web_Link_Viewer(course_content.title, course_content.question, true) { Topmost = true };
                // Topmost is toggled around the modal viewer in the same way as in the upload
                // handler's view branch.
                this.Topmost = false;
                Aw.Owner = this;
                Aw.ShowDialog();
                this.Topmost = true;
            }
            else
            {
                MessageBox.Show("File Not Found", "Information", MessageBoxButton.OK);
            }
        }
        #endregion

        #region Subjective_Test_Series_Controls_Paper_Click_Folder
        /// <summary>
        /// Folder counterpart of the question paper viewer, reading Current_Selected_folder.
        /// </summary>
        private void Subjective_Test_Series_Controls_Paper_Click_Folder(object? sender, EventArgs e)
        {
            var course_content = Current_Selected_folder;
            if (course_content.question != "")
            {
                var Aw = new Web_Link_Viewer(course_content.title, course_content.question, true) { Topmost = true };
                this.Topmost = false;
                Aw.Owner = this;
                Aw.ShowDialog();
                this.Topmost = true;
            }
            else
            {
                MessageBox.Show("File Not Found", "Information", MessageBoxButton.OK);
            }
        }
        #endregion
        #region Open_Image_Displayer_From_My_Library
        /// <summary>
        /// Opens an image resource from the stream selection in Image_Displayer, passing both the
        /// remote file_url and a local cache path. Any exception, including a missing Recent_Book,
        /// is swallowed and nothing is shown.
        /// </summary>
        private void Open_Image_Displayer_From_My_Library()
        {
            try
            {
                var course_content = Current_Selected_Stream;
                Recent_Resource_Name = course_content.title;
                // The cache file name combines the book, course and content IDs. For example, book
                // 3, course 9 and content 41 give "3_9_41.png".
                string local_url = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\CacheData\\" + Recent_Book.id + "_" + Course_Details.course_detail.id + "_" + course_content.id + ".png";
                var Image_Displayer = new Image_Displayer(Recent_Resource_Name, course_content.file_url, local_url);
                Image_Displayer.Topmost = true;
                Image_Displayer.Owner = this;
                Current_Open_Window = Image_Displayer;
                Image_Displayer.ShowDialog();
                Current_Open_Window = null;
            }
            catch { }
        }
        #endregion

        #region Open_Image_Displayer_From_My_folder
        /// <summary>
        /// Folder counterpart of the image opener. It has no try/catch, so any exception here
        /// reaches the caller.
        /// </summary>
        private void Open_Image_Displayer_From_My_folder()
        {
            var course_content = Current_Selected_folder;
            Recent_Resource_Name = course_content.title;
            // The folder cache name has no book ID, so course 9 and content 41 give "9_41.png",
            // which is a different file from the stream one.
            string local_url = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\CacheData\\" + Course_Details.course_detail.id + "_" + course_content.id + ".png";
            var Image_Displayer = new Image_Displayer(Recent_Resource_Name, course_content.file_url, local_url);
            Image_Displayer.Topmost = true;
            Image_Displayer.Owner = this;
            Current_Open_Window = Image_Displayer;
            Image_Displayer.ShowDialog();
            Current_Open_Window = null;
        }
        #endregion

        #region Open_HTML_Content_Viewer_from_My_Library
        /// <summary>
        /// Builds an AES-encrypted JSON request for the selected content's HTML page and opens the
        /// resulting server URL in a web viewer with no title.
        /// </summary>
        private void Open_HTML_Content_Viewer_from_My_Library()
        {
            var course_content = Current_Selected_Stream;
            // A Hashtable is serialized by Json.NET as a JSON object of its keys and values. The
            // jwt entry takes the stored CST_ID setting.
            var dic = new Hashtable()
            {
                {"jwt", WelneNia.Properties.Settings.Default.CST_ID },
                {"user_id", User_Profile_Details.id },
                {"course_id", Course_Details.course_detail.id }
            };
            string base_url = course_content.id;
            // The name is the content id with "_0_0" appended. For example, id "55" gives
            // "55_0_0".
            dic.Add("name", base_url + "_0_0");
            dic.Add("title_id", "0");
            dic.Add("type", "concept");
            // The whole JSON payload is encrypted and placed in the data query parameter. No URL
            // encoding is applied here, so characters in the encrypted string reach the URL as
            // they are.
            string JStrings = Crypto.AES_ENCRYPT_FOR_PAYMENT(JsonConvert.SerializeObject(dic));
            var url = API_Manager.BASE_WEB_URL + $"web/Course/get_html_content?data=" + JStrings;
            var Aw = new Web_Link_Viewer("", url, false) { Topmost = true };
            this.Topmost = false;
            Aw.Owner = this;
            Aw.ShowDialog();
            this.Topmost = true;
        }
        #endregion

        #region Open_HTML_Content_Viewer_from_My_Folder
        /// <summary>
        /// Folder counterpart of the HTML viewer. It builds the same payload from
        /// Current_Selected_folder.
        /// </summary>
        private void Open_HTML_Content_Viewer_from_My_Folder()
        {
            var course_content = Current_Selected_folder;
            var dic = new Hashtable()
            {
                {"jwt", WelneNia.Properties.Settings.Default.CST_ID },
                {"user_id", User_Profile_Details.id },
                {"course_id", Course_Details.course_detail.id }
            };
            string base_url = course_content.id;
            dic.Add("name", base_url + "_0_0");
            dic.Add("title_id", "0");
            dic.Add("type", "concept");
            string JStrings = Crypto.AES_ENCRYPT_FOR_PAYMENT(JsonConvert.SerializeObject(dic));
            var url = API_Manager.BASE_WEB_URL + $"web/Course/get_html_content?data=" + JStrings;
            var Aw = new Web_Link_Viewer("", url, false) { Topmost = true };
            this.Topmost = false;
            Aw.Owner = this;
            Aw.ShowDialog();
            this.Topmost = true;
        }
        #endregion
        #region Open_Web_Link_From_My_Library
        /// <summary>
        /// Opens a web-link resource from the stream selection, URL-decoding its title and address
        /// first. The link is shown in a modal Web_Link_Viewer.
        /// </summary>
        private void Open_Web_Link_From_My_Library()
        {
            var course_content = Current_Selected_Stream;
            // The title goes into Recent_Resource_Name, which is shared with the other openers, so
            // it keeps the last opened resource's name.
            Recent_Resource_Name = HttpUtility.UrlDecode(course_content.title);
            var url = HttpUtility.UrlDecode(course_content.file_url);
            if (url.Contains("https#//"))
            {
                url = url.Replace("https#//", "https://");
            }
            var Web_Link_Viewer = new Web_Link_Viewer(Recent_Resource_Name, url, false);
            Web_Link_Viewer.Topmost = true;
            Web_Link_Viewer.Owner = this;
            Current_Open_Window = Web_Link_Viewer;
            Web_Link_Viewer.ShowDialog();
            Current_Open_Window = null;
        }
        #endregion

        #region Open_Web_Link_From_My_Folder
        /// <summary>
        /// Folder counterpart of the web-link opener, with the same decoding and scheme repair.
        /// </summary>
        private void Open_Web_Link_From_My_Folder()
        {
            var course_content = Current_Selected_folder;
            Recent_Resource_Name = HttpUtility.UrlDecode(course_content.title);
            var url = HttpUtility.UrlDecode(course_content.file_url);
            if (url.Contains("https#//"))
            {
                url = url.Replace("https#//", "https://");
            }
            var Web_Link_Viewer = new Web_Link_Viewer(Recent_Resource_Name, url, false);
            Web_Link_Viewer.Topmost = true;
            Web_Link_Viewer.Owner = this;
            Current_Open_Window = Web_Link_Viewer;
            Web_Link_Viewer.ShowDialog();
            Current_Open_Window = null;
        }
        #endregion
        #region Play_Video_Through_From_My_Library
        /// <summary>
        /// Checks whether a video from the stream selection may play and resolves its final URL
        /// into Current_Playing_Video_URL. It then starts a loading worker that launches the
        /// player. Any failed check shows a message and returns before the worker starts.
        /// </summary>
        private void Play_Video_Through_From_My_Library()
        {
            var course_content = Current_Selected_Stream;
            // This raw file_url is kept for types 4 and 1, and replaced by the meta-info link for
            // types 5, 0 and 7.
            Current_Playing_Video_URL = course_content.file_url;

            // is_live is true only when is_live is exactly "1".
            bool is_live;
            if (course_content.is_live == "1")
            {
                is_live = true;
            }
            else
            {
                is_live = false;
            }
            DateTimeOffset time = DateTimeOffset.FromUnixTimeSeconds(long.Parse(course_content.start_date));
            time = time.AddHours(5);
            time.AddMinutes(30);

            #region Live Status
            // live_status "2" ends playback for every video_type except "1", "7" and "9". This
            // check runs first, before is_live is looked at.
            if (course_content.live_status == "2")
            {
                if ((course_content.video_type != "1" && course_content.video_type != "7" && course_content.video_type != "9"))
                {
                    MessageBox.Show("Live class has ended.", "Information", MessageBoxButton.OK);
                    return;
                }
            }
            #endregion

            #region Video Meta Info
            // For non-live items of types other than 1 and 7, live_status "0" with a non-zero
            // start_date always stops playback with a message.
            if (!is_live)
            {
                if (course_content.video_type != "1" && course_content.video_type != "7")
                {
                    if (course_content.live_status == "0")
                    {
                        if (course_content.start_date != "0")
                        {
                            // If the start instant is already past, only a generic message is
                            // shown; otherwise the message names the start time.
                            if (DateTimeOffset.FromUnixTimeSeconds(long.Parse(course_content.start_date)) < DateTime.Now)
                            {
                                MessageBox.Show("Live class has not yet started.");
                                return;
                            }
                            else
                            {
                                string strings = "Live class has not yet started. Will be live on ";
                                // live_on is preferred when it has text, with start_date as the
                                // fallback, and the result gets the same 5 hour 30 minute shift
                                // before formatting.
                                time = DateTimeOffset.FromUnixTimeSeconds(long.Parse(string.IsNullOrWhiteSpace(course_content.live_on) ? course_content.start_date : course_content.live_on));
                                time = time.AddHours(5);
                                time = time.AddMinutes(30);
                                MessageBox.Show(strings + time.ToString("dd-MMM-yyyy hh:mm tt"), "Information", MessageBoxButton.OK);
                                return;
                            }
                        }
                    }
                    else
                    {
                        if (course_content.live_status == "2")
                        {
                            if ((course_content.video_type != "7" && course_content.video_type != "1"))
                            {
                                MessageBox.Show("Live class has ended.", "Information", MessageBoxButton.OK);
                                return;
                            }
                        }
                    }
                }
            }
            #endregion

            #region Video_Type
            // Types 5, 0 and 7 need a playable link from the resource meta-info API; the course
            // and tile IDs come from the item's payload.
            if (course_content.video_type == "5" || course_content.video_type == "0" || course_content.video_type == "7")
            {
                var API_response = API_Manager.Get_Resource_Meta_Info(course_content.id, course_content.payload.course_id, course_content.payload.tile_id, "video");
                if (API_response.status)
                {
                    // The as-cast yields null if data is not a Resource_Meta_Info, and reading
                    // .link then throws.
                    string link = (API_response.data as Resource_Meta_Info).link;
                    Current_Playing_Video_URL = link;
                }
                else
                {
                    // On API failure while online, the user is logged out only when the message
                    // mentions "logged". Either way playback stops.
                    if (Helper.Check_Internet_Connection())
                    {
                        if (API_response.message.ToLower().Contains("logged"))
                        {
                            MessageBox.Show(API_response.message);
                            Forced_Log_Out();
                        }
                        return;
                    }
                    else
                    {
                        MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information", MessageBoxButton.OK);
                        return;
                    }
                }
            }
            else if (course_content.video_type == "4" || course_content.video_type == "1")
            {
                if (!(Current_Playing_Video_URL.Contains("youtube")))
                {
                    Current_Playing_Video_URL = "https://www.youtube.com/watch?v=" + Current_Playing_Video_URL;
                }
            }
            #endregion

            #region Live Validity
            // The validity window is enforced only for the two app ids listed here and only for
            // type 7; every other app and type skips it.
            if (App.clientdetails.appid == "427" || App.clientdetails.appid == "89")
            {
                if (course_content.video_type == "7")
                {
                    double UnixMilliseconds_nowUTC;
                    DateTime nowUTC = DateTime.Now;
                    nowUTC = nowUTC.ToUniversalTime();
                    DateTime unixUTC = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    UnixMilliseconds_nowUTC = (nowUTC - unixUTC).TotalMilliseconds;
                    // with_validity is numeric here, unlike the text flags above, and 1 turns the
                    // window check on.
                    if (course_content.with_validity == 1)
                    {
                        // Both validity bounds are Unix seconds, and both ends are inclusive. The
                        // empty branch lets playback go on, while a time outside the window shows
                        // with_validity_message and stops.
                        if (UnixMilliseconds_nowUTC >= (long.Parse(course_content.validity_start_date) * 1000) && UnixMilliseconds_nowUTC <= (long.Parse(course_content.validity_end_date) * 1000))
                        {
                        }
                        else
                        {
                            MessageBox.Show(course_content.with_validity_message);
                            return;
                        }
                    }
                }
            }
            #endregion

            // Show() is not modal, so this method returns while the worker runs the player
            // start-up.
            var worker_instance = new LoadingBackgroundWorker();
            worker_instance.Owner = this;
            worker_instance.DoWork += Video_Player_Stater_DoWork;
            worker_instance.RunWorkerComplete += Video_Player_Stater_RunWorkerComplete;
            worker_instance.Show();
        }
        #endregion

        #region Play_Video_Through_From_My_Folder
        /// <summary>
        /// Folder counterpart of the video start-up. It uses Current_Selected_folder and the same
        /// checks in the same order, except for the live-status exemption list below.
        /// </summary>
        private void Play_Video_Through_From_My_Folder()
        {
            var course_content = Current_Selected_folder;
            Current_Playing_Video_URL = course_content.file_url;

            bool is_live;
            if (course_content.is_live == "1")
            {
                is_live = true;
            }
            else
            {
                is_live = false;
            }
            DateTimeOffset time = DateTimeOffset.FromUnixTimeSeconds(long.Parse(course_content.start_date));
            time = time.AddHours(5);
            time.AddMinutes(30);

            #region Live Status
            if (course_content.live_status == "2")
            {
                // Unlike the stream version, only types "1" and "7" are exempt here, so a type "9"
                // video with live_status "2" is reported as ended.
                if ((course_content.video_type != "1" && course_content.video_type != "7"))
                {
                    MessageBox.Show("Live class has ended.", "Information", MessageBoxButton.OK);
                    return;
                }
            }
            #endregion

            #region Video Meta Info
            if (!is_live)
            {
                if (course_content.video_type != "1" && course_content.video_type != "7")
                {
                    if (course_content.live_status == "0")
                    {
                        if (course_content.start_date != "0")
                        {
                            if (DateTimeOffset.FromUnixTimeSeconds(long.Parse(course_content.start_date)) < DateTime.Now)
                            {
                                MessageBox.Show("Live class has not yet started.");
                                return;
                            }
                            else
                            {
                                string strings = "Live class has not yet started. Will be live on ";
                                time = DateTimeOffset.FromUnixTimeSeconds(long.Parse(string.IsNullOrWhiteSpace(course_content.live_on) ? course_content.start_date : course_content.live_on));
                                time = time.AddHours(5);
                                time = time.AddMinutes(30);
                                MessageBox.Show(strings + time.ToString("dd-MMM-yyyy hh:mm tt"), "Information", MessageBoxButton.OK);
                                return;
                            }
                        }
                    }
                    else
                    {
                        if (course_content.live_status == "2")
                        {
                            if ((course_content.video_type != "7" && course_content.video_type != "1"))
                            {
                                MessageBox.Show("Live class has ended.", "Information", MessageBoxButton.OK);
                                return;
                            }
                        }
                    }
                }
            }
            #endregion

            #region Video_Type
            if (course_content.video_type == "5" || course_content.video_type == "0" || course_content.video_type == "7")
            {
                var API_response = API_Manager.Get_Resource_Meta_Info(course_content.id, course_content.payload.course_id, course_content.payload.tile_id, "video");
                if (API_response.status)
                {
                    string link = (API_response.data as Resource_Meta_Info).link;
                    Current_Playing_Video_URL = link;
                }
                else
                {
                    if (Helper.Check_Internet_Connection())
                    {
                        if (API_response.message.ToLower().Contains("logged"))
                        {
                            MessageBox.Show(API_response.message);
                            Forced_Log_Out();
                        }
                        return;
                    }
                    else
                    {
                        MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information", MessageBoxButton.OK);
                        return;
                    }
                }
            }
            else if (course_content.video_type == "4" || course_content.video_type == "1")
            {
                if (!(Current_Playing_Video_URL.Contains("youtube")))
                {
                    Current_Playing_Video_URL = "https://www.youtube.com/watch?v=" + Current_Playing_Video_URL;
                }
            }
            #endregion

            #region Live Validity
            if (App.clientdetails.appid == "427" || App.clientdetails.appid == "89")
            {
                if (course_content.video_type == "7")
                {
                    double UnixMilliseconds_nowUTC;
                    DateTime nowUTC = DateTime.Now;
                    nowUTC = nowUTC.ToUniversalTime();
                    DateTime unixUTC = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    UnixMilliseconds_nowUTC = (nowUTC - unixUTC).TotalMilliseconds;
                    if (course_content.with_validity == 1)
                    {
                        if (UnixMilliseconds_nowUTC >= (long.Parse(course_content.validity_start_date) * 1000) && UnixMilliseconds_nowUTC <= (long.Parse(course_content.validity_end_date) * 1000))
                        {
                        }
                        else
                        {
                            MessageBox.Show(course_content.with_validity_message);
                            return;
                        }
                    }
                }
            }
            #endregion

            var worker_instance = new LoadingBackgroundWorker();
            worker_instance.Owner = this;
            worker_instance.DoWork += Video_Player_Stater_DoWork;
            worker_instance.RunWorkerComplete += Video_Player_Stater_RunWorkerComplete;
            worker_instance.Show();
        }
        #endregion

        #region Video_Player_Stater_RunWorkerComplete

        /// <summary>
        /// Nothing is done on completion; the player start-up methods called from DoWork handle the
        /// rest.
        /// </summary>
        private void Video_Player_Stater_RunWorkerComplete(object? sender, RunWorkerCompletedEventArgs e)
        {
        }
        #endregion

        #region Video_Player_Stater_DoWork

        /// <summary>
        /// Chooses the player start routine by the course's content_type: "0" uses the stream path,
        /// and any other value uses the folder path.
        /// </summary>
        private void Video_Player_Stater_DoWork(object? sender, DoWorkEventArgs e)
        {
            // The content type of the whole course decides this, not which opener started the
            // worker.
            if (Course_Details.course_detail.content_type == "0")
            {
                Start_Video_Player_Through_Background_Worker();
            }
            else
            {
                Start_Video_Player_Through_Folder_Background_Worker();
            }
        }
        #endregion

        #region openWebLink_File
        /// <summary>
        /// Opens the link stored in App.chat_message_Link_URL in a modal web viewer with an empty
        /// title, after the same decoding and "https#//" repair as the other link openers.
        /// </summary>
        private void openWebLink_File(object sender, EventArgs e)
        {
            string Recent_Resource_Name;
            Recent_Resource_Name = "";
            // The local Recent_Resource_Name declared above hides the field, so opening a chat
            // link leaves the shared resource name unchanged.
            var url = HttpUtility.UrlDecode(App.chat_message_Link_URL);
            if (url.Contains("https#//"))
            {
                url = url.Replace("https#//", "https://");
            }
            var Web_Link_Viewer = new Web_Link_Viewer(Recent_Resource_Name, url, false);
            Web_Link_Viewer.Topmost = true;
            Web_Link_Viewer.Owner = this;
            Current_Open_Window = Web_Link_Viewer;
            Web_Link_Viewer.ShowDialog();
            Current_Open_Window = null;
        }
        #endregion

    }
}
