/*
 * Runs the main dashboard after sign-in. It applies the client's colours and logo, saves the
 * fetched user profile, and records finished offline video and PDF downloads in the local
 * database. It also hides menu entries for certain client app ids. Several checks keep running in
 * the background: a one-second connection check, a three-second Firebase listener that logs the
 * user out when another device's token appears, a background loop that shows download speed, and a
 * security monitor whose notice covers the window with a warning. On first activation a loading
 * dialog fetches user and library data. The remaining fields hold state for the shop, live
 * classes, tests, PDFs and navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Firebase.Database;
using Firebase.Database.Query;
using Microsoft.Win32;
using RestSharp;
using SocketIOClient;
using WelneNia.Controls;
using WelneNia.Models;
using WelneNia.Partial_View;
using static WelneNia.Helper;
using MessageBox = System.Windows.MessageBox;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Dashboard_Window.xaml
    /// </summary>
    public partial class Dashboard_Window : Window
    {
        #region Private Members
        /// <summary>
        /// Login window that opened this dashboard. Forced_Log_Out flags it and shows it again. It
        /// stays null when the parameterless constructor is used.
        /// </summary>
        private Login_Window Login_Screen = null;
        #region Main Categories
        private List<MasterCat> Main_Categories = null;
        readonly List<Course_Data> My_Library_Free_Course_List = new List<Course_Data>();
        readonly List<Course_Data> My_Library_Paid_Course_List = new List<Course_Data>();
        readonly List<Course_Data> My_Library_Batch_Course_list = new List<Course_Data>();
        #endregion
        #region Live_Video_section
        List<Live_Video_Data_New> Live_Videos_List = new List<Live_Video_Data_New>();
        #endregion
        /// <summary>
        /// Firebase client for BasePath. Only the constructor taking the login window creates it,
        /// and the session checker needs it.
        /// </summary>
        FirebaseClient Client1;
        IDisposable Subscribe_Live1;
        /// <summary>
        /// Holds the device-status listener. Each session-check tick disposes it and replaces it.
        /// </summary>
        IDisposable Subscribe_Live2;
        #region Chat_Variables
        /// <summary>
        /// Firebase node path "&lt;appid&gt;/chat_master". The session checker reads
        /// Device_status/&lt;user id&gt; under it.
        /// </summary>
        public string Chat_MasterNode = App.clientdetails.appid + "/chat_master";
        #endregion
        private string BasePath = App.clientdetails.firebaseurl;
        /// <summary>
        /// Ticks every second once Window_Activated starts it. Each tick runs
        /// Check_And_Update_Internet_Status.
        /// </summary>
        readonly DispatcherTimer Internet_Checker_Timer = new DispatcherTimer();
        /// <summary>
        /// Ticks every three seconds from construction until a forced logout stops it.
        /// </summary>
        readonly DispatcherTimer sessionOutChecker_Timer = new DispatcherTimer();
        #region Window History
        readonly Stack<Window_History> Display_Windows = new Stack<Window_History>();
        #endregion
        #region Video_Player_Members
        /// <summary>
        /// Raises Security_Notice when it reports a problem, with the detail in its Error property.
        /// Window_Loaded starts it.
        /// </summary>
        Security_Manager Security_Manager = new Security_Manager();
        /// <summary>
        /// Ticks left before the next real connectivity probe. Starting at 10, ticks count it down
        /// to 0 and the 11th tick probes. A connected result sets it back to 10, so probes run
        /// about every 11 seconds. While disconnected it stays at 0, so every tick probes.
        /// </summary>
        int internet_Check_Count = 10;
        #endregion
        #region UI_Member
        /// <summary>
        /// Lets only the first activation start the user and library loading dialog.
        /// </summary>
        bool First_Time = true;
        #endregion
        List<AllCat> All_Categories = null;
        List<CourseTypeMaster> All_Course_Types = null;
        bool homemenu = true;
        public string ParentID = "";
        private User_Data User_Profile_Details = null;
        private List<Course_Data> My_Library_Data = null;
        #region Chat_Video_Area
        string Current_Playing_Video_URL = "";
        public string chatMesgPDFURL = "";
        #endregion
        #region Network_Speed
        /// <summary>
        /// Window closed when the security manager raises its notice.
        /// </summary>
        Window Current_Open_Window = null;
        /// <summary>
        /// Interface whose IPv4 counters the speed loop samples. It is picked once, at
        /// construction.
        /// </summary>
        NetworkInterface networkInterface = null;
        /// <summary>
        /// Counter values from the previous one-second sample. Both start at 0, so the first
        /// sample's difference is the interface's whole running total.
        /// </summary>
        long bytesSent, bytesReceived;
        /// <summary>
        /// The speed loop keeps sampling while this is false.
        /// </summary>
        private bool _isClosing;
        #endregion
        #region Windows Destktop
        string PDF_Downloading_Link = "";
        #endregion

        #region Shop
        int page = 1;
        bool Internet_message_shown = false;
        private bool is_coupon_available = false;
        private bool Grid_Shop_Clicked = false;

        private int Sub_Cat_ID = 0;
        private List<Shop_Filter_Language> shop_Filter_Languages;
        private bool Is_Shop_Book_Refreshing_Needed = true;
        Book_Package_List_Viewer book_List_Viewer = null;
        private string Shop_Course_Search_String = "";
        Course_Data Recent_Book = null;
        Course_Data Parent_Book = null;
        FolderResult Recent_folder = null;
        FolderResult Parent_folder = null;
        Book_Details_Viewer book_Displayer = null;
        Book_Details_Viewer book_Displayer1 = null;
        Course_Details_Data Course_Details = null;
        Course_Master_Data Course_Master_Data = null;
        bool Combo_check;
        Tile Selected_Tile = null;
        private int Shop_Course_Searching_Page = 1;
        private string Shop_CourseCombo_Search_String = "";
        private bool click_once = true;
        private bool Book_Refreshed;
        public bool is_Folder_Click = false;
        private bool Is_Loading_More_Data = false;
        private bool Is_Page_Loading_Completed = true;
        bool Combo_Course = false;
        List<Course_Data> Searched_Course = null;
        /// <summary>
        /// Set before a course, combo, folder, layer or PDF list loads, so the loaded data is shown
        /// in a new view; cleared once that view is shown.
        /// </summary>
        bool Is_New_Window = false;

        #endregion
        #region Live TEST
        string Current_Resource_ID = "";
        string Recent_Resource_Data = "";
        string Recent_Resource_Name = "";
        #endregion
        private Shop_Course_Content Current_Selected_Resource = null;
        private Shop_Course_Content Current_Selected_Stream = null;
        private FileResult Current_Selected_folder = null;
        string Current_Stream_Id = null;
        #region PDF
        Loading_With_Progress PDF_Downloader_And_Displayer = null;
        /// <summary>
        /// Temporary PDF file under the user's local application data, in CacheData\PDFTemp.dfp.
        /// </summary>
        string Temp_PDF_File_Path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\CacheData\\PDFTemp.dfp";

        #endregion
        string TestId = null;
        #region Live_Test_Member
        List<Test_Series_Data> Live_Test_Seriese_List = new List<Test_Series_Data>();
        /// <summary>
        /// The live test last clicked in the live test list; its dialogs read it.
        /// </summary>
        Test_Series_Data Current_Live_Test = null;
        public string Video_Player_Error = "";
        #endregion
        string newurl;
        #region Subjective Test
        Subjective_Test_Series_Controls test_Series_Controls;
        string filePath;
        #endregion
        string Answer_sheet_url;
        public bool chat_Save_PDF = false;
        private string local_url;
        string video_token;
        public Subjective_test_Model subjective_Test_Model;
        public string pdf_saving_location;
        public string subjective_test_link;
        private int Selected_Subject_ID = 0;
        private int Selected_Topic_ID = 0;
        private int Current_Layer;
        private int _linkClicked = 1;
        public int skip_layerTile = 0;
        private bool isSubjectTopicSkip = false;
        private int firsttime;
        List<Course_FAQ_Data> Course_FAQ_List = null;
        List<Course_Data> Batch_Course_List = null;
        Folder_data Folder_Data_List = null;
        List<NewPdfData> NewPdfDataList = null;
        Course_Overview_Data Course_Overview_Data = null;
        int API_Calling_Place = 0;
        object Current_Book_Displayer = null;
        #region Shop_Filter
        Shop_Filters Shop_Filters = null;

        #endregion

        #region Side_Menu
        public Side_Menu? Side_Menu_Control = null;
        #endregion
        #endregion

        #region Class Members
        public Settings settings { get; set; }
        public Bottom Bottom_menu { get; set; }
        public LeftMenu Left_menu { get; set; }
        #endregion
        #region Home_Page
        bool redirected_from_free_courses = false;
        #endregion
        #region LIVE_TEST
        int current_Live_Test_Type = 0;
        int Live_Test_Page = 1;
        bool Live_Test_Completed = false;
        #endregion
        #region Live_video
        int Current_Live_Video_Type = 0;
        int Live_Video_Page = 1;
        bool Live_Loading_Completed = false;
        Live_Video_Data_New Recent_Live_Video_Data = null;
        #endregion
        #region Shop
        bool back_button = false;
        List<Course_Data> Current_Package_List = null;
        #endregion
        CourseTypeMaster Selected_Course_Type = null;
        #region Shop_Button
        Button Shop_Tile_Button = null;
        #endregion
        #region Offline_handling_Mode
        int Coupon_Type_Opening = 0;
        #endregion
        #region Offline_Course_Purchase

        bool course_purchasing_redirection = false;
        #endregion
        #region Free Video Member
        #endregion
        /// <summary>
        /// Main constructor, used after login. It builds the UI, stores the passed profile, and
        /// fetches the profile again from the API on the UI thread. It then starts the offline
        /// downloaders, Firebase, the session checker, security notices and speed monitoring.
        /// </summary>
        public Dashboard_Window(Login_Window Login_Screen, User_Data user_data = null)
        {
            InitializeComponent();
            Load_dynamicUI();
            this.Login_Screen = Login_Screen;
            
            // The session checker and purchase history read this passed-in object, not the profile
            // fetched on the next line.
            User_Profile_Details = user_data;
            User_Data userdata = (User_Data)API_Manager.Get_User_Profile().data;
            // Only a profile with an id is saved to settings and App.User_ID. The local database
            // and downloaders below are keyed by App.User_ID, so this has to come first.
            if (userdata.id != null)
            {
                WelneNia.Properties.Settings.Default.USER_ID = userdata.id;
                WelneNia.Properties.Settings.Default.Name = userdata.name;
                WelneNia.Properties.Settings.Default.Mobile = userdata.mobile;
                WelneNia.Properties.Settings.Default.email = userdata.email;
                WelneNia.Properties.Settings.Default.Save();
                WelneNia.App.User_ID = userdata.id;
            }

            

            // The handler is wired here, but the timer only starts in Window_Activated.
            this.Internet_Checker_Timer.Tick += Internet_Checker_Timer_Tick;
            this.Internet_Checker_Timer.Interval = TimeSpan.FromSeconds(1);
            // A fresh local database is created before the downloaders, and the offline video
            // count for this user is refreshed.
            App.localDatabase = new LocalDatabase();
            App.localDatabase.Get_Offline_Video_Count_By_User_ID(App.User_ID);
            App.Offline_File_Downloader = new Download_Video_Page(App.User_ID);
            App.Offline_File_Downloader_pdf = new Download_Pdf_Page(App.User_ID);
            // Each completed download is written to the local database through these handlers.
            App.Offline_File_Downloader.Downloading_Complete_Single_File += Offline_File_Downloader_Downloading_Complete_Single_File;
            App.Offline_File_Downloader_pdf.Downloading_Complete_Single_File += Offline_File_Downloader_pdf_Downloading_Complete_Single_File;


            // The client has to exist before the session timer's first tick three seconds later,
            // because that tick subscribes through it.
            Client1 = new FirebaseClient(BasePath);
            #region Session_out_checker
            sessionOutChecker_Timer.Tick += SessionOutChecker_Timer_Tick;
            sessionOutChecker_Timer.Interval = TimeSpan.FromSeconds(3);
            sessionOutChecker_Timer.Start();
            #endregion
            // Subscribed here so that any notice raised after Start_Security runs in Window_Loaded
            // is handled.
            Security_Manager.Security_Notice += Security_Manager_Security_Notice;
            networkInterface = GetActiveNetworkInterface();
            // If no interface is up, this shows a message and returns without starting the loop.
            StartMonitoringInternetSpeed();
            // For app id 531, the matching menu items are collapsed and their grid rows set to
            // zero height, so the remaining items close up with no gaps.
            if (App.clientdetails.appid == "531")
            {
                this.Shop.Visibility = Visibility.Collapsed;
                home_row.Height = new GridLength(0);
                this.Live_Classes.Visibility = Visibility.Collapsed;
                live_vieo_row.Height = new GridLength(0);
                this.Live_Test.Visibility = Visibility.Collapsed;
                live_test_row.Height = new GridLength(0);
                this.Grid_Create_Test.Visibility = Visibility.Collapsed;
                create_test_row.Height = new GridLength(0);
                this.Free_Cources.Visibility = Visibility.Collapsed;
                this.Paid_Cources.Visibility = Visibility.Collapsed;
            }
            // App id 535 hides the shop, library, live test and create-test entries along with
            // their rows.
            if(App.clientdetails.appid == "535")
            {
                this.Shop.Visibility = Visibility.Collapsed;
                home_row.Height = new GridLength(0);
                this.My_Library.Visibility = Visibility.Collapsed;
                mylibrary_row.Height = new GridLength(0);
                this.Live_Test.Visibility = Visibility.Collapsed;
                live_test_row.Height = new GridLength(0);
                this.Grid_Create_Test.Visibility = Visibility.Collapsed;
                create_test_row.Height = new GridLength(0);
            }
            // App id 540 hides only the live test entry and its row.
            if (App.clientdetails.appid == "540")
            {
                this.Live_Test.Visibility = Visibility.Collapsed;
                live_test_row.Height = new GridLength(0);
            }
        }

        /// <summary>
        /// Runs when a PDF download completes, and only if App.enc_dec_successfull is set. It marks
        /// the downloader's last file "Completed" in the local database, confirms only when that
        /// update returns true, and refreshes the offline count either way.
        /// </summary>
        private void Offline_File_Downloader_pdf_Downloading_Complete_Single_File(object sender, EventArgs e)
        {
            if (App.enc_dec_successfull)
            {
                // Locks on the downloader's PreviousDownloader so its Pdf_Info is read and stored
                // as one step.
                lock (App.Offline_File_Downloader_pdf.PreviousDownloader)
                {
                    var info = App.Offline_File_Downloader_pdf.PreviousDownloader.Pdf_Info;
                    if (App.localDatabase.Update_Offline_Pdf(App.User_ID,
                                                        info.Course_Id,
                                                        info.File_Path,
                                                        info.File_Name,
                                                        "Completed",
                                                        info.Pdf_Id))
                    {
                        MessageBox.Show("Pdf Added successfully.");
                    }
                    App.localDatabase.Get_Offline_Video_Count_By_User_ID(App.User_ID);
                }
            }
        }
        public event EventHandler VideoDownloadCompleted;
        /// <summary>
        /// Video counterpart of the PDF handler. It stores the course, video, quality and expiry
        /// details with "302" and "Completed", under a lock on PreviousDownloader.
        /// </summary>
        private void Offline_File_Downloader_Downloading_Complete_Single_File(object sender, EventArgs e)
        {
            if (App.enc_dec_successfull)
            {
                lock (App.Offline_File_Downloader.PreviousDownloader)
                {
                    var info = App.Offline_File_Downloader.PreviousDownloader.Video_Info;
                    if (App.localDatabase.Update_Offline_Video(App.User_ID,
                                                        info.Course_Id,
                                                        info.Video_Id,
                                                        info.Vdc_ID,
                                                        "302",
                                                        info.File_Path,
                                                        info.File_Name,
                                                        info.Quality,
                                                        info.Expiry_Date,
                                                        "Completed"))
                    {
                        // Shown through the application dispatcher, so the message box opens on
                        // the UI thread whatever thread raised the completion event.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            MessageBox.Show("Video Added successfully.");
                        });
                    }
                    App.localDatabase.Get_Offline_Video_Count_By_User_ID(App.User_ID);
                }
            }
        }
        /// <summary>
        /// Builds a reduced dashboard from the name, mobile and email saved in settings. It sets up
        /// the local database and downloaders but starts no profile fetch, Firebase client, session
        /// checker, security subscription or speed monitor. It opens the downloaded videos page
        /// straight away.
        /// </summary>
        public Dashboard_Window()
        {
            InitializeComponent();
            Load_dynamicUI();
            App.localDatabase = new LocalDatabase();
            App.localDatabase.Get_Offline_Video_Count_By_User_ID(App.User_ID);
            user_name.Text = WelneNia.Properties.Settings.Default.Name;
            mobile.Text = WelneNia.Properties.Settings.Default.Mobile;
            email.Text = WelneNia.Properties.Settings.Default.email;
            App.Offline_File_Downloader = new Download_Video_Page(App.User_ID);
            App.Offline_File_Downloader_pdf = new Download_Pdf_Page(App.User_ID);
            this.Internet_Checker_Timer.Tick += Internet_Checker_Timer_Tick;
            this.Internet_Checker_Timer.Interval = TimeSpan.FromSeconds(1);

            try
            {
                // Any exception from opening the downloads page is swallowed, so the window still
                // finishes building.
                this.Dispatcher.Invoke(() =>
                {
                    Side_Menu_Control_Download_Videos(null, null);
                });
            }
            catch { }
            // Only the 531 and 535 hiding rules are applied in this constructor.
            if (App.clientdetails.appid == "531")
            {
                this.Shop.Visibility = Visibility.Collapsed;
                home_row.Height = new GridLength(0);
                this.Live_Classes.Visibility = Visibility.Collapsed;
                live_vieo_row.Height = new GridLength(0);
                this.Live_Test.Visibility = Visibility.Collapsed;
                live_test_row.Height = new GridLength(0);
                this.Grid_Create_Test.Visibility = Visibility.Collapsed;
                create_test_row.Height = new GridLength(0);
                this.Free_Cources.Visibility = Visibility.Collapsed;
                this.Paid_Cources.Visibility = Visibility.Collapsed;
            }
            if (App.clientdetails.appid == "535")
            {
                this.Shop.Visibility = Visibility.Collapsed;
                home_row.Height = new GridLength(0);
                this.My_Library.Visibility = Visibility.Collapsed;
                mylibrary_row.Height = new GridLength(0);
                this.Live_Test.Visibility = Visibility.Collapsed;
                live_test_row.Height = new GridLength(0);
                this.Grid_Create_Test.Visibility = Visibility.Collapsed;
                create_test_row.Height = new GridLength(0);
            }

        }


        /// <summary>
        /// async void and not awaited by the constructor that starts it. It samples the interface's
        /// IPv4 counters once a second on a thread-pool thread and updates the speed label and its
        /// colour. Any exception ends monitoring silently.
        /// </summary>
        private async void StartMonitoringInternetSpeed()
        {
            try
            {
                if (networkInterface == null)
                {
                    // Marshalled to the application dispatcher, so the message shows on the UI
                    // thread.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        MessageBox.Show("No active network interface found.");
                    });
                    
                    return;
                }

                // The loop runs on a thread-pool thread, so Thread.Sleep there does not freeze the
                // UI.
                await Task.Run(() =>
                {
                    while (!_isClosing)
                    {
                        var ipStats = networkInterface.GetIPv4Statistics();
                        long newBytesSent = ipStats.BytesSent;
                        long newBytesReceived = ipStats.BytesReceived;

                        // The difference from the last sample is the bytes moved in roughly the
                        // past second.
                        long bytesSentDiff = newBytesSent - bytesSent;
                        long bytesReceivedDiff = newBytesReceived - bytesReceived;

                        bytesSent = newBytesSent;
                        bytesReceived = newBytesReceived;

                        // Integer division rounds down. For example, 64,000 bytes received gives
                        // 512,000 bits, then 500 Kbps.
                        long speedReceivedKbps = (bytesReceivedDiff * 8) / 1024; // Kilo bits per second
                        long speedReceivedMbps = (bytesReceivedDiff * 8) / (1024 * 1024);
                        // Invoke blocks the loop until the UI thread has applied the label and
                        // colour.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            // From 1 to 1024 Kbps shows yellow in Kbps. Above 1024 shows green in
                            // Mbps: 256,000 bytes gives 2000 Kbps, and 2,048,000 / 1,048,576
                            // rounds down to 1 Mbps. Zero or a negative difference, as after a
                            // counter reset, shows red "0 Kbps".
                            if (speedReceivedKbps > 0 && speedReceivedKbps <= 1024)
                            {
                                ReceivedSpeedTextBlock.Text = string.Format("{0:F2} Kbps", speedReceivedKbps);
                                Internet_Speed_Logo.Background = new SolidColorBrush(Color.FromRgb(255, 255, 0));
                            }
                            else if (speedReceivedKbps > 1024)
                            {
                                ReceivedSpeedTextBlock.Text = string.Format("{0:F2} Mbps", speedReceivedMbps);
                                Internet_Speed_Logo.Background = new SolidColorBrush(Color.FromRgb(0, 255, 0));
                            }
                            else
                            {
                                ReceivedSpeedTextBlock.Text = "0 Kbps";
                                Internet_Speed_Logo.Background = new SolidColorBrush(Color.FromRgb(255, 0, 0));


                            }
                        });
                        Thread.Sleep(1000); // Sleep for a second after updating the speeds
                    }
                });
            }
            catch { }
        }

        /// <summary>
        /// Returns the first interface, in enumeration order, that is up and is not loopback.
        /// Returns null when none matches.
        /// </summary>
        private NetworkInterface GetActiveNetworkInterface()
        {
            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (networkInterface.OperationalStatus == OperationalStatus.Up &&
                    networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    return networkInterface;
                }
            }
            return null; // No active network interface found
        }
        private void Load_dynamicUI()
        {
            WelneNia.Models.Client_details Details = new WelneNia.Models.Client_details();
            Details.secondarycolor = App.clientdetails.secondarycolor;
            Details.primarycolor = App.clientdetails.primarycolor;
            Details.logopath = App.clientdetails.logopath;
            Details.version = App.clientdetails.version;
            Details.foreground_color_1 = App.clientdetails.foreground_color_1;
            Details.foreground_color_2 = App.clientdetails.foreground_color_2;
            Version_Displayer.DataContext = Details;
            Version_Displayer.Text = "Copyright © " + App.Server_Time.Year.ToString() + " " + App.clientdetails.Companyname + " V " + App.clientdetails.version ;
            Data_Model details = new Data_Model();
            details.secondary_color = App.clientdetails.secondarycolor;
            details.primary_color = App.clientdetails.primarycolor;
            details.foreground_color_1 = App.clientdetails.foreground_color_1;
            this.DataContext = details;
            // new Uri needs an absolute path or URI in logopath. A relative value throws
            // UriFormatException.
            BitmapImage logo = new BitmapImage(new Uri(App.clientdetails.logopath));
            App_logo.Source = logo;
            this.Icon = new BitmapImage(new Uri(App.clientdetails.logopath));
            string color = App.clientdetails.secondarycolor;
            var converter = new System.Windows.Media.BrushConverter();
            // ConvertFrom throws when the colour string cannot be parsed. Freezing makes the brush
            // read-only.
            var brush = (System.Windows.Media.Brush)converter.ConvertFrom(color);
            brush.Freeze();  // Freeze the brush for performance optimization
            string color1 = App.clientdetails.secondarycolor;
            var converter1 = new System.Windows.Media.BrushConverter();
            var brush1 = (System.Windows.Media.Brush)converter1.ConvertFrom(color1);
            brush1.Freeze();  // Freeze the brush for performance optimization
            // App id 540 swaps the shop, library and live class icons for images packed in the
            // application's resources.
            if (App.clientdetails.appid == "540")
            {
                Uri Shop_Uri = new Uri("pack://application:,,,/Images/home_new.png");
                Uri MyLibrary_Uri = new Uri("pack://application:,,,/Images/my_library_new.png");
                Uri Live_Class_Uri = new Uri("pack://application:,,,/Images/liveclass_new.png");
                BitmapImage Shop_BitImage = new BitmapImage(Shop_Uri);
                BitmapImage MyLibrary_BitImage = new BitmapImage(MyLibrary_Uri);
                BitmapImage Live_Uri = new BitmapImage(Live_Class_Uri);
                Shop.Source = Shop_BitImage;
                My_Library.Source = MyLibrary_BitImage;
                Live_Classes.Source = Live_Uri;
            }
        }
        #region User_and_My_Libray_Data_Initial_Loading         
        /// <summary>
        /// Each tick subscribes to Device_status/&lt;user id&gt; in Firebase. When the device_token
        /// child differs from this PC's id, it logs the user out on the UI thread. Exceptions such
        /// as a missing profile are swallowed, so the next tick simply tries again.
        /// </summary>
        private void SessionOutChecker_Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Each tick listens afresh, so the listener of the previous tick is dropped first.
                Subscribe_Live2?.Dispose();
                // Firebase callbacks arrive off the UI thread, hence the Dispatcher.Invoke below.
                Subscribe_Live2 = Client1
                       .Child(Chat_MasterNode)
                       .Child("Device_status")
                       .Child(User_Profile_Details.id)
                       .AsObservable<string>()
                       .Subscribe(message =>
                       {
                           // Only the device_token key is compared, and other children of the node
                           // are ignored. A token equal to GetPCID() means this machine still
                           // holds the session.
                           if (message.Key == "device_token" && message.Object != Helper.GetPCID())
                           {
                               this.Dispatcher.Invoke(() =>
                               {
                                   // Stopped first so that no later tick subscribes again for a
                                   // window that is closing.
                                   sessionOutChecker_Timer.Stop();

                                   Forced_Log_Out();
                               });
                           }
                       });
            }
            catch (Exception)
            {

            }
        }
        #endregion  
        /// <summary>
        /// Closes the current open window, then covers the dashboard with the security message
        /// followed by Security_Manager.Error. It uses Dispatcher.Invoke because the notice may
        /// come from another thread, and swallows all errors.
        /// </summary>
        private void Security_Manager_Security_Notice(object sender, EventArgs e)
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        // Closing is attempted separately so that a failure there still lets the
                        // message appear.
                        this.Current_Open_Window?.Close();
                    }
                    catch { }
                    this.Security_Message.Text = "Suspicious activity has been detected. Please try again later." +
                        "\n\nThis might happen because of one of the following reason." +
                        "\n1. You might have any screen sharing application open." +
                        "\n2. You might have connected any secondary display to your system." +
                        "\n3. You might be having any video recording application open." +
                        "\n\nPlease ensure the above points because these are against the rules and regulation." +
                        "\n\n\nError" +
                        "\n---------------------------------" +
                        "\n" + Security_Manager.Error;
                    this.Security_Message_Area.Visibility = Visibility.Visible;
                });
            }
            catch
            {

            }
        }
        private void Internet_Checker_Timer_Tick(object sender, EventArgs e)
        {
            Check_And_Update_Internet_Status();
        }
        #region Toolbar_Methods        
        private event EventHandler Refresh_Event_Handler;
        #endregion
        /// <summary>
        /// Returns true only on a tick that probed and found a connection. During the countdown
        /// ticks it returns false whatever the real state, and the tick handler ignores the result.
        /// </summary>
        private bool Check_And_Update_Internet_Status()
        {
            bool is_connected = false;

            if (internet_Check_Count > 0)
            {
                internet_Check_Count--;
            }
            else if (!Helper.Check_Internet_Connection())
            {
                // While offline, the side panels are hidden and the downloaded videos page is
                // opened again on every tick.
                side_grid.Visibility = Visibility.Collapsed;
                Side_Menu.Visibility = Visibility.Collapsed;

                is_connected = false;
                txt_Internet_Status.Text = "Disconnected";
                Internet_Status_Logo.Background = new SolidColorBrush(Color.FromRgb(255, 0, 0));


                if (!Internet_message_shown)
                {

                    Internet_message_shown = true;
                    Internet_message_shown = false;
                }

                try
                {
                    // The tick already runs on the UI thread, so Invoke here runs the call
                    // synchronously.
                    this.Dispatcher.Invoke(() =>
                    {
                        Side_Menu_Control_Download_Videos(null, null);
                    });
                }
                catch { }
            }
            else
            {
                side_grid.Visibility = Visibility.Visible;
                Side_Menu.Visibility = Visibility.Visible;
                is_connected = true;
                txt_Internet_Status.Text = "Connected";
                Internet_Status_Logo.Background = new SolidColorBrush(Color.FromRgb(0, 255, 0));

                // A successful probe restarts the ten-tick wait.
                internet_Check_Count = 10;
            }
            return is_connected;
        }
        #region PDF_Member
        #endregion
        #region Fees
        #endregion
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Security monitoring starts once the window has loaded, after the notice handler was
            // attached in the constructor.
            Security_Manager.Start_Security();
        }
        /// <summary>
        /// Activated fires each time the window gains focus. It records this window's handle and
        /// starts the connection timer, but the loading dialog runs only once.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            Set_Current_Window_Handle(this);
            Internet_Checker_Timer.Start();
            
            if (First_Time)
            {
                First_Time = false;

                // The loading dialog is owned by this window and runs the user and My Library
                // loading handlers.
                LoadingBackgroundWorker worker = new LoadingBackgroundWorker(null) { Owner = this };
                worker.DoWork += User_And_My_Library_Data_Loading_DoWork;
                worker.RunWorkerComplete += User_And_My_Library_Data_Loading_RunWorkerComplete;
                worker.Show();
            }
        }

        #region Shop_Member

        #endregion
        #region Live_TEST_Member        

        #endregion
        #region MyLibrary_Thumbnail_Download

        #endregion


        #region Recent_Location_Management


        private void Get_Purchase_History_From_API_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {

        }

        /// <summary>
        /// Fetches purchase history page 1 on the worker's thread, then builds the list viewer on
        /// the UI thread with the profile's id, name, mobile and email. Any exception is swallowed.
        /// </summary>
        private void Get_Purchase_History_From_API_DoWork(object sender, DoWorkEventArgs e)
        {
            API_Response res = API_Manager.Get_Purchase_History(1);
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    if (res.status)
                    {
                        Resource_List_Viewer list = new Resource_List_Viewer((List<Course_Purchase_History>)res.data, User_Profile_Details.id, User_Profile_Details.name, User_Profile_Details.mobile, User_Profile_Details.email);
                        // The current page heading travels with the viewer in its Tag.
                        list.Tag = Page_Heading.Text;
                        Add_And_Manage_Window_and_Tile((UserControl)list);
                    }
                    else
                    {
                        // A failed call shows the no-data view only while online. A message
                        // containing "logged", in any case, also forces logout; offline, only the
                        // connection message appears.
                        if (Helper.Check_Internet_Connection())
                        {
                            if (!res.status)
                            {
                                No_Data_Found_diplayarea();
                            }
                            if (res.message.ToLower().Contains("logged"))
                                Forced_Log_Out();
                        }
                        else
                        {
                            MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information");

                        }


                    }

                });
            }
            catch
            {

            }
        }

        #endregion

        #region Test_Series_Member
        #region PDF_Viewer
        #endregion
        #endregion
        #region FAQ
        #endregion
        #region Forced_Log_back
        /// <summary>
        /// Clears the stored CST_ID and USER_ID, flags and shows the login window if there is one,
        /// and closes the dashboard. It then starts a process named "&lt;Companyname&gt;.exe" by
        /// file name alone. Any failure is swallowed.
        /// </summary>
        private void Forced_Log_Out()
        {
            try
            {
                WelneNia.Properties.Settings.Default.CST_ID = "";
                WelneNia.Properties.Settings.Default.USER_ID = "";
                WelneNia.Properties.Settings.Default.Save();
                // Back_From_Dashboard is set before Show, so the login window sees the flag when
                // it reappears.
                if (Login_Screen != null)
                    Login_Screen.Back_From_Dashboard = true;
                Login_Screen?.Show();
                this.Close();
                var str = string.Format($"{App.clientdetails.Companyname}.exe");

                Process.Start(str);
            }
            catch (Exception ex)
            {

            }
        }
        #endregion
        #region Top_Filters_And_Display_Area
        /// <summary>
        /// Collapses every tab strip (library, live classes, live tests, coupons) and the three shop
        /// combos. Callers then show the ones their page needs.
        /// </summary>
        private void Hide_Top_Filters()
        {
            Paid_Cources.Visibility = Visibility.Collapsed;
            Free_Cources.Visibility = Visibility.Collapsed;
            Batch_Cources.Visibility = Visibility.Collapsed;
            Live_Videos.Visibility = Visibility.Collapsed;
            Upcoming_Videos.Visibility = Visibility.Collapsed;
            Completed_Videos.Visibility = Visibility.Collapsed;
            Live_Test_Filter.Visibility = Visibility.Collapsed;
            Upcoming_Test_Filter.Visibility = Visibility.Collapsed;
            Completed_Test_Filter.Visibility = Visibility.Collapsed;
            Coupon_Available.Visibility = Visibility.Collapsed;
            Coupon_Reedimed.Visibility = Visibility.Collapsed;
            Coupon_Expired.Visibility = Visibility.Collapsed;
            Prefrences_combo_box.Visibility = Visibility.Collapsed;
            Exam_Type_combo_box.Visibility = Visibility.Collapsed;
            Exams_combo_box.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Closes the PDF area and brings the normal page back, as its back button does, before
        /// another page is opened.
        /// </summary>
        private void Reset_pdf_UI()
        {
            // The back button handler is called with null sender and args, so it takes no input
            // from them.
            Back_Button_pdf_MouseDown(null, null);
        }

        /// <summary>
        /// Replaces the content area with the "no data" view.
        /// </summary>
        private void No_Data_Found_diplayarea()
        {
            Data_not_found No_Data = new Data_not_found();
            // The placeholder image is loaded from the application resources at 200 by 200.
            No_Data.img.Source = Helper.GetImageFromResource("Images/No_Data.png");
            No_Data.img.Width = 200;
            No_Data.img.Height = 200;
            No_Data.message.Text = "No Data Found";
            // Display_Area is cleared first, so the no-data view replaces the current content
            // rather than stacking beneath it.
            Display_Area.Children.Clear();
            Display_Area.Children.Add(No_Data);
        }
        #endregion

    }
}
