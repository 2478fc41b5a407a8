using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using System.Reflection;
using System.Net;
using System.IO;
using System.Globalization;
using WelneNia.Models;
using Windows.Devices.Geolocation;


namespace WelneNia
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Position_list is a shared list. Its entries pair a position with an upvote count, both
        /// held as text.
        /// </summary>
        public static List<upvoteData> Position_list = new List<upvoteData>();
        /// <summary>
        /// The Download_Video_Page object that is in charge of downloading video
        /// </summary>
        public static Partial_View.Download_Video_Page Offline_File_Downloader;
        /// <summary>
        /// The Download_Pdf_Page object that is in charge of downloading pdf
        /// </summary>
        public static Partial_View.Download_Pdf_Page Offline_File_Downloader_pdf;

        public static bool Unpvotes_Attempted = false;
        public static bool Attempted_Upvotes_Count = false;


        /// <summary>
        /// The local database used by the app
        /// </summary>
        public static LocalDatabase localDatabase;

        public static Controls.Chat_audioPlayer currentlyPlayingAudio = null;
        public static Chat_folder.Chat_audio_displayer currentlyPlayingAudiochat = null;
        public static string PurchaseDate;
        static Geolocator locator;
        public static bool First_Due_Payment = false;

        /// <summary>
        /// Whether the staging configuration is used
        /// </summary>
        public static bool Staging;
        public static string isPinEnable;
        public static string in_app_pdf_download;
        public static string isDeleteButtonEnable;
        /// <summary>
        /// Version of this application
        /// </summary>
        public static double Version;

        /// <summary>
        /// A Boolean value indicating whether the user is on the first page of the Course
        /// </summary>
        public static bool Is_Course_open = false;


        /// <summary>
        /// A boolean value indicating if the download was a success
        /// </summary>
        public static bool downloadsuccess = false;
        /// <summary>
        /// Lets click on whether or not a video is clicked
        /// </summary>
        public static bool upload_check = false;
        /// <summary>
        /// A Boolean value indicating whether the application is in Offline mode
        /// </summary>
        public static bool Offline_Application = false;

        /// <summary>
        /// The App Datamodel
        /// </summary>
        public class Data_Model
        {
            public string Data { get; set; }
            public string primary_color { get; set; }
            public string secondary_color { get; set; }
        }

        /// <summary>
        /// Is it enabled to highly secure the file
        /// </summary>
        public static bool Security_Required { get; set; }

        /// <summary>
        /// Name of the app
        /// </summary>
        public new static string Name { get; set; }

        /// <summary>
        /// Backing value for Server_Time. It moves on only through the once-a-second tick below, so
        /// a late tick makes it fall behind real elapsed time.
        /// </summary>
        private static DateTimeOffset _Server_Time;
        /// <summary>
        /// Time as per the Server
        /// </summary>
        public static DateTimeOffset Server_Time
        {
            get
            {
                return _Server_Time;
            }
            set
            {
                // Every assignment replaces the value, including the one made by each tick. A new
                // time from the server therefore resets the running clock to that time.
                _Server_Time = value;
                // The interval is set, the Tick handler attached and the timer started only while
                // the timer is not running. Nothing here stops it, so the handler is attached
                // once, on the first assignment. Every later assignment only stores the value.
                if (!Server_Time_Extended.IsEnabled)
                {
                    Server_Time_Extended.Interval = TimeSpan.FromSeconds(1);
                    Server_Time_Extended.Tick += Server_Time_Extended_Tick;
                    Server_Time_Extended.Start();
                }
            }
        }
        /// <summary>
        /// Timer used to increase the time
        /// </summary>
        private static DispatcherTimer Server_Time_Extended = new DispatcherTimer() { };

        /// <summary>
        /// Triggered when the <see cref="Server_Time_Extended"/> timer ticks
        /// </summary>
        private static void Server_Time_Extended_Tick(object sender, EventArgs e)
        {
            try
            {
                // This goes through the setter, which sees the timer enabled and just stores the
                // value. AddSeconds throws ArgumentOutOfRangeException past
                // DateTimeOffset.MaxValue. The empty catch then leaves the time unchanged.
                Server_Time = Server_Time.AddSeconds(1);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Username
        /// </summary>
        public static string User_Name { get; set; }
        /// <summary>
        /// Mobile Number
        /// </summary>
        public static string mobile_number { get; set; }

        /// <summary>
        /// Login_OTP
        /// </summary>
        public static string Otp_Login { get; set; }

        /// <summary>
        /// disable_pdf_download
        /// </summary>
        public static string disable_pdf_download { get; set; }


        /// <summary>
        /// Hides the signup
        /// </summary>
        public static string Hide_signup { get; set; }


        /// <summary>
        /// show only one Content for Auto Playing
        /// </summary>
        public static string same_content_view { get; set; }

        public static string live_Class_Feedback { get; set; }
        /// <summary>
        /// User Id 
        /// </summary>
        public static string User_ID { get; set; }
        public static string secretkeynew { get; set; }
        /// <summary>
        /// The site key
        /// </summary>
        public static string sitekey { get; set; }

        /// <summary>
        /// PC Id
        /// </summary>
        public static string PC_ID { get; set; }

        /// <summary>
        /// Is this application in debug mode
        /// </summary>
        public static bool Debugging { get; set; }
        public static bool Download_click { get; set; }
        /// <summary>
        ///  Is this application in pdf_click
        /// </summary>
        public static bool pdf_click { get; set; }
        



        /// <summary>
        /// Is this Machine a virtual one
        /// </summary>
        public static bool Virtual_Machine { get; set; }

        public static bool GetBlueStack { get; set; }

        /// <summary>
        /// Path of local settings folder
        /// </summary>
        public static string Local_Application_Path { get; set; }
        /// <summary>
        /// Path of the Documents Folder
        /// </summary>
        public static string Desktop_Path { get; set; }

        /// <summary>
        /// Version as per the App Status
        /// </summary>
        public static double Server_App_Version { get; set; }
        /// <summary>
        /// Min Version as per the App Status
        /// </summary>
        public static double Server_App_Min_Version { get; set; }
        /// <summary>
        /// Is it soft version update request
        /// </summary>
        public static bool Server_Soft_Update { get; set; }
        /// <summary>
        /// Startup Message provided by the server
        /// </summary>
        public static string Server_Startup_Message { get; set; }
        /// <summary>
        /// Is this app good to proceed to use
        /// </summary>
        public static bool Server_Proceed_App { get; set; }
        /// <summary>
        /// Server App Setup Download Link
        /// </summary>
        public static string Server_App_Setup_Link { get; set; }
        /// <summary>
        /// Server App Setup image link
        /// </summary>
        public static string Startup_image { get; set; }

        public static string Vdc_Token { get; set; }

        public static string Country_Check { get; set; }

        /// <summary>
        /// The cache management to manage cache tasks
        /// </summary>
        public static Cache_Management Cache_Management { get; set; }

        /// <summary>
        /// Latitude
        /// </summary>
        public static double lat { get; set; }
        /// <summary>
        /// Current folder id;
        /// </summary>
        public static string folder_id { get; set; }
       public static int combocourse_PageNo { get; set; }

       /// <summary>
       /// Longitude
       /// </summary>
        public static double lng { get; set; }

        public static string IsLayoutHorizontal { get; set; }
        public static string hideWatermark { get; set; }
        public static string isSubjectLayoutGrid { get; set; }
        public static string Downloads { get; set; }
        public static bool isSubjectSkip { get; set; }
        public static string Cat_Type { get; set; }

        /// <summary>
        /// Long lat status
        /// </summary>
        public static PositionStatus Geo_Status { get; set; }

        /// <summary>
        /// Constructor to create Application
        /// </summary>
        public App()
        {
            InitializeComponent();
            Staging = false;
            if (Staging)
            {
                Client_details c_details_staging = ClientAppId_staging.ClientId(appid: "657");
                clientdetails.appid = c_details_staging.appid;
                clientdetails.login_resource = c_details_staging.login_resource;
                clientdetails.logopath = c_details_staging.logopath;
                clientdetails.Startup_image = c_details_staging.Startup_image;
                Startup_image = c_details_staging.Startup_image;
                clientdetails.primarycolor = c_details_staging.primarycolor;
                clientdetails.secondarycolor = c_details_staging.secondarycolor;
                clientdetails.termsandservice = c_details_staging.termsandservice;
                clientdetails.Companyname = c_details_staging.Companyname;
                clientdetails.version = c_details_staging.version;
                clientdetails.firebaseurl = c_details_staging.firebaseurl;
                clientdetails.Firebasekey = c_details_staging.Firebasekey;
                clientdetails.accountid = c_details_staging.accountid;
                clientdetails.acesskey = c_details_staging.acesskey;
                clientdetails.secretkey = c_details_staging.secretkey;
                clientdetails.complementary_color = c_details_staging.complementary_color;
                clientdetails.primary_mobileNo = c_details_staging.primary_mobileNo;
                clientdetails.secondary_mobileNo = c_details_staging.secondary_mobileNo;
                clientdetails.contact_email = c_details_staging.contact_email;
                clientdetails.contact_address = c_details_staging.contact_address;
                clientdetails.appGUID = c_details_staging.appGUID;
                clientdetails.startup_background_color = c_details_staging.startup_background_color;
                clientdetails.foreground_color_1 = c_details_staging.foreground_color_1;
                clientdetails.foreground_color_2 = c_details_staging.foreground_color_2;
                clientdetails.Bucket_Name = c_details_staging.Bucket_Name;
                clientdetails.CloudFront_URL = c_details_staging.CloudFront_URL;
                clientdetails.Cognito_ID = c_details_staging.Cognito_ID;
                clientdetails.S3_Region = c_details_staging.S3_Region;
                Version = Convert.ToInt32(c_details_staging.version);

            }
            else
            {
                // Settings come from ClientAppId for the app id given and are copied onto the
                // shared clientdetails one field at a time. A field added to Client_details is not
                // carried over unless it is added to this list. The contact email and both mobile
                // numbers are not copied here. Get_Version_And_Message_Info sets them from the
                // server response.
                Client_details c_details = ClientAppId.ClientId(appid: "467");
                clientdetails.appid = c_details.appid;
                clientdetails.login_resource = c_details.login_resource;
                clientdetails.logopath = c_details.logopath;
                clientdetails.Startup_image = c_details.Startup_image;
                Startup_image = c_details.Startup_image;
                clientdetails.primarycolor = c_details.primarycolor;
                clientdetails.secondarycolor = c_details.secondarycolor;
                clientdetails.termsandservice = c_details.termsandservice;
                clientdetails.Companyname = c_details.Companyname;
                clientdetails.version = c_details.version;
                clientdetails.firebaseurl = c_details.firebaseurl;
                clientdetails.Firebasekey = c_details.Firebasekey;
                clientdetails.accountid = c_details.accountid;
                clientdetails.acesskey = c_details.acesskey;
                clientdetails.secretkey = c_details.secretkey;
                clientdetails.complementary_color = c_details.complementary_color;
                clientdetails.contact_address = c_details.contact_address;
                clientdetails.appGUID = c_details.appGUID;
                clientdetails.startup_background_color = c_details.startup_background_color;
                clientdetails.foreground_color_1 = c_details.foreground_color_1;
                clientdetails.foreground_color_2 = c_details.foreground_color_2;
                clientdetails.Bucket_Name = c_details.Bucket_Name;
                clientdetails.CloudFront_URL = c_details.CloudFront_URL;
                clientdetails.Cognito_ID = c_details.Cognito_ID;
                clientdetails.S3_Region = c_details.S3_Region;
                try
                {
                    // Whole numbers parse directly, so "12" gives 12. A value such as "3.5" makes
                    // Convert.ToInt32 throw FormatException, and double.Parse then reads it with
                    // the invariant culture. If both fail, the exception leaves the constructor.
                    Version = Convert.ToInt32(c_details.version);
                }
                catch { Version = double.Parse(c_details.version, CultureInfo.InvariantCulture); }
            }

            Data_Model Data = new Data_Model();
            Data.secondary_color = clientdetails.secondarycolor;
            Data.primary_color = clientdetails.primarycolor;
            Resources["primary_color"] = new SolidColorBrush(Colors.Green);
        }

        /// <summary>
        /// The Initialize function
        /// </summary>
        public static void Initialize_Data(BackgroundWorker Loader)
        {
            // Steps run in a fixed order on the loader's thread. Each Increase_Progress call marks
            // one step as done.
            Security_Required = true;

            // Allows TLS 1.0 through 1.3. This applies to connections made through
            // ServicePointManager-based classes such as HttpWebRequest and WebClient opened after
            // this line.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls |  SecurityProtocolType.Tls11 |
                SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;


            // Reads Disabled until the first StatusChanged event replaces it.
            Geo_Status = PositionStatus.Disabled;
            locator = new Geolocator
            {
                DesiredAccuracy = PositionAccuracy.High,
                DesiredAccuracyInMeters = 10,
            };
            locator.StatusChanged += Locator_StatusChanged;
            // Attaching PositionChanged is what starts position updates. lat and lng stay 0 until
            // the first reading arrives.
            locator.PositionChanged += Locator_PositionChanged;


            Increase_Progress(Loader);
            Debugging = Get_Debugging_State();
            Increase_Progress(Loader);
            Convert.ToDouble(clientdetails.version, CultureInfo.InvariantCulture);
            // FullName has the form "Name, Version=…, Culture=…, PublicKeyToken=…", so the first
            // comma-separated part is the simple assembly name. Both folder names below use it.
            Name = Assembly.GetExecutingAssembly().FullName.Split(',').First();
            Increase_Progress(Loader);
            // Roaming application data and Documents each get a folder named after the assembly.
            // Both exist before any later step runs. CreateDirectory throws if the folder cannot
            // be made, which ends initialization.
            Local_Application_Path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + Name;
            Desktop_Path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "\\" + Name;
            if (!Directory.Exists(Local_Application_Path))
            {
                Directory.CreateDirectory(Local_Application_Path);
            }
            if (!Directory.Exists(Desktop_Path))
            {
                Directory.CreateDirectory(Desktop_Path);
            }
            Increase_Progress(Loader);
            // Both checks only record flags; nothing in this method acts on them.
            Virtual_Machine = Helper.DetectVirtualMachine();
            GetBlueStack = Helper.Get_BlueStack();
            Increase_Progress(Loader);
            Initialize_LibVLC();
            Increase_Progress(Loader);
            // Runs synchronously on the loader's thread, so a slow server holds the progress at
            // this step.
            Get_Version_And_Message_Info();
            Increase_Progress(Loader);
            Cache_Management = new Cache_Management(true);
            Increase_Progress(Loader);
            BoxedAppSDK.NativeMethods.BoxedAppSDK_SetContext(GUID);
            BoxedAppSDK.NativeMethods.BoxedAppSDK_Init();


        }

        private static void Locator_StatusChanged(Geolocator sender, StatusChangedEventArgs args)
        {
            Geo_Status = args.Status;
        }
        private static void Locator_PositionChanged(Geolocator sender, PositionChangedEventArgs args)
        {
            // If reading Coordinate.Latitude and Longitude throws, the same values are read
            // through Coordinate.Point.Position. An exception there escapes the handler.
            try
            {
                lat = args.Position.Coordinate.Latitude;
                lng = args.Position.Coordinate.Longitude;
            }
            catch
            {
                lat = args.Position.Coordinate.Point.Position.Latitude;
                lng = args.Position.Coordinate.Point.Position.Longitude;
            }
        }

        private static void Get_Version_And_Message_Info()
        {
            try
            {
                API_Response Server_Check = API_Manager.Get_Version();
                // When status is false nothing below is assigned, so every switch keeps its
                // earlier value, which is null on the first run. Country_Check becomes "0" only
                // through the catch.
                if(Server_Check.status == true)
                {
                    // The as cast gives null when data is of another type, and the next line then
                    // throws into the catch. An exception part-way leaves the fields above it
                    // already set.
                    Application_Version_Data Version_data = Server_Check.data as Application_Version_Data;
                    Otp_Login = Version_data.permissions.otp_login;
                    disable_pdf_download = Version_data.permissions.disable_pdf_download;
                    // A missing value becomes "0".
                    PdfViewOnVideoList = Version_data.permissions.PdfView_On_VideoList != null ? Version_data.permissions.PdfView_On_VideoList : "0";
                    clientdetails.contact_email = Version_data.permissions.contactus_email;
                    clientdetails.primary_mobileNo = Version_data.permissions.contactus_mobile1;
                    clientdetails.secondary_mobileNo = Version_data.permissions.contactus_mobile2;
                    Hide_signup = Version_data.permissions.hide_signup;
                    // Only an empty string becomes "0"; null passes through unchanged.
                    same_content_view = Version_data.permissions.same_content_view != "" ? Version_data.permissions.same_content_view : "0" ;
                    // The watermark switch is read from floating_mobile_number; null becomes "0".
                    hideWatermark = Version_data.permissions.floating_mobile_number == null ? "0" : Version_data.permissions.floating_mobile_number;
                    Country_Check = Version_data.permissions.country;
                    // null becomes "0", so Country_Check is never null after a successful
                    // response.
                    if (Version_data.permissions.country != null)
                    {
                        Country_Check = Version_data.permissions.country;
                    }
                    else
                    {
                        Country_Check = "0";
                    }

                    // Both versions are parsed with the invariant culture. A null or non-numeric
                    // value throws into the catch after the switches above are already set.
                    Server_App_Version = double.Parse(Version_data.version, CultureInfo.InvariantCulture);
                    Server_App_Min_Version = double.Parse(Version_data.min_version, CultureInfo.InvariantCulture);
                    // Only "1" marks a forced update. Any other value, null included, counts as a
                    // soft update.
                    Server_Soft_Update = Version_data.force_update == "1" ? false : true;
                    // The choice follows the operating system, not the process. A 32-bit build
                    // running on 64-bit Windows still gets app_url.
                    if (Environment.Is64BitOperatingSystem)
                    {
                        Server_App_Setup_Link = Version_data.app_url;
                    }
                    else
                    {
                        Server_App_Setup_Link = Version_data.app_url_86;
                    }
                }
            }
            catch
            {
                // Only Country_Check gets a fallback; the other fields keep whatever they held.
                Country_Check = "0";
            }
        }
        private static void Initialize_LibVLC()
        {
            try
            {
                // Loads the native libVLC libraries. Any failure is ignored here and startup
                // carries on.
                LibVLCSharp.Shared.Core.Initialize(null);
            }
            catch { }
        }

        /// <summary>
        /// Increase the progress value
        /// </summary>
        public static void Increase_Progress(BackgroundWorker Loader)
        {
            // The step is computed with integer division. With inc = 9 each step is 100 / 9 = 11,
            // so the eight calls in Initialize_Data report 0, 11, 22 … 77 and never 100. An inc
            // above 100 makes every step 0, and inc = 0 throws DivideByZeroException.
            // ReportProgress throws InvalidOperationException unless the worker's
            // WorkerReportsProgress is true.
            Loader.ReportProgress(progress * (100 / inc));
            // The count is static and never reset, so a second Initialize_Data run continues from
            // 8.
            progress++;
        }

        /// <summary>
        /// Get the debugging state
        /// </summary>
        private static bool Get_Debugging_State()
        {
            // Only the file's presence matters; its contents are never read. Debug_File is
            // resolved against the current working directory, which need not be the executable's
            // folder.
            return File.Exists(Debug_File);
        }

        /// <summary>
        /// Debug file path
        /// </summary>
        public static string Debug_File = Environment.CurrentDirectory + "/debug.txt";

        /// <summary>
        /// The Progress of the Progressbar
        /// </summary>
        public static int progress = 0;

        /// <summary>
        /// The Total progressbar increment required
        /// </summary>
        public static int inc = 9;
        public static int pinnvvallue = 0;
        public static int unpinnvvallue = 2;
        public static Client_details clientdetails = new Client_details();
        /// <summary>
        /// It Contains the Backend Json Data in Local_filedata form 
        /// </summary>
        public static Local_filedata clientdetails_data = new Local_filedata();
        public static bool enc_dec_successfull = true;

        public static string chat_message_Link_URL { get; set; }
        public static string chat_message_PDF_URL { get; set; }

        /// <summary>
        /// pdf_Name
        /// </summary>
        public static string pdf_Name { get; set; }
        public static string PdfViewOnVideoList { get; set; }

        /// <summary>
        /// link_Name
        /// </summary>
        public static string link_Name { get; set; }

        /// <summary>
        /// GUID of the app, read from its profile when the class is first used, so that Main's
        /// single-instance mutex has it before the constructor runs
        /// </summary>
        public static string GUID = ClientAppId.ClientId(appid: "467").appGUID;
    }

    /// <summary>
    /// Both values are kept as text, so callers parse the count themselves.
    /// </summary>
    public class upvoteData
    {
        public string Position { get; set; }
        public string upvotes { get; set; }
    }
}
