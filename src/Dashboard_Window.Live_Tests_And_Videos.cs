/*
 * Drives the dashboard's live-test and live-class sections. Menu clicks and the
 * Live/Upcoming/Completed tabs reset shared paging state (page counter, accumulated list,
 * completed flag), then start a LoadingBackgroundWorker whose DoWork fetches one page and, on the
 * UI thread, rebuilds a Resource_List_Viewer tile from every item loaded so far; the viewer asks
 * for more pages until a short or empty page ends the list. Clicking a test stores it in
 * Current_Live_Test, which every later handler reads, and its Unix-second dates decide which
 * dialog opens. Objective actions open web windows addressed by an AES-encrypted JSON payload,
 * while subjective answers are uploaded as PDF to S3, cached locally and registered through the
 * API.
 */
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.S3;
using Amazon.S3.Transfer;
using Newtonsoft.Json;
using System;
using Microsoft.Win32;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WelneNia.Models;
using Button = System.Windows.Controls.Button;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Dashboard_Window.xaml
    /// </summary>
    public partial class Dashboard_Window : Window
    {

        #region Live Videos/Tests

        /// <summary>
        /// Opens the live classes section by delegating to Live_Videos_Click, so the Live tab is
        /// underlined and page 1 of live classes is requested.
        /// </summary>
        private void Grid_Live_Classes_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Reset_pdf_UI();
            Shop_Course_Search.Visibility = Visibility.Collapsed;
            Reset_Menu_Color();
            Live_Classes.Is_Selected = true;
            // Get_Live_Video_List_According_To_Type, reached through the next call, replaces this
            // heading with "Live Classes".
            Page_Heading.Text = "Live Tests";
            Live_Videos_Click(null, null);
            // Clears the windows and tiles of whichever section was shown before, then shrinks the
            // tiles row to zero height.
            Display_Windows.Clear();
            Tiles_Area.Children.Clear();
            GC.Collect();
            Security_Message_Area.Visibility = Visibility.Collapsed;
            Grid_Row_Tiles_Area.Height = new GridLength(0);
        }

        /// <summary>
        /// Opens the live tests section on its Live tab (type 0) by reusing the tab handler.
        /// </summary>
        private void Live_Test_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Shop_Course_Search.Visibility = Visibility.Collapsed;
            Reset_Menu_Color();
            Live_Test.Is_Selected = true;
            Page_Heading.Text = "Live Tests";
            Live_Test_Filter_MouseDown(null, null);
            // Repeats the clearing Get_Live_Test_Series_List_According_To_Type has already done
            // before Reset_pdf_UI runs last.
            Display_Windows.Clear();
            Tiles_Area.Children.Clear();
            GC.Collect();
            Security_Message_Area.Visibility = Visibility.Collapsed;
            Grid_Row_Tiles_Area.Height = new GridLength(0);
            Reset_pdf_UI();
        }


        #region live test

        /// <summary>
        /// Starts a fresh listing for current_Live_Test_Type, where 0 is live, 1 upcoming and any
        /// other value completed. Page, list and completed flag are reset before the worker starts,
        /// because DoWork increments Live_Test_Page and appends to Live_Test_Seriese_List.
        /// </summary>
        private void Get_Live_Test_Series_List_According_To_Type()
        {

            Page_Heading.Text = current_Live_Test_Type == 0 ? "Live Tests" : current_Live_Test_Type == 1 ? "Upcoming Tests" : "Completed Tests";
            Live_Test_Page = 0;
            Live_Test_Completed = false;
            Live_Test_Seriese_List = new List<Test_Series_Data>();
            // Show() is non-modal, so the statements after it run while the worker is still
            // loading.
            LoadingBackgroundWorker Live_Test_Loader = new LoadingBackgroundWorker() { Owner = this };
            Live_Test_Loader.DoWork += Get_Live_Tests_List_From_API_DoWork;
            Live_Test_Loader.RunWorkerComplete += Get_Live_Tests_List_From_API_RunWorkerComplete;
            Live_Test_Loader.Show();
            Display_Windows.Clear();
            Tiles_Area.Children.Clear();
            GC.Collect();
            Security_Message_Area.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Returns all three test tabs to the unselected bottom border of 4; the chosen tab is then
        /// raised to 5 by its own handler.
        /// </summary>
        private void Reset_Live_Upcoming_Completed_Test()
        {
            Live_Test_Filter.BorderThickness = new Thickness(0, 0, 0, 4);
            Upcoming_Test_Filter.BorderThickness = new Thickness(0, 0, 0, 4);
            Completed_Test_Filter.BorderThickness = new Thickness(0, 0, 0, 4);
        }

        /// <summary>
        /// Each tab handler follows the same order: clear every underline, underline itself, set
        /// the type, then reload from page 1.
        /// </summary>
        private void Live_Test_Filter_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Reset_Live_Upcoming_Completed_Test();
            Live_Test_Filter.BorderThickness = new Thickness(0, 0, 0, 5);
            current_Live_Test_Type = 0;
            Get_Live_Test_Series_List_According_To_Type();
        }

        private void Upcoming_Test_Filter_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Reset_Live_Upcoming_Completed_Test();
            Upcoming_Test_Filter.BorderThickness = new Thickness(0, 0, 0, 5);
            current_Live_Test_Type = 1;
            Get_Live_Test_Series_List_According_To_Type();
        }

        private void Completed_Test_Filter_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Reset_Live_Upcoming_Completed_Test();
            Completed_Test_Filter.BorderThickness = new Thickness(0, 0, 0, 5);
            current_Live_Test_Type = 2;
            Get_Live_Test_Series_List_According_To_Type();
        }

        /// <summary>
        /// Left empty; DoWork itself pushes the results to the UI through the Dispatcher.
        /// </summary>
        private void Get_Live_Tests_List_From_API_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {

        }

        /// <summary>
        /// Fetches the next page and renders the whole accumulated list. Also called directly by
        /// Test_Series_List_Viewer_Load_More_Data, in which case the API request runs on the
        /// caller's thread rather than inside a LoadingBackgroundWorker.
        /// </summary>
        private void Get_Live_Tests_List_From_API_DoWork(object sender, DoWorkEventArgs e)
        {
            // Starts at 0 after a reset, so the first call requests page 1, the next page 2, and
            // so on.
            Live_Test_Page++;
            API_Response Live_Video_Responce = API_Manager.Get_Live_Test(Live_Test_Page, current_Live_Test_Type);
            this.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // A failed response with a connection present is handled two ways: a message
                    // containing "logged" (any case) shows it and forces logout, anything else is
                    // treated as an empty page.
                    if (!Live_Video_Responce.status)
                    {
                        if (Helper.Check_Internet_Connection())
                        {
                            if (Live_Video_Responce.message.ToLower().Contains("logged"))
                            {
                                MessageBox.Show(Live_Video_Responce.message);
                                Forced_Log_Out();
                                return;
                            }
                            Live_Video_Responce.data = new List<Test_Series_Data>();
                        }
                        else
                        {
                            // Returning here skips the filter-tab visibility lines below, since it
                            // leaves the whole lambda.
                            MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information");
                            return;
                        }
                    }

                    // The first page becomes the list object itself; later pages are appended one
                    // by one onto it.
                    if (Live_Test_Seriese_List.Count <= 0)
                        Live_Test_Seriese_List = Live_Video_Responce.data as List<Test_Series_Data>;
                    else
                        (Live_Video_Responce.data as List<Test_Series_Data>).ForEach(x =>
                        {
                            Live_Test_Seriese_List.Add(x);
                        });

                    // A page shorter than the server's limit, or an empty one, ends paging.
                    // Example: limit 10 with 7 items sets Live_Test_Completed, so further
                    // Load_More_Data requests are ignored.
                    if ((Live_Video_Responce.data as List<Test_Series_Data>).Count == 0 || Live_Video_Responce.limit > (Live_Video_Responce.data as List<Test_Series_Data>).Count)
                        Live_Test_Completed = true;
                    // Already on the UI thread here, so this nested Invoke runs its delegate at
                    // once.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // A new viewer is built from the full list on every page; the second
                        // argument is true only for the Live tab (type 0).
                        Partial_View.Resource_List_Viewer Test_Series_List_Viewer = new Partial_View.Resource_List_Viewer(Live_Test_Seriese_List, current_Live_Test_Type == 0);
                        Test_Series_List_Viewer.Resource_Click += Test_Series_List_Viewer_Resource_Click;
                        Test_Series_List_Viewer.Load_More_Data += Test_Series_List_Viewer_Load_More_Data;
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            // The heading text is stored in the viewer's Tag.
                            Test_Series_List_Viewer.Tag = Page_Heading.Text;
                        }));
                        Add_And_Manage_Window_and_Tile(Test_Series_List_Viewer);
                    }));
                }
                catch (Exception ex)
                {
                    // Any exception while building the viewer is swallowed, and execution
                    // continues to show the filter tabs.
                    ex.ToString();
                }
                // The three test tabs are made visible after the other top filters are hidden.
                Hide_Top_Filters();
                Live_Test_Filter.Visibility = Visibility.Visible;
                Upcoming_Test_Filter.Visibility = Visibility.Visible;
                Completed_Test_Filter.Visibility = Visibility.Visible;
            }));
        }

        /// <summary>
        /// Raised by the viewer for another page; does nothing once a short or empty page has been
        /// received.
        /// </summary>
        private void Test_Series_List_Viewer_Load_More_Data(object sender, EventArgs e)
        {
            if (!Live_Test_Completed)
                Get_Live_Tests_List_From_API_DoWork(null, null);
        }

        /// <summary>
        /// Opens the clicked test according to set_type: "3" and "6" are subjective (per the inline
        /// comment), "0" uses Test_Series_Controls, and any other value does nothing. Dates are
        /// Unix seconds, compared in milliseconds against the current UTC time.
        /// </summary>
        private void Test_Series_List_Viewer_Resource_Click(object sender, EventArgs e)
        {
            var Series_Viewer = sender as Partial_View.Resource_List_Viewer;
            Current_Live_Test = Series_Viewer.Resource_Data as Test_Series_Data;
            double time;
            var sysTime = System.DateTime.Now;
            sysTime = sysTime.ToUniversalTime();
            // Milliseconds since the Unix epoch in UTC. Example: start_date "100" becomes 100000,
            // so at time 150000 the dialog opens and at 50000 the availability message is shown.
            time = sysTime.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            if (Current_Live_Test.set_type == "3" || Current_Live_Test.set_type == "6")//subjective
            {
                // TestId is set only for subjective tests; the upload, S3 key and local cache path
                // all read it.
                TestId = Current_Live_Test.id;
                if (time > (long.Parse(Current_Live_Test.start_date) * 1000))
                {


                    // The tile image is taken from the viewer's current resource, which must be a
                    // Live_Test_Resource_Viewer; the subjective dialog also receives the attempt
                    // value.
                    Subjective_Test_Series_Controls Series_Cont = new Subjective_Test_Series_Controls(Current_Live_Test.test_series_name, Current_Live_Test.state, long.Parse(Current_Live_Test.is_reattempt), Current_Live_Test.result_date, long.Parse(Current_Live_Test.start_date), long.Parse(Current_Live_Test.end_date), (Series_Viewer.Current_Resource as Controls.Live_Test_Resource_Viewer).Resource_Image.Source,Current_Live_Test.attempt);
                    Series_Cont.View_Answers += Subjective_Live_Test_Series_Controls_View_Answers;
                    Series_Cont.Paper_click += Subjective_Live_Test_Series_Controls_Paper_Click;
                    Series_Cont.Upload_Answer += Subjective_Live_Test_Series_Controls_Upload_Answer;
                    Series_Cont.Show_result += Subjective_Live_Test_Series_Controls_Test_Marks;
                    Series_Cont.Topmost = true;
                    Series_Cont.Owner = this;
                    // Current_Open_Window holds the dialog only while ShowDialog blocks.
                    Current_Open_Window = Series_Cont;
                    Series_Cont.ShowDialog();
                    Current_Open_Window = null;
                }
                else if (time < (long.Parse(Current_Live_Test.start_date) * 1000))
                {
                    var date = "This test will be available on ";
                    var timestamp = DateTimeOffset.FromUnixTimeSeconds(long.Parse(Current_Live_Test.start_date));
                    // The formatted time is the UTC instant plus a fixed 5 h 30 min, in the
                    // pattern "dd MMM,yyyy hh:mm tt".
                    timestamp = timestamp.AddHours(5);
                    timestamp = timestamp.AddMinutes(30);
                    date = date + timestamp.ToString("dd MMM,yyyy hh:mm tt");
                    MessageBox.Show(date, "Information");
                }
            }

            else if (Current_Live_Test.set_type == "0")
            {


                // Same start-time gate as the subjective branch, but the dialog wires Attempt_Now
                // and View_Rank instead of paper and upload handlers.
                long tm = (long.Parse(Current_Live_Test.start_date)) * 1000;
                if (time > tm)
                {


                    Test_Series_Controls Series_Cont = new Test_Series_Controls(Current_Live_Test.test_series_name, Current_Live_Test.state, long.Parse(Current_Live_Test.is_reattempt), Current_Live_Test.result_date, long.Parse(Current_Live_Test.start_date), long.Parse(Current_Live_Test.end_date), (Series_Viewer.Current_Resource as Controls.Live_Test_Resource_Viewer).Resource_Image.Source);
                    Series_Cont.View_Answers += Live_Test_Series_Controls_View_Answers;
                    Series_Cont.Attempt_Now += Live_Test_Series_Controls_Attempt_Now;
                    Series_Cont.View_Rank += Live_Test_Series_Controls_View_Rank;
                    Series_Cont.Topmost = true;
                    Series_Cont.Owner = this;
                    Current_Open_Window = Series_Cont;
                    Series_Cont.ShowDialog();
                    Current_Open_Window = null;
                }
                else if (time < (long.Parse(Current_Live_Test.start_date) * 1000))
                {
                    var date = "This test will be available on ";
                    var timestamp = DateTimeOffset.FromUnixTimeSeconds(long.Parse(Current_Live_Test.start_date));
                    timestamp = timestamp.AddHours(5);
                    timestamp = timestamp.AddMinutes(30);
                    date = date + timestamp.ToString("dd MMM,yyyy hh:mm tt");
                    MessageBox.Show(date, "Information");
                }
            }
        }

        /// <summary>
        /// Shows the question paper URL with "#toolbar=0" appended; an empty question string shows
        /// "File Not Found".
        /// </summary>
        private void Subjective_Live_Test_Series_Controls_Paper_Click(object sender, EventArgs e)
        {
            var series = Current_Live_Test;
            if (series.question != "")
            {
                Web_Link_Viewer Show_Result = new Web_Link_Viewer(series.test_series_name, series.question + "#toolbar=0", true) { Topmost = true };
                // The dashboard drops Topmost while the modal viewer is open so the viewer stays
                // above it, and sets it back to true afterwards.
                Topmost = false;
                Show_Result.Owner = this;
                Show_Result.ShowDialog();
                Topmost = true;
            }
            else
                MessageBox.Show("File Not Found", "Information");
        }

        /// <summary>
        /// Loads the marks only after result_date (Unix seconds) has passed, through a modal loader
        /// running Subjective_test_marks_DoWork; before then it reports when results will be
        /// available.
        /// </summary>
        private void Subjective_Live_Test_Series_Controls_Test_Marks(object sender, EventArgs e)
        {
            var series = Current_Live_Test;
            var syst = System.DateTime.Now;
            syst = syst.ToUniversalTime();
            if ((syst.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds) > (long.Parse(series.result_date) * 1000))
            {
                LoadingBackgroundWorker Test_Marks_Load = new LoadingBackgroundWorker() { Owner = this };
                Test_Marks_Load.DoWork += Subjective_test_marks_DoWork;
                Test_Marks_Load.RunWorkerComplete += Subjective_test_marks_RunWorkerComplete;
                Test_Marks_Load.ShowDialog();
            }
            else
            {
                string message;
                message = "Result will be available on ";
                var timestamp = DateTimeOffset.FromUnixTimeSeconds(long.Parse(series.result_date));
                timestamp = timestamp.AddHours(5);
                timestamp = timestamp.AddMinutes(30);
                message = message + timestamp.ToString("dd MMM,yyyy hh:mm tt");
                MessageBox.Show(message, "Information");
            }
        }
        /// <summary>
        /// Shows the answer key once result_date has passed and series.answers is non-empty; before
        /// that it reports the date, with the same 5 h 30 min shift as the other messages.
        /// </summary>
        private void Subjective_Live_Test_Series_Controls_View_Answers(object sender, EventArgs e)
        {
            var series = Current_Live_Test;
            string url = series.answers;
            var syst = System.DateTime.Now;
            syst = syst.ToUniversalTime();
            if ((syst.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds) > (long.Parse(series.result_date) * 1000))
            {
                if (url != "")
                {
                    Web_Link_Viewer Show_Result = new Web_Link_Viewer(series.title, url + "#toolbar=0#toolbar=0", false);
                    Show_Result.Topmost = true;
                    Show_Result.Owner = this;
                    Current_Open_Window = Show_Result;
                    Show_Result.ShowDialog();
                    Current_Open_Window = null;
                }
                else
                    MessageBox.Show("File Not Found", "Infromation");
            }
            else
            {
                string message;
                message = "Answer key will be available on ";
                var timestamp = DateTimeOffset.FromUnixTimeSeconds(long.Parse(series.result_date));
                timestamp = timestamp.AddHours(5);
                timestamp = timestamp.AddMinutes(30);
                message = message + timestamp.ToString("dd MMM,yyyy hh:mm tt");
                MessageBox.Show(message, "Information");
            }
        }

        /// <summary>
        /// The button caption picks the mode: "Upload" picks and uploads a PDF, any other caption
        /// shows the student's answer. Upload needs upload_allowed == "1" and the current time
        /// before end_date; otherwise a message is shown.
        /// </summary>
        private void Subjective_Live_Test_Series_Controls_Upload_Answer(object sender, EventArgs e)// to view/upload 
        {
            var series = Current_Live_Test;
            var upload_btn = sender as Button;

            if ((upload_btn.Content) as string == "Upload")
            {
                if (series.upload_allowed == "1")
                {
                            var syst = System.DateTime.Now;
                            syst = syst.ToUniversalTime();
                            if ((syst.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds) < (long.Parse(series.end_date) * 1000))
                            {
                                OpenFileDialog openFileDialog = new OpenFileDialog();
                                openFileDialog.Filter = "PDF files (*.pdf)|*.pdf";
                                openFileDialog.Title = "Select a PDF file";
                                if (openFileDialog.ShowDialog() == true)
                                {
                                    // Stored in the filePath field because
                                    // Upload_Answer_From_Local_live_DoWork and
                                    // UploadFileToS3liveAsync both read the field.
                                    filePath = openFileDialog.FileName;

                                    // ShowDialog keeps this handler blocked until the upload and
                                    // the API registration have finished.
                                    LoadingBackgroundWorker Upload_Ans_Load = new LoadingBackgroundWorker(filePath, this) { Owner = this };
                                    Upload_Ans_Load.DoWork += Upload_Answer_From_Local_live_DoWork;
                                    Upload_Ans_Load.RunWorkerComplete += Upload_Answer_From_Local_RunWorkerComplete;
                                    Upload_Ans_Load.ShowDialog();

                                }
                                else
                                {
                                    // A cancelled file dialog puts the caption and Tag back to
                                    // "Upload".
                                    upload_btn.Content = "Upload";
                                    upload_btn.Tag = "Upload";
                                }
                            }
                            else
                            {
                                MessageBox.Show("You can't Upload Now , Exam time Expire.", "Information");
                            }
                }
                else
                {
                    MessageBox.Show("You can't Upload Now", "Information");
                }
                // On the upload path App.upload_check is set only by the upload's outcome.
                return;
            }
            else
            {
                // No server copy recorded ("" or "0"), so it falls back to the PDF cached by a
                // previous upload from this machine; if that file is absent nothing is shown.
                if (string.IsNullOrEmpty(series.answers_by_student) || series.answers_by_student == "0")
                {
                    // Must match the localtestpath written in UploadFileToS3liveAsync for the
                    // cached copy to be found.
                    local_url = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\CacheData\\subjective_test_" + TestId + ".pdf";
                    if (System.IO.File.Exists(local_url))
                    {
                        Web_Link_Viewer Show_Result = new Web_Link_Viewer(series.title, local_url + "#toolbar=0", false) { Topmost = true };
                        Topmost = false;
                        Show_Result.Owner = this;
                        Show_Result.ShowDialog();
                        Topmost = true;

                    }
                }
                else
                {
                    Web_Link_Viewer Show_Result = new Web_Link_Viewer(series.title, series.answers_by_student + "#toolbar=0", true) { Topmost = true };
                    Topmost = false;
                    Show_Result.Owner = this;
                    Show_Result.ShowDialog();
                    Topmost = true;
                }
            }

            // Reached only on the view path.
            App.upload_check = true;
        }

        /// <summary>
        /// Runs the async upload synchronously on the worker thread by blocking on GetResult;
        /// e.Result is the CloudFront URL, or null on failure. Nothing is uploaded when filePath is
        /// null or empty.
        /// </summary>
        private void Upload_Answer_From_Local_live_DoWork(object sender, DoWorkEventArgs e)
        {
            string file = filePath;

            var data = e.Argument;

            if (!string.IsNullOrEmpty(file))
            {
                var S3Result = UploadFileToS3liveAsync(file).GetAwaiter().GetResult();
                e.Result = S3Result;
            }
        }

        /// <summary>
        /// Uploads the chosen PDF to S3, downloads it back into the local cache, then registers its
        /// URL with the API. Returns the public URL, or null when offline or when any step throws.
        /// </summary>
        public async Task<string> UploadFileToS3liveAsync(string file)
        {
            if (!Helper.Check_Internet_Connection())
            {
                Application.Current.Dispatcher.Invoke(() => MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information"));
                return null;
            }
            RegionEndpoint bucketRegion = App.clientdetails.S3_Region;
            string existingBucketName = App.clientdetails.Bucket_Name;


            string cognitoPoolIdentity = App.clientdetails.Cognito_ID;
            // Key layout is appid/subjective_test_doc_user/user/test/user_millis_pdf.pdf; for
            // appid A, user 42, test 7 and 1234 ms it gives
            // "A/subjective_test_doc_user/42/7/42_1234_pdf.pdf". The timestamp keeps each upload
            // under a separate key.
            string keyName = string.Format("{0}/subjective_test_doc_user/{1}/{2}/{3}_{4}_pdf.pdf", App.clientdetails.appid, User_Profile_Details.id, TestId, User_Profile_Details.id, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            try
            {
                // Uses credentials from the Cognito identity pool configured in App.clientdetails,
                // in the bucket's region.
                CognitoAWSCredentials credentials = new CognitoAWSCredentials(cognitoPoolIdentity, bucketRegion);

                using (var s3Client = new AmazonS3Client(credentials, bucketRegion))
                {

                    var fileTransferUtility = new TransferUtility(s3Client);
                    var fileTransferUtilityRequest = new TransferUtilityUploadRequest
                    {
                        BucketName = existingBucketName,
                        Key = keyName,
                        FilePath = filePath,
                        ContentType = "application/pdf"

                    };
                    await fileTransferUtility.UploadAsync(fileTransferUtilityRequest);
                    string CloudFrontURL = App.clientdetails.CloudFront_URL;
                    // The public address is the CloudFront host plus the same key.
                    string newUrl = "https://" + CloudFrontURL + "/" + keyName;

                    string localtestpath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\CacheData\\subjective_test_" + TestId + ".pdf";
                    using (WebClient webClient = new WebClient())
                    {
                        // Downloading the uploaded file back makes the local cache match what was
                        // stored; a failure here falls into the catch below even though S3 already
                        // holds the file.
                        webClient.DownloadFile(newUrl, localtestpath);
                    }


                    // The answer is registered with the API only after the upload and cache
                    // download have both succeeded.
                    await UploadAnswerFromLocal_liveAsync(newUrl);
                    return newUrl;

                }
            }
            catch (AmazonS3Exception)
            {
                // Both catch blocks show the same message on the UI thread, clear App.upload_check
                // and return null.
                Application.Current.Dispatcher.Invoke(() => MessageBox.Show("Answer Not Uploaded"));
                App.upload_check = false;
            }
            catch (Exception)
            {
                Application.Current.Dispatcher.Invoke(() => MessageBox.Show("Answer Not Uploaded"));
                App.upload_check = false;
            }
            return null;
        }

       
        /// <summary>
        /// Registers the uploaded URL for the current subjective test on a thread-pool thread, then
        /// reports the API result on the UI thread. Success sets attempt "1" and App.upload_check
        /// true; failure sets "0" and false. The attempt change is made on the shared
        /// Current_Live_Test object itself.
        /// </summary>
        private async Task UploadAnswerFromLocal_liveAsync(string newUrl)
        {
            await Task.Run(() =>
            {
                var series = Current_Live_Test;
                string url = newUrl;
                var Current_Selected_Resource = series;
                API_Response res = API_Manager.Subjective_test_api(Current_Selected_Resource.id, url, TestId, User_Profile_Details.id);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (res.status)
                    {
                        MessageBox.Show(res.message, "Information");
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

        /// <summary>
        /// Opens the rank page. The Hashtable is serialized to JSON, encrypted with
        /// Crypto.AES_ENCRYPT_FOR_PAYMENT and passed as the data query value. Blank lang defaults
        /// to "1", blank state to "0", and first_attempt is always "1".
        /// </summary>
        private void Live_Test_Series_Controls_View_Rank(object sender, EventArgs e)//View Rank
        {
            var result_url = API_Manager.BASE_WEB_URL + "web/LiveTest/result_window?data=" + Crypto.AES_ENCRYPT_FOR_PAYMENT(JsonConvert.SerializeObject(new Hashtable
            {
                { "jwt",WelneNia.Properties.Settings.Default.CST_ID },
                { "user_id",User_Profile_Details.id },
                { "course_id", Current_Live_Test.course_id },
                { "test_id", Current_Live_Test.id },
                { "lang", string.IsNullOrWhiteSpace(Current_Live_Test.lang_used) ? "1" : Current_Live_Test.lang_used },//custom language
                { "state", string.IsNullOrWhiteSpace(Current_Live_Test.state)?"0":Current_Live_Test.state },
                { "test_type", Current_Live_Test.test_type },
                { "first_attempt", "1" }
            }));
            Create_Test_Window Show_Result = new Create_Test_Window(result_url) { Topmost = true };
            Topmost = false;
            Show_Result.Owner = this;
            Show_Result.ShowDialog();
            Topmost = true;
        }

        /// <summary>
        /// Opens the attempt page for an objective test. Only an empty state yields first_attempt
        /// "1"; every non-empty state yields "0" whichever inner branch runs. end_date and
        /// is_reattempt are still parsed on that path, so non-numeric values throw.
        /// </summary>
        private void Live_Test_Series_Controls_Attempt_Now(object sender, EventArgs e)
        {
            string is_first_attempt = "0";
            if (Current_Live_Test.state == "")
            {
                is_first_attempt = "1";
            }
            else
            {
                if (App.Server_Time.ToUnixTimeSeconds() > long.Parse(Current_Live_Test.end_date))
                {
                    is_first_attempt = "0";
                }
                else if (int.Parse(Current_Live_Test.is_reattempt) > 0)
                {
                    is_first_attempt = "0";
                }
                else
                {
                    is_first_attempt = "0";
                }
            }
            // Unlike the rank and answer URLs, a blank state stays "" here, and submission_type
            // and appid are added.
            var result_url = API_Manager.BASE_WEB_URL + "web/LiveTest/attempt_now_window?data=" + Crypto.AES_ENCRYPT_FOR_PAYMENT(JsonConvert.SerializeObject(new Hashtable
            {
                { "jwt",WelneNia.Properties.Settings.Default.CST_ID },
                { "user_id",User_Profile_Details.id },
                { "course_id", Current_Live_Test.course_id },
                { "test_id", Current_Live_Test.id },
                { "lang",string.IsNullOrWhiteSpace(Current_Live_Test.lang_used) ? "1" : Current_Live_Test.lang_used},//custom language
                { "state", string.IsNullOrWhiteSpace(Current_Live_Test.state)?"":Current_Live_Test.state },
                { "test_type", Current_Live_Test.test_type },
                { "submission_type", Current_Live_Test.submission_type },
                { "first_attempt", is_first_attempt },
                { "appid",App.clientdetails.appid }
            }));

            Create_Test_Window Result_Window = new Create_Test_Window(result_url);
            // Closing the test window reloads the Live tests tab through Live_Test_MouseDown.
            Result_Window.Closed += Create_Test_Window_Closed;
            Result_Window.Topmost = true;
            Topmost = false;
            Result_Window.Owner = this;
            Result_Window.ShowDialog();
            Topmost = true;
            // Refresh_Needed is read after ShowDialog returns; it marks the stored test as
            // attempted by setting state "1".
            if (Result_Window.Refresh_Needed)
            {
                Current_Live_Test.state = "1";
            }
        }

        /// <summary>
        /// Rebuilds the live tests listing from page 1 whenever a test window closes.
        /// </summary>
        private void Create_Test_Window_Closed(object sender, EventArgs e)
        {
            Live_Test_MouseDown(null, null);
        }

        /// <summary>
        /// Opens the answer review page. first_attempt is worked out as in Attempt_Now, so only an
        /// empty state sends "1"; blank lang and state default to "1" and "0".
        /// </summary>
        private void Live_Test_Series_Controls_View_Answers(object sender, EventArgs e)//View Answer
        {
            string is_first_attempt = "0";
            if (Current_Live_Test.state == "")
            {
                is_first_attempt = "1";
            }
            else
            {
                if (App.Server_Time.ToUnixTimeSeconds() > long.Parse(Current_Live_Test.end_date))
                {
                    is_first_attempt = "0";
                }
                else if (int.Parse(Current_Live_Test.is_reattempt) > 0)
                {
                    is_first_attempt = "0";
                }
                else
                {
                    is_first_attempt = "0";
                }
            }
            var result_url = API_Manager.BASE_WEB_URL + "web/LiveTest/learn_result_window?data=" + Crypto.AES_ENCRYPT_FOR_PAYMENT(JsonConvert.SerializeObject(new Hashtable
            {
                { "jwt",WelneNia.Properties.Settings.Default.CST_ID },
                { "user_id",User_Profile_Details.id },
                { "course_id", Current_Live_Test.course_id },
                { "test_id", Current_Live_Test.id },
                { "lang", string.IsNullOrWhiteSpace(Current_Live_Test.lang_used) ? "1" : Current_Live_Test.lang_used },//custom language
                { "state", string.IsNullOrWhiteSpace(Current_Live_Test.state)?"0":Current_Live_Test.state},
                { "test_type", Current_Live_Test.test_type },
                { "first_attempt", is_first_attempt }
            }));
            Create_Test_Window Show_Result = new Create_Test_Window(result_url) { Topmost = true };
            Topmost = false;
            Show_Result.Owner = this;
            Show_Result.ShowDialog();
            Topmost = true;
        }

        #endregion

        #region Live Video

        /// <summary>
        /// The class tabs follow the same order as the test tabs: clear underlines, underline the
        /// chosen tab, set Current_Live_Video_Type (0 live, 1 upcoming, other completed), then
        /// reload. Only this handler also calls Reset_pdf_UI.
        /// </summary>
        private void Live_Videos_Click(object sender, MouseButtonEventArgs e)
        {
            Reset_Live_Upcoming_Completed_Videos();
            Reset_pdf_UI();
            Live_Videos.BorderThickness = new Thickness(0, 0, 0, 5);
            Current_Live_Video_Type = 0;
            Get_Live_Video_List_According_To_Type();
        }


        private void Upcoming_Videos_Click(object sender, MouseButtonEventArgs e)
        {
            Reset_Live_Upcoming_Completed_Videos();
            Upcoming_Videos.BorderThickness = new Thickness(0, 0, 0, 5);
            Current_Live_Video_Type = 1;
            Get_Live_Video_List_According_To_Type();
        }

        private void Completed_Videos_Click(object sender, MouseButtonEventArgs e)
        {
            Reset_Live_Upcoming_Completed_Videos();
            Completed_Videos.BorderThickness = new Thickness(0, 0, 0, 5);
            Current_Live_Video_Type = 2;
            Get_Live_Video_List_According_To_Type();
        }

        /// <summary>
        /// Sets the three class tabs back to the unselected 4-pixel bottom border.
        /// </summary>
        private void Reset_Live_Upcoming_Completed_Videos()
        {
            Live_Videos.BorderThickness = new Thickness(0, 0, 0, 4);
            Upcoming_Videos.BorderThickness = new Thickness(0, 0, 0, 4);
            Completed_Videos.BorderThickness = new Thickness(0, 0, 0, 4);
        }

        /// <summary>
        /// Starts a fresh class listing: list, completed flag and page counter are reset before the
        /// worker starts, then a non-modal loader runs Get_Live_Videos_List_From_API_DoWork.
        /// </summary>
        private void Get_Live_Video_List_According_To_Type()
        {
            Page_Heading.Text = Current_Live_Video_Type == 0 ? "Live Classes" : Current_Live_Video_Type == 1 ? "Upcoming Classes" : "Completed Classes";
            Live_Videos_List = new List<Live_Video_Data_New>();
            Live_Loading_Completed = false;
            Live_Video_Page = 0;
            LoadingBackgroundWorker Live_Loader = new LoadingBackgroundWorker() { Owner = this };
            Live_Loader.DoWork += Get_Live_Videos_List_From_API_DoWork;
            Live_Loader.RunWorkerComplete += Get_Live_Videos_List_From_API_RunWorkerComplete;
            Live_Loader.Show();
            Display_Windows.Clear();
            Tiles_Area.Children.Clear();
            GC.Collect();
            Security_Message_Area.Visibility = Visibility.Collapsed;

        }

        /// <summary>
        /// Left empty; the worker's completion changes nothing here.
        /// </summary>
        private void Get_Live_Videos_List_From_API_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        #endregion
        #endregion
    }
}
