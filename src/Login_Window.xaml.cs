/*
 * Runs the account window shown before the dashboard. It handles password login, OTP login,
 * sign-up with OTP verification and a two-page profile form, and password reset through an OTP.
 * The panels all live in one window and are switched by changing their Visibility. The flags
 * signUPClick, App.Otp_Login and App.Country_Check decide which checks run and which API_Manager
 * call is made. Each network request is a pair of handlers on a LoadingBackgroundWorker: DoWork
 * reads controls through the dispatcher and calls the API, and RunWorkerComplete treats e.Result
 * as an API_Response and either moves to the next panel or shows the returned message. On success
 * the JWT is written to the application settings, a Dashboard_Window opens and this window hides,
 * while a one-second timer limits how soon an OTP can be resent.
 */
using LibVLCSharp.Shared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using WelneNia.Models;
using static WelneNia.Models.Get_Country_List;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Login_Window.xaml
    /// </summary>
    public partial class Login_Window : Window
    {
        /// <summary>
        /// Stop_Security is called on this instance just before the login window hides and the
        /// dashboard opens. Every success path below does this: password login, OTP login and
        /// sign-up completion.
        /// </summary>
        Security_Manager Security_Manager = new Security_Manager();
        /// <summary>
        /// Holds the dashboard created after a successful login. Window_Activated drops this
        /// reference when Back_From_Dashboard shows that the user has come back.
        /// </summary>
        Dashboard_Window dashboard_Window;
        /// <summary>
        /// Public so that other code can raise it. Window_Activated reads it on the next
        /// activation, clears the mobile and password fields, switches back to the masked password
        /// box and lowers the flag again.
        /// </summary>
        public bool Back_From_Dashboard = false;
        /// <summary>
        /// True while the mobile field is used to request an OTP, which covers sign-up and OTP
        /// login (the constructor sets it for OTP login). False for password login. Submit_Click,
        /// both OTP-sending DoWork handlers and Continue_Forget_Password_Click branch on it.
        /// </summary>
        bool signUPClick = false;
        /// <summary>
        /// Passed to Send_OTP and Verrify_OTP with every request. Resend_MouseDown raises it.
        /// back_button1_MouseDown and the password-mode branch of Go_To_Login_MouseDown lower it.
        /// </summary>
        bool Resend_Clicked = false;
        /// <summary>
        /// Digit recorded by OTP_Text_Box_KeyDown and placed by OTP_Text_Box_KeyUp. A space here
        /// means the last key was not an unmodified digit, so KeyUp adds nothing.
        /// </summary>
        char current_pressed_key = ' ';
        /// <summary>
        /// Registration flag sent with OTP send and verify requests. The forgot-password DoWork
        /// handlers set it from signUPClick each time. The sign-up handlers only ever set it to
        /// true.
        /// </summary>
        bool Is_Registration = false;
        /// <summary>
        /// Name captured when Signup_Profile_Screen1_detail passes. Mobile and email below are
        /// captured the same way, so SIgnup_Registration_API_DoWork can use all three without
        /// touching controls.
        /// </summary>
        string signup_Name;
        string signup_Mobile;
        string signup_Email;
        /// <summary>
        /// Result of the most recent Signup_Profile_Screen1_detail run. SignUp_Next_Button_Click
        /// and back_button_Click read it straight after calling that method.
        /// </summary>
        bool signupDetails1_Veryfy = false;
        /// <summary>
        /// Set from the selected country's id, or to "101" when no country list is used. The
        /// mobile-number length and first-digit checks in this window apply only when the id is
        /// "101".
        /// </summary>
        public string Country_id;
        /// <summary>
        /// Calling code of the selected country, without the plus sign. Registration sends it as
        /// the user's country code when the country check is on.
        /// </summary>
        public string Country_Country;
        /// <summary>
        /// Display name of the chosen state, taken from the state combo box. A placeholder text is
        /// stored here when nothing real is chosen.
        /// </summary>
        string selectedState;
        /// <summary>
        /// Filled just before registration, either from Country_Country or from a fixed code,
        /// depending on App.Country_Check.
        /// </summary>
        string userCountryCode;
        string userCity;
        /// <summary>
        /// Typed city, copied from signup_city_textbox by Signup_Submit_Click when the country
        /// check is on.
        /// </summary>
        string city_name;
        /// <summary>
        /// Display name of the chosen city from the city combo box, used when the country check is
        /// off.
        /// </summary>
        string selectedCity;
        /// <summary>
        /// Mirrors the state combo box items, which hold only names, so a selected name can be
        /// mapped back to its id for the city request.
        /// </summary>
        List<Get_State_List> state = new List<Get_State_List>();
        /// <summary>
        /// Mirrors the city combo box items. It is cleared together with that combo box whenever a
        /// new state is chosen.
        /// </summary>
        List<Get_city_List> city = new List<Get_city_List>();
        /// <summary>
        /// Country objects bound to Login_Country_combobox through ItemsSource. The selection
        /// handler reads id, c_code and icon from them.
        /// </summary>
        List<WelneNia.Models.Get_Country_List.Country> country = new List<WelneNia.Models.Get_Country_List.Country>();
        #region

        /// <summary>
        /// OTP verrification countdown.
        /// After 60 seconds the user can request the OTP again.
        /// </summary>  
        DispatcherTimer OTP_Verrification_Countdown_Timer = new DispatcherTimer();
        /// <summary>
        /// Seconds left before "Resend OTP" appears. Every successful OTP send resets it to 60 and
        /// starts the timer.
        /// </summary>
        int Countdown_Time = 60;
        /// <summary>
        /// The six digits entered on the OTP screen during sign-up or OTP login.
        /// Verrify_OTP_SIgnup_API_DoWork stores them, and they are sent again with the registration
        /// or profile-update request.
        /// </summary>
        string SIgnUPOTP = "";

        #endregion

        /// <summary>
        /// Builds the first screen from the App flags, rejects displays larger than 40 inches
        /// diagonally, applies client branding and wires the OTP countdown timer. The size check
        /// can shut the application down and return before the rest of the setup runs.
        /// </summary>
        public Login_Window()
        {
            InitializeComponent();
            // OTP login mode: the password row, its border and the forgot-password link are
            // collapsed and the sign-up tab is hidden. signUPClick is set so that Submit_Click
            // requests an OTP instead of checking a password.
            if(App.Otp_Login == "1")
            {
                Password_Hint.Visibility = System.Windows.Visibility.Collapsed;
                password_field.Visibility = System.Windows.Visibility.Collapsed;
                Forgot_Password.Visibility = System.Windows.Visibility.Collapsed;
                pass_border.Visibility = System.Windows.Visibility.Collapsed;
                Submit.Content = "Continue";
                Mobile_Number.Text = "";
                Mobile_Number.Focus();
                Signup.Visibility = System.Windows.Visibility.Collapsed;
                // Client "540" gets a centred, transparent welcome heading 220 wide, coloured with
                // the client's primary colour. Any other client gets a plain centred "LOGIN"
                // heading.
                if(App.clientdetails.appid == "540")
                {
                    Login.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    Login.Width = 220;
                    Login.Background = Brushes.Transparent;
                    Login.Content = "Welcome to Sample Classes";
                    var welcomeConverter = new System.Windows.Media.BrushConverter();
                    Login.Foreground = (Brush)welcomeConverter.ConvertFrom(App.clientdetails.primarycolor);
                }
                else
                {
                    Login.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    Login.Content = "LOGIN";
                }
                signUPClick = true;
            }
            else
            {
                // When sign-up is hidden, the sign-up tab is collapsed and the login heading
                // centred. For client "183", a fixed flag image, a square flag border and the
                // "+977" prefix are also preset on both the login and forgot-password rows.
                if(App.Hide_signup=="1")
                {
                    Signup.Visibility = Visibility.Collapsed;
                    Login.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    if (App.clientdetails.appid == "183")
                    {
                        BitmapImage flag = Helper.GetImageFromResource("Images/nepalese-flag-small.png");
                        Country_Flag.ImageSource = flag;
                        flag_border.CornerRadius = new CornerRadius(0);
                        Country_Code.Text = "+977";
                        forget_mobile_num.Text = "+977";

                        Forgot_Country_Flag.ImageSource = flag;
                        Forgot_flag_border.CornerRadius = new CornerRadius(0);


                    }
                }
                // With App.Country_Check "1", the country picker is shown and the sign-up city is
                // typed into a text box. Any other value hides the picker and offers the city as a
                // combo box fed by the chosen state.
                if (App.Country_Check =="1")
                {
                    Login_Country_combobox.Visibility = Visibility.Visible;
                    Signup_city_combobox.Visibility = Visibility.Hidden;
                    signup_city_textbox.Visibility = Visibility.Visible;
                }
                else
                {
                    Signup_city_combobox.Visibility = Visibility.Visible;
                    signup_city_textbox.Visibility=Visibility.Hidden;
                    Login_Country_combobox.Visibility=Visibility.Collapsed;
                }
            }
            try
            {
                // Diagonal in inches, computed from the monitor size in centimetres. Example: 60 ×
                // 34 cm gives √(3600 + 1156) ≈ 68.96 cm, and 68.96 ÷ 2.54 ≈ 27.2 inches, so it
                // passes. Any exception here is swallowed and the window opens normally.
                var size = GetMaximumScreenSizePrimary();
                var diag = Math.Sqrt(size.Width * size.Width + size.Height * size.Height) / 2.54;
                // Client "535" is exempt from the 40-inch limit. Every other client gets the
                // message and the shutdown.
                if (diag > 40 && App.clientdetails.appid != "535")
                {
                    MessageBox.Show("Your Screen size is " + diag + ".\nScreens above 40 inch display are not allowed. Please use a smaller display.", "Information", MessageBoxButton.OK);
                    Application.Current.Shutdown();
                    // Leaves the constructor straight after shutdown is requested, so no branding,
                    // timer or login layout is applied to a window that is going away.
                    return;
                }
            }
            catch
            {

            }
            // Password mode reuses the login-tab handler to show the password row and set the
            // colours. That handler does not read its sender or arguments, so null is passed for
            // both.
            if (App.Otp_Login == "0" || App.Otp_Login == null)
            {
                Login_Page_Click(null, null);
            }
            // Load_dynamicUI sets the Submit background to the secondary colour. The last line of
            // this constructor then replaces it with the primary colour, because it runs later.
            Load_dynamicUI();
            Password.Clear();
            // Footer text made from the server's year, the client's company name and the client
            // version.
            Version_Displayer.Text = "Copyright © " + App.Server_Time.Year.ToString() + " " + App.clientdetails.Companyname + " V " + App.clientdetails.version;
            System_Info.ToolTip = " Recommended System Requirements for Windows. " + "\n" +
                                  " 1. Windows 10 (32 -bit / 64-bit)" + "\n" +
                                  " 2. Release 2016 (version 1607 or above) " + "\n" +
                                  " 3. Window 8.1 (32- bit / 64-bit) " + "\n" +
                                  " 4. Release 2014 (kb2919355 or above) " + "\n\n" +
                                  " CPU Requirement. " + "\n" +
                                  " 1. Processor – Intel i3 3rd Generation (3220) " + "\n" +
                                  "    (AMD not supported) " + "\n" +
                                  " 2. CPU Clock Speed – 2.0 Ghz " + "\n" +
                                  " 3. CPU Architecture – x86 – based / x64 –based " + "\n" +
                                  " 4. Type of Processor – QuadCore or Standard " + "\n" +
                                  " 5. Memory – 8 GB";
            // Ticks once per second to drive the resend countdown. Nothing starts the timer until
            // an OTP request succeeds.
            OTP_Verrification_Countdown_Timer.Interval = TimeSpan.FromSeconds(1);
            OTP_Verrification_Countdown_Timer.Tick += OTP_Verrification_Countdown_Timer_Tick;
            var converter = new System.Windows.Media.BrushConverter();
            Submit.Background = (Brush)converter.ConvertFrom(App.clientdetails.primarycolor);
        }
        /// <summary>
        /// Reads every monitor's maximum image size from the WMI class
        /// WmiMonitorBasicDisplayParams, whose values are in centimetres. It keeps the largest
        /// width and the largest height separately, so with several monitors the two can come from
        /// different screens. If the query throws it returns 30 × 30, about 16.7 inches diagonally,
        /// which passes the 40-inch check. With no monitors reported it returns 0 × 0, which also
        /// passes.
        /// </summary>
        public Size GetMaximumScreenSizePrimary()
        {
            try
            {
                int H = 0;
                int W = 0;

                var searcher = new ManagementObjectSearcher("\\root\\wmi",
                    "SELECT * FROM WmiMonitorBasicDisplayParams");
                foreach (var o in searcher.Get())
                {
                    var mo = (ManagementObject)o;
                    // WMI reports these sizes as bytes, so they are unboxed as byte and then
                    // widened to int.
                    int horizontal = (byte)mo["MaxHorizontalImageSize"];
                    int vertical = (byte)mo["MaxVerticalImageSize"];
                    // Running maximum: a monitor 52 cm wide after one 60 cm wide leaves W at 60.
                    W = W > horizontal ? W : horizontal;
                    H = H > vertical ? H : vertical;
                }

                return new Size(W, H);
            }
            catch
            {
                return new Size(30, 30);
            }
        }
        /// <summary>
        /// Copies the client's colours, logo path and version into a new Client_details and sets it
        /// as the DataContext, so XAML bindings read the branding from it. It then loads the window
        /// icon and logo image from logopath.
        /// </summary>
        private void Load_dynamicUI()
        {
            Client_details client_Details1 = new Client_details()
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath,
                version = App.clientdetails.version,
                complementary_color = App.clientdetails.complementary_color,
                foreground_color_1 = App.clientdetails.foreground_color_1,
                foreground_color_2 = App.clientdetails.foreground_color_2,
            };
            DataContext = client_Details1;
            // The single-argument Uri constructor accepts only absolute URIs. logopath must
            // therefore be absolute, or a UriFormatException reaches the constructor.
            Icon = new System.Windows.Media.Imaging.BitmapImage(new Uri(App.clientdetails.logopath));
            App_logo.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(App.clientdetails.logopath));
            string SecondaryColor = App.clientdetails.secondarycolor;
            var convertFromString = new System.Windows.Media.BrushConverter();
            Brush applicationStyle_SecondaryColor = (Brush)convertFromString.ConvertFrom(SecondaryColor);
            // Freezing makes the brush read-only, which lets WPF share it without tracking
            // changes.
            applicationStyle_SecondaryColor.Freeze();

            Submit.Background = applicationStyle_SecondaryColor;

            // Converted and frozen, but not assigned to any element in this method.
            string PrimaryColor = App.clientdetails.secondarycolor;
            var convertFromString1 = new System.Windows.Media.BrushConverter();
            Brush applicationStyle_PrimaryColor = (Brush)convertFromString1.ConvertFrom(PrimaryColor);
            applicationStyle_PrimaryColor.Freeze();
        }
        /// <summary>
        /// Closing from the title bar ends the whole application, not just this window.
        /// </summary>
        private void Close_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Acts as a toggle: a minimized window is restored to normal and any other state is
        /// minimized.
        /// </summary>
        private void Minimize_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (WindowState != WindowState.Minimized)
            {
                WindowState = WindowState.Minimized;
            }
            else
            {
                WindowState = WindowState.Normal;
            }

        }
        /// <summary>
        /// Handles the entry form. It validates the mobile number, and the password in password
        /// mode, then checks the connection and the virtual-machine and BlueStack flags. It then
        /// empties the cache folder, enforces updates and asks for confirmation. Only after all of
        /// that does it start an OTP request or a password login on a LoadingBackgroundWorker.
        /// </summary>
        private void Submit_Click(object sender, RoutedEventArgs e)
        {
            if (signUPClick || App.Otp_Login == "1")
            {
                // OTP path with Country_id "101": an empty field has length 0 and fails here
                // first. The user therefore sees "Please enter valid mobile number." rather than
                // the empty-field message below.
                if (Mobile_Number.Text.Length < 10 && Country_id == "101")
                {
                    Error.Text = "Please enter valid mobile number.";
                    Error.Visibility = Visibility.Visible;
                    return;
                }
            
                if (string.IsNullOrWhiteSpace(Mobile_Number.Text))
                {
                    Error.Text = "Please enter mobile number.";
                    Error.Visibility = Visibility.Visible;
                    return;
                }
                // The empty check above guarantees at least one character. For Country_id "101", a
                // number starting with 0 to 5, such as "5123456789", is rejected.
                var val = Mobile_Number.Text.Substring(0, 1);
                if (val == "0" || val == "1" || val == "2" || val == "3" || val == "4" || val == "5")
                {
                    if(Country_id == "101")
                    { 
                        Error.Text = "Invalid Mobile Number";
                        Error.Visibility = Visibility.Visible;
                        Mobile_Number.Focus();
                        return;
                    }
                }
            }
            // Password login checks run in this order: empty number, first digit, length, then
            // password. The focus is moved to the offending field.
            if (!signUPClick)
            {
                if (Password.Visibility != Visibility)
                {
                    Password.Password = Visual_Password.Text;
                }

                if (string.IsNullOrWhiteSpace(Mobile_Number.Text))
                {
                    Error.Text = "Please Enter Mobile Number.";
                    Error.Visibility = Visibility.Visible;
                    Mobile_Number.Focus();
                    return;
                }
                var val = Mobile_Number.Text.Substring(0, 1);
                if (val == "0" || val == "1" || val == "2" || val == "3" || val == "4" || val == "5")
                {
                    if(Country_id == "101")
                    {
                        Error.Text = "Invalid Mobile Number";
                        Error.Visibility = Visibility.Visible;
                        Mobile_Number.Focus();
                        return;
                    }
                }
                // For Country_id "101", "98765" passes the first-digit test but fails here,
                // because it has 5 characters and at least 10 are needed.
                if (Mobile_Number.Text.Length < 10 && Country_id == "101")
                {
                    Error.Text = "Please enter correct mobile number.";
                    Error.Visibility = Visibility.Visible;
                    Mobile_Number.Focus();
                    return;
                }
               
                if (string.IsNullOrWhiteSpace(Password.Password))
                {
                    Error.Text = "Please Enter Password.";
                    Error.Visibility = Visibility.Visible;
                    Password.Focus();
                    return;
                }
            }
            // Checked before the environment checks and update prompts, so an offline user sees
            // only this message.
            if (!Helper.Check_Internet_Connection())
            {
                MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information", MessageBoxButton.OK);
                return;
            }
            #region
            // Both flags come from App. A virtual machine stops the submit and leaves the window
            // open. BlueStack requests an application shutdown.
            if (App.Virtual_Machine)
            {
                MessageBox.Show("You are running this application under a virtual machine.\nThis applciation will not run under a virtual machine.", "", MessageBoxButton.OK);
                return;
            }
            if (App.GetBlueStack)
            {
                MessageBox.Show("You are running this application under a BlueStack.\nThis applciation will not run under a BlueStack.", "", MessageBoxButton.OK);
                Application.Current.Shutdown();
            }
            #endregion

            // Clear the cached data of this application.
            DirectoryInfo New_Cache_file_Remover = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\CacheFile\" + App.clientdetails.appid + @"" + @"\CacheData\");
            // Removes every file and then every subfolder recursively under
            // %LocalAppData%\CacheFile\<appid>\CacheData, leaving the CacheData folder itself in
            // place.
            foreach (FileInfo file in New_Cache_file_Remover.GetFiles())
            {
                file.Delete();
            }
            foreach (DirectoryInfo subdirectory in New_Cache_file_Remover.GetDirectories())
            {
                subdirectory.Delete(true);
            }

            // When the server version is newer, accepting copies Updater.exe from the working
            // directory to %LocalAppData%\Temp_Setup, starts it with the setup link and quits.
            // Declining is allowed only when the server marks the update as soft and the local
            // version is not below the server minimum.
            if (App.Version < App.Server_App_Version)
            {
                if (MessageBox.Show("Newer version of the application is available.\nWould you like to update application now?", "Information", MessageBoxButton.YesNo) == WelneNia.DialogResult.Yes)
                {

                    string source = Environment.CurrentDirectory + @"\Updater.exe";
                    string destination = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Temp_Setup\Updater.exe";

                    // File.Copy without the overwrite flag throws if the target exists, so an
                    // earlier copy is deleted first. The Temp_Setup folder is created when it is
                    // missing.
                    if (File.Exists(destination))
                    {
                        File.Delete(destination);
                    }

                    if (!new FileInfo(destination).Directory.Exists)
                    {
                        new FileInfo(destination).Directory.Create();
                    }

                    File.Copy(source, destination);

                    var startInfo = new System.Diagnostics.ProcessStartInfo
                    {
                        FileName = destination,
                        Arguments = $"\"{App.Server_App_Setup_Link}\"",
                    };

                    new System.Diagnostics.Process
                    {
                        StartInfo = startInfo,
                    }.Start();
                    Application.Current.Shutdown();
                    return;
                }
                else
                {

                    // Example: with a soft update, local version 5 and minimum 4, the user
                    // continues to the login. With minimum 6, or without the soft flag, the
                    // application shuts down after the message.
                    if (!App.Server_Soft_Update || App.Version < App.Server_App_Min_Version)
                    {
                        MessageBox.Show("This update is mendatory to continue with the application.\nPlease restart the application and update.", "Information", MessageBoxButton.OK);

                        Application.Current.Shutdown();
                        return;
                    }
                }
            }
            // Answering No leaves the form as it is, and no request is made.
            if (MessageBox.Show("Due to security reasons, all the applications running in the background will get closed." +
                                "\nIf you have any pending work left then please save it before proceeding." +
                                "\n\nDo you want to proceed?", "Confirmation", MessageBoxButton.YesNo) == WelneNia.DialogResult.Yes)
            {
                // Request an OTP for sign up or OTP login.
                if (signUPClick || App.Otp_Login == "1")
                {
                    // Shown without blocking. The OTP verification, password change and sign-up
                    // loaders use ShowDialog instead.
                    var loader = new LoadingBackgroundWorker(this) { Owner = this };
                    loader.DoWork += OTP_FOR_SIGNUP_MOBILE_DoWork;
                    loader.RunWorkerComplete += OTP_FOR_SIGNUP_MOBILE_RunWorkerComplete;
                    loader.Show();
                }
                // Log in with mobile number and password.
                if (!signUPClick)
                {
                    // Runs when signUPClick is false. In OTP mode the constructor sets signUPClick
                    // to true, and no handler here lowers it while App.Otp_Login is "1". At most
                    // one of the two loaders therefore starts.
                    LoadingBackgroundWorker loader = new LoadingBackgroundWorker(this) { Owner = this };

                    loader.DoWork += Loader_DoWork;

                    loader.RunWorkerComplete += Loader_RunWorkerComplete;

                    loader.Show();
                }
            }
        }

        /// <summary>
        /// Completion of an OTP request from the main form. It first stops with a message if the
        /// connection is lost. On success it swaps the login panel for the OTP panel and restarts
        /// the 60-second countdown; on failure it shows the server message under the form.
        /// </summary>
        private void OTP_FOR_SIGNUP_MOBILE_RunWorkerComplete(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {


                if (!Helper.Check_Internet_Connection())
                {
                    MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information", MessageBoxButton.OK);
                    return;
                }
            }
            catch (Exception)
            {


            }
            try
            {
                // If e.Result is not an API_Response, the as cast yields null and reading status
                // throws. The catch shows a message only when the connection is down.
                var result = e.Result as API_Response;
                if (result.status)
                {
                    Login_Screen_Main.Visibility = Visibility.Hidden;
                    verrify_OTP_Screen_Main.Visibility = Visibility.Visible;
                    Countdown_Time = 60;
                    OTP_Verrification_Countdown_Timer.Start();
                }
                else
                {
                    Error.Text = result.message;
                    Error.Visibility = Visibility.Visible;
                }
            }
            catch
            {
                if (!Helper.Check_Internet_Connection())
                {
                    MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information", MessageBoxButton.OK);
                }
            }
        }

        /// <summary>
        /// Reads the number on the UI thread through Dispatcher.Invoke, because WPF controls may
        /// only be accessed from the thread that owns them. It then calls Send_OTP with the current
        /// resend and registration flags.
        /// </summary>
        private void OTP_FOR_SIGNUP_MOBILE_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            var mobile = "";
            Dispatcher.Invoke(() =>
            {
                mobile = Mobile_Number.Text;
            });
            // In OTP login mode signUPClick is true, so the request is sent as a registration.
            if (signUPClick)
            {
                Is_Registration = true;
            }
            var result = API_Manager.Send_OTP(mobile, Resend_Clicked, Is_Registration);
            e.Result = result;
        }

        /// <summary>
        /// Completion of a password login. The returned JWT is stored in CST_ID, USER_ID is set to
        /// "0", and the settings are saved before the dashboard is created. The window is hidden
        /// rather than closed, because Window_Closing would shut the application down.
        /// </summary>
        private void Loader_RunWorkerComplete(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                var res = e.Result as API_Response;


                if (res.status == true)
                {
                    #region
                    // res.data is cast to JWT_Data. If it is another type, the cast gives null,
                    // .jwt throws, and the catch handles it.
                    Properties.Settings.Default.CST_ID = (res.data as JWT_Data).jwt;
                    Properties.Settings.Default.USER_ID = "0";
                    Properties.Settings.Default.Save();
                    #endregion
                    dashboard_Window = new Dashboard_Window(this, null);
                    dashboard_Window.Owner = this;
                    Security_Manager.Stop_Security();
                    this.Hide();
                    dashboard_Window.Show();

                }
                else
                {
                    Dispatcher.Invoke(() =>
                    {
                        Error.Text = res.message;
                        Error.Visibility = Visibility.Visible;
                    });
                }

            }
            catch (Exception)
            {
                if (!Helper.Check_Internet_Connection())
                {
                    MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information", MessageBoxButton.OK);
                }
            }
        }

        /// <summary>
        /// Reads the number and the masked password on the UI thread, then calls User_Login off it.
        /// The returned response becomes e.Result for Loader_RunWorkerComplete.
        /// </summary>
        private void Loader_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            var mobile = "";
            var password = "";
            Dispatcher.Invoke(() =>
            {
                mobile = Mobile_Number.Text;
                password = Password.Password;
            });
            var result = API_Manager.User_Login(mobile, password);
            e.Result = result;
        }
        /// <summary>
        /// Key filter for the login mobile field. Enter submits the form. Tab, top-row digits (Key
        /// 34 to 43, D0 to D9), keypad digits (74 to 83, NumPad0 to NumPad9) and Backspace pass
        /// only while Shift is up. Every other key, including Delete and the arrow keys, is
        /// swallowed, so key presses can add only digits.
        /// </summary>
        private void Mobile_Number_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                Submit_Click(Submit, null);
                return;
            }
            bool eventHandeled1 = e.Key == Key.Tab && ((!Keyboard.IsKeyDown(Key.LeftShift)) && (!Keyboard.IsKeyDown(Key.RightShift)));
            // Enumerable.Range(34, 10) yields 34 to 43, the ten top-row digit keys. The next line
            // covers 74 to 83 for the keypad.
            bool eventHandeled2 = Enumerable.Range(34, 10).Any(x => x == (int)e.Key) && ((!Keyboard.IsKeyDown(Key.LeftShift)) && (!Keyboard.IsKeyDown(Key.RightShift)));
            bool eventHandeled3 = Enumerable.Range(74, 10).Any(x => x == (int)e.Key) && ((!Keyboard.IsKeyDown(Key.LeftShift)) && (!Keyboard.IsKeyDown(Key.RightShift)));
            bool eventHandeled4 = e.Key == Key.Back && ((!Keyboard.IsKeyDown(Key.LeftShift)) && (!Keyboard.IsKeyDown(Key.RightShift)));
            if (!(eventHandeled1 || eventHandeled2 || eventHandeled3 || eventHandeled4))
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Any key in the mobile field clears the inline errors.
        /// </summary>
        private void Mobile_Number_KeyDown(object sender, KeyEventArgs e)
        {
            Hide_Error();
        }
        private void Password_KeyDown(object sender, KeyEventArgs e)
        {
            Hide_Error();
        }
        /// <summary>
        /// Empties and hides the error texts of the login, forgot-password, OTP and change-password
        /// panels. The sign-up errors are handled by HitErrorSignup.
        /// </summary>
        private void Hide_Error()
        {
            Error.Text = "";
            Error.Visibility = Visibility.Hidden;
            Error_Forget_Password.Text = "";
            Error_Forget_Password.Visibility = Visibility.Hidden;
            Error_Verrify_OTP.Text = "";
            Error_Verrify_OTP.Visibility = Visibility.Hidden;
            Error_Change_Password.Text = "";
            Error_Change_Password.Visibility = Visibility.Hidden;

        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Persists the application settings as the window finishes loading, then puts the
            // caret in the mobile field.
            Properties.Settings.Default.Save();
            Mobile_Number.Focus();
        }
        private void Window_Activated(object sender, EventArgs e)
        {
            // Registers this window with Helper every time it is activated, not only the first
            // time.
            Helper.Set_Current_Window_Handle(this);
            if (Back_From_Dashboard)
            {
                if (dashboard_Window != null)
                {
                    dashboard_Window = null;
                }
                // Requests a garbage collection after the dashboard reference is dropped. The
                // mobile and password fields are then cleared for the next login.
                GC.Collect();
                Back_From_Dashboard = false;
                Mobile_Number.Text = "";
                Password.Password = "";
                // If the plain-text password box was left showing, the eye handler switches back
                // to the masked box.
                if (Password.Visibility != Visibility.Visible)
                {
                    Password_Eye_MouseDown(null, null);
                }
            }
        }
        /// <summary>
        /// Enter in the password box submits the form. Space is swallowed, so a space cannot be
        /// typed into the password.
        /// </summary>
        private void Password_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (Password.Visibility != Visibility)
                {
                    Password.Password = Visual_Password.Text;
                }
                e.Handled = true;
                Submit_Click(Submit, null);
            }
            else if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Any close of this window, including the Escape key in
        /// Error_Signup_username_PreviewKeyDown, ends the whole application.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Application.Current.Shutdown();
        }
        /// <summary>
        /// Toggles between the masked PasswordBox and the plain Visual_Password text box. The value
        /// is copied into whichever box becomes visible, so the visible box always holds the
        /// current text. The eye icon is swapped and the caret is put at the end.
        /// </summary>
        private void Password_Eye_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (Password.Visibility == Visibility.Visible)
            {
                Password.Visibility = Visibility.Hidden;
                Visual_Password.Visibility = Visibility.Visible;
                Visual_Password.Text = Password.Password;
                Password_Show_Hide_Eye.ImageSource = Helper.GetImageFromResource("Images/Eye_Cross.png");
                Visual_Password.Focus();
                Deselect_Text(Visual_Password);
            }
            else
            {
                Password.Visibility = Visibility.Visible;
                Visual_Password.Visibility = Visibility.Hidden;
                Password.Password = Visual_Password.Text;
                Password_Show_Hide_Eye.ImageSource = Helper.GetImageFromResource("Images/Eye_Open.png");
                Password.Focus();
                Deselect_Text(Password);
            }
        }
        /// <summary>
        /// Opens the forgot-password panel with empty fields. The OTP text box gets two spaces, the
        /// starting length that the OTP keystroke handlers expect. The countdown value is reset to
        /// 60, but the timer does not start until an OTP is actually sent.
        /// </summary>
        private void Forget_Password_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OTP_Text_Box.Text = "  ";
            digit1.Text = "";
            digit2.Text = "";
            digit3.Text = "";
            digit4.Text = "";
            digit5.Text = "";
            digit6.Text = "";
            Mobile_Number_Forget_Pass.Text = "";
            Mobile_Number_Forget_Pass.Text = "";

            Password_1.Password = "";
            Password_2.Password = "";
            Visual_Password_1.Text = "";
            Visual_Password_2.Text = "";
            Error_Forget_Password.Text = "";


            Countdown_Time = 60;
            if (Password_1.Visibility != Visibility.Visible)
            {
                Password_1_Eye_MouseDown(null, null);
            }
            if (Password_2.Visibility != Visibility.Visible)
            {
                Password_2_Eye_MouseDown(null, null);
            }
            Forget_Password_Screen_Main.Visibility = Visibility.Visible;
            Login_Screen_Main.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Returns to the login panel from any other panel. It clears the mobile, password and OTP
        /// state and stops the countdown. Only the password-mode branch lowers signUPClick and
        /// Resend_Clicked and shows the password row again.
        /// </summary>
        private void Go_To_Login_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (App.Otp_Login == "1")
            {

                Password_Hint.Visibility = System.Windows.Visibility.Collapsed;
                password_field.Visibility = System.Windows.Visibility.Collapsed;
                Forgot_Password.Visibility = System.Windows.Visibility.Collapsed;
                pass_border.Visibility = System.Windows.Visibility.Collapsed;
                // In OTP mode the button reads "LOGIN" after returning here, whereas the
                // constructor labels it "Continue".
                Submit.Content = "LOGIN";
                var converter = new System.Windows.Media.BrushConverter();
                Login.Background = (Brush)converter.ConvertFrom(App.clientdetails.primarycolor);
                Signup.Background = (Brush)converter.ConvertFrom(App.clientdetails.secondarycolor);
                Forget_Password_Screen_Main.Visibility = Visibility.Collapsed;
                verrify_OTP_Screen_Main.Visibility = Visibility.Collapsed;
                Change_Password_Screen_Main.Visibility = Visibility.Collapsed;
                Login_Screen_Main.Visibility = Visibility.Visible;
                Mobile_Number.Clear();
                Password.Clear();
                OTP_Text_Box.Text = "  ";
                digit1.Text = "";
                digit2.Text = "";
                digit3.Text = "";
                digit4.Text = "";
                digit5.Text = "";
                digit6.Text = "";
                OTP_Verrification_Countdown_Timer.Stop();
                Countdown_Timer.Text = String.Empty;
            }
            else
            {
                Password_Hint.Visibility = System.Windows.Visibility.Visible;
                password_field.Visibility = System.Windows.Visibility.Visible;
                Forgot_Password.Visibility = System.Windows.Visibility.Visible;
                pass_border.Visibility = System.Windows.Visibility.Visible;
                Submit.Content = "LOGIN";
                signUPClick = false;
                var converter = new System.Windows.Media.BrushConverter();
                Login.Background = (Brush)converter.ConvertFrom(App.clientdetails.primarycolor);
                Signup.Background = (Brush)converter.ConvertFrom(App.clientdetails.secondarycolor);
                Resend_Clicked = false;
                Forget_Password_Screen_Main.Visibility = Visibility.Collapsed;
                verrify_OTP_Screen_Main.Visibility = Visibility.Collapsed;
                Change_Password_Screen_Main.Visibility = Visibility.Collapsed;
                Login_Screen_Main.Visibility = Visibility.Visible;
                Mobile_Number.Clear();
                Password.Clear();
                OTP_Text_Box.Text = "  ";
                digit1.Text = "";
                digit2.Text = "";
                digit3.Text = "";
                digit4.Text = "";
                digit5.Text = "";
                digit6.Text = "";
                OTP_Verrification_Countdown_Timer.Stop();
                Countdown_Timer.Text = String.Empty;
            }

        }
        /// <summary>
        /// Sends an OTP for the forgot-password flow. Resend_MouseDown also calls it; when
        /// signUPClick is set, the main mobile field is used and gets only an empty check, because
        /// Submit_Click has already validated it.
        /// </summary>
        private void Continue_Forget_Password_Click(object sender, RoutedEventArgs e)
        {
            if (signUPClick)
            {
                if (string.IsNullOrWhiteSpace(Mobile_Number.Text))
                {
                    Error_Forget_Password.Text = "Please enter mobile number.";
                    Error_Forget_Password.Visibility = Visibility.Visible;
                    return;
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(Mobile_Number_Forget_Pass.Text))
                {
                    Error_Forget_Password.Text = "Please enter mobile number.";
                    Error_Forget_Password.Visibility = Visibility.Visible;
                    return;
                }
                // For Country_id "101", a number shorter than 10 digits is reported in a dialog.
                // The other problems are shown inline.
                if (Mobile_Number_Forget_Pass.Text.Length < 10 && Country_id =="101")
                {
                    MessageBox.Show("Please enter valid mobile number.", "", MessageBoxButton.OK);
                    return;
                }
                // Runs after the empty check, so Substring(0, 1) always has a character to read.
                var val = Mobile_Number_Forget_Pass.Text.Substring(0, 1);
                if (val == "0" || val == "1" || val == "2" || val == "3" || val == "4" || val == "5")
                {
                    if (Country_id== "101")
                    {
                        Error_Forget_Password.Text = "Invalid Mobile Number";
                        Error_Forget_Password.Visibility = Visibility.Visible;
                        Mobile_Number_Forget_Pass.Focus();
                        return;
                    }
                }
            }
            // All checks passed: the OTP is sent on a non-blocking loader.
            LoadingBackgroundWorker loader = new LoadingBackgroundWorker(this) { Owner = this };
            loader.DoWork += OTP_API_for_sending_OTP_DoWork;
            loader.RunWorkerComplete += OTP_API_for_sending_OTP_RunWorkerComplete;
            loader.Show();
        }
        /// <summary>
        /// Completion of a forgot-password or resend OTP request. On success it hides the forgot
        /// panel, shows the OTP panel and restarts the 60-second countdown. On failure it shows
        /// either the server message or a generic prompt.
        /// </summary>
        private void OTP_API_for_sending_OTP_RunWorkerComplete(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (!Helper.Check_Internet_Connection())
                {
                    MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information", MessageBoxButton.OK);
                    return;
                }

            }
            catch (Exception)
            {

             
            }
            try
            {
               var result = e.Result as API_Response;
                if (result.status == true)
                {
                    Forget_Password_Screen_Main.Visibility = Visibility.Collapsed;
                    verrify_OTP_Screen_Main.Visibility = Visibility.Visible;
                    Countdown_Time = 60;
                    OTP_Verrification_Countdown_Timer.Start();
                }
                else
                {
                    Dispatcher.Invoke(() =>
                    {
                        // Server messages that begin with 6, 7, 8 or 9 are shown as received. Any
                        // other failure text is replaced by "Please Enter Valid Number".
                        if (result.message.StartsWith("8") || result.message.StartsWith("7") || result.message.StartsWith("6") || result.message.StartsWith("9"))
                        {
                            Error_Forget_Password.Text = result.message;
                        }
                        else
                        {
                            Error_Forget_Password.Text = "Please Enter Valid Number";
                        }
                        Error_Forget_Password.Visibility = Visibility.Visible;
                    });
                }
            }
            catch 
            {
                if (!Helper.Check_Internet_Connection())
                {
                    MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information", MessageBoxButton.OK);
                }

            }
        }

        /// <summary>
        /// Picks the number by flow: sign-up and OTP login use the main mobile field, and the
        /// forgot-password flow uses its own field. Is_Registration is set to match signUPClick
        /// before Send_OTP is called.
        /// </summary>
        private void OTP_API_for_sending_OTP_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            var mobile = "";
            if (signUPClick)
            {
                Dispatcher.Invoke(() =>
                {
                    mobile = Mobile_Number.Text;
                });
            }
            else
            {
                Dispatcher.Invoke(() =>
                {
                    mobile = Mobile_Number_Forget_Pass.Text;
                });
            }
            if (signUPClick)
            {
                Is_Registration = true;
            }
            else
            {
                Is_Registration = false;
            }
            var result = API_Manager.Send_OTP(mobile, Resend_Clicked, Is_Registration);
            e.Result = result;
        }
        /// <summary>
        /// Enter runs the OTP verification. For an unmodified digit key, the key is mapped to its
        /// character and stored for KeyUp; any other key stores a space. Example: NumPad7 (Key 81)
        /// becomes '7'. The event is marked handled in every case.
        /// </summary>
        private void OTP_Text_Box_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                Verify_And_Continue_OTP_Click(Verify_And_Continue_OTP, e);
            }
            if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.LeftAlt) && !Keyboard.IsKeyDown(Key.LeftShift)
               && !Keyboard.IsKeyDown(Key.RightCtrl) &&
               !Keyboard.IsKeyDown(Key.RightAlt) && !Keyboard.IsKeyDown(Key.RightShift) && e.Key != Key.Left && e.Key != Key.Right && e.Key != Key.Up && e.Key != Key.Down)
            {
                if ((int)e.Key >= 34 && (int)e.Key <= 43 || ((int)e.Key >= 74 && (int)e.Key <= 83))
                {
                    // The range check above limits this chain to the 20 digit keys, so '9' at the
                    // end covers the two left unmatched: D9 and NumPad9.
                    current_pressed_key = (e.Key == Key.D0 || e.Key == Key.NumPad0) ? '0' :
                                          (e.Key == Key.D1 || e.Key == Key.NumPad1) ? '1' :
                                          (e.Key == Key.D2 || e.Key == Key.NumPad2) ? '2' :
                                          (e.Key == Key.D3 || e.Key == Key.NumPad3) ? '3' :
                                          (e.Key == Key.D4 || e.Key == Key.NumPad4) ? '4' :
                                          (e.Key == Key.D5 || e.Key == Key.NumPad5) ? '5' :
                                          (e.Key == Key.D6 || e.Key == Key.NumPad6) ? '6' :
                                          (e.Key == Key.D7 || e.Key == Key.NumPad7) ? '7' :
                                          (e.Key == Key.D8 || e.Key == Key.NumPad8) ? '8' :
                                                                                           '9';
                }
                else
                {
                    current_pressed_key = ' ';
                }
            }
            else
            {
                current_pressed_key = ' ';
            }
            e.Handled = true;
        }
        /// <summary>
        /// Modifier keys and arrows are cancelled so they cannot move the caret or place a digit.
        /// Backspace steps the padding length back one stop and clears that digit. Example: after
        /// three digits the length is 24, and Backspace sets it to 16 and clears digit3. Lengths
        /// that match no stop reset the box to two spaces without clearing any digit.
        /// </summary>
        private void OTP_Text_Box_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.LeftShift)
               || Keyboard.IsKeyDown(Key.RightCtrl) ||
               Keyboard.IsKeyDown(Key.RightAlt) || Keyboard.IsKeyDown(Key.RightShift)
             || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down)
            {
                current_pressed_key = ' ';
                e.Handled = true;
            }
            if (e.Key == Key.Back)
            {
                // The stops are 2, 9, 16, 24, 31, 38 and 41, meaning zero to six digits entered.
                // Each case returns the box to the previous stop.
                switch (OTP_Text_Box.Text.Length)
                {
                    case 9:
                        Add_Spaces(2);
                        digit1.Text = "";
                        break;
                    case 16:
                        Add_Spaces(9);
                        digit2.Text = "";
                        break;
                    case 24:
                        Add_Spaces(16);
                        digit3.Text = "";
                        break;
                    case 31:
                        Add_Spaces(24);
                        digit4.Text = "";
                        break;
                    case 38:
                        Add_Spaces(31);
                        digit5.Text = "";
                        break;
                    case 41:
                        Add_Spaces(38);
                        digit6.Text = "";
                        break;
                    default:
                        Add_Spaces(2);
                        break;
                }
                Deselect_Text(OTP_Text_Box);
                current_pressed_key = ' ';
                e.Handled = true;
            }
            Error_Verrify_OTP.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// On focus, if no digit has been entered, the box is reset to the two-space empty state so
        /// the next digit goes into digit1.
        /// </summary>
        private void OTP_Text_Box_GotFocus(object sender, RoutedEventArgs e)
        {
            var ss = (digit1.Text + digit2.Text + digit3.Text + digit4.Text + digit5.Text + digit6.Text).Trim();
            if (string.IsNullOrWhiteSpace(ss))
            {
                OTP_Text_Box.Text = "  ";
            }
            Deselect_Text(OTP_Text_Box);
        }
        /// <summary>
        /// Places the digit recorded by KeyDown. The box holds only spaces, and its length records
        /// how many digits have been entered. Each digit appends padding of 7, 7, 8, 7, 7 or 3
        /// spaces, so the length moves 2 → 9 → 16 → 24 → 31 → 38 → 41. Example: the first '4' at
        /// length 2 fills digit1 and makes the length 9. At 41 no branch matches, so a seventh
        /// digit is ignored.
        /// </summary>
        private void OTP_Text_Box_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Back && current_pressed_key != ' ')
            {
                if (OTP_Text_Box.Text.Length == 2)
                {
                    OTP_Text_Box.Text += "       ";
                    digit1.Text = current_pressed_key.ToString();
                }
                else if (OTP_Text_Box.Text.Length == 9)
                {
                    OTP_Text_Box.Text += "       ";
                    digit2.Text = current_pressed_key.ToString();
                }
                else if (OTP_Text_Box.Text.Length == 16)
                {
                    OTP_Text_Box.Text += "        ";
                    digit3.Text = current_pressed_key.ToString();
                }
                else if (OTP_Text_Box.Text.Length == 24)
                {
                    OTP_Text_Box.Text += "       ";
                    digit4.Text = current_pressed_key.ToString();
                }
                else if (OTP_Text_Box.Text.Length == 31)
                {
                    OTP_Text_Box.Text += "       ";
                    digit5.Text = current_pressed_key.ToString();
                }
                else if (OTP_Text_Box.Text.Length == 38)
                {
                    OTP_Text_Box.Text += "   ";
                    digit6.Text = current_pressed_key.ToString();
                }
            }
            Deselect_Text(OTP_Text_Box);
            Hide_Error();
        }
        /// <summary>
        /// Replaces the box text with count spaces. The handlers pass one of the stop lengths, and
        /// 2 means no digits.
        /// </summary>
        private void Add_Spaces(int count)
        {
            OTP_Text_Box.Text = "";
            for (int i = 0; i < count; i++)
            {
                OTP_Text_Box.Text += " ";
            }
        }
        private void OTP_Text_Box_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Deselect_Text(OTP_Text_Box);
        }
        private void OTP_Text_Box_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Deselect_Text(OTP_Text_Box);
        }
        /// <summary>
        /// Moves the caret to the end with nothing selected. TextBox exposes SelectionStart and
        /// SelectionLength directly. PasswordBox has no public selection API, so its non-public
        /// Select(start, length) is called through reflection with the password length and zero.
        /// </summary>
        private void Deselect_Text(UIElement Control_to_Set_Selection)
        {

            if (Control_to_Set_Selection is TextBox)
            {
                (Control_to_Set_Selection as TextBox).SelectionStart = (Control_to_Set_Selection as TextBox).Text.Length;
                (Control_to_Set_Selection as TextBox).SelectionLength = 0;

            }
            else if (Control_to_Set_Selection is System.Windows.Controls.PasswordBox)
            {
                var passwordBox = (Control_to_Set_Selection as PasswordBox);
                passwordBox.GetType().GetMethod("Select", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(passwordBox, new object[] { passwordBox.Password.Length, 0 });
            }
        }
        private void OTP_Text_Box_MouseMove(object sender, MouseEventArgs e)
        {
            Deselect_Text(OTP_Text_Box);

        }
        /// <summary>
        /// Blocks copy, cut and paste, so the OTP box changes only through the key handlers, which
        /// keep its length on the stop values.
        /// </summary>
        private void OTP_Text_Box_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Copy ||
                e.Command == ApplicationCommands.Cut ||
                e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }
        private void OTP_Text_Box_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Deselect_Text(OTP_Text_Box);
        }
        /// <summary>
        /// Counts down once per second. Each tick shows the remaining seconds as mm:ss by
        /// formatting them as a time after the Unix epoch; 59 becomes "00:59". Starting from 60,
        /// the 60th tick shows "00:00", and the 61st stops the timer and shows "Resend OTP", the
        /// exact text Resend_MouseDown checks.
        /// </summary>
        private void OTP_Verrification_Countdown_Timer_Tick(object sender, EventArgs e)
        {
            if (Countdown_Time <= 0)
            {
                OTP_Verrification_Countdown_Timer.Stop();
                Countdown_Timer.Text = "Resend OTP";
                Countdown_Timer.Cursor = System.Windows.Input.Cursors.Hand;
            }
            else
            {
                Countdown_Time--;
                // Only minutes and seconds are shown, which is enough because the counter starts
                // at 60.
                var timeSpan = DateTimeOffset.FromUnixTimeSeconds(Countdown_Time);
                Countdown_Timer.Text = timeSpan.ToString("mm:ss");
            }
        }
        /// <summary>
        /// The countdown label doubles as the resend button: clicks count only once its text is
        /// "Resend OTP". It clears the entered digits, marks the request as a resend and sends it
        /// through Continue_Forget_Password_Click.
        /// </summary>
        private void Resend_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (Countdown_Timer.Text == "Resend OTP")
            {
                Error_Verrify_OTP.Text = "";
                OTP_Text_Box.Text = "  ";
                digit1.Text = "";
                digit2.Text = "";
                digit3.Text = "";
                digit4.Text = "";
                digit5.Text = "";
                digit6.Text = "";
                Resend_Clicked = true;
                Continue_Forget_Password_Click(Continue_Forget_Password, e);
            }
        }
        /// <summary>
        /// Verifies the six entered digits. Each digit box holds at most one character, so the
        /// trimmed length counts the filled boxes; four filled boxes give "Please Enter Complete
        /// OTP". Sign-up and OTP login go to the sign-up verifier, and the forgot-password flow
        /// goes to the other one; both run in a modal loader.
        /// </summary>
        private void Verify_And_Continue_OTP_Click(object sender, RoutedEventArgs e)
        {
            if (!Helper.Check_Internet_Connection())
            {
                MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information", MessageBoxButton.OK);
                return;
            }
            var enterOTp = digit1.Text + digit2.Text + digit3.Text + digit4.Text + digit5.Text + digit6.Text;

            if (enterOTp.Trim().Length == 0)
            {
                Error_Verrify_OTP.Text = "Please Enter OTP";
                Error_Verrify_OTP.Visibility = Visibility.Visible;
                return;
            }
            else if (enterOTp.Trim().Length < 6)
            {
                Error_Verrify_OTP.Text = "Please Enter Complete OTP";
                Error_Verrify_OTP.Visibility = Visibility.Visible;
                return;
            }
            if (signUPClick||App.Otp_Login == "1")
            {
                LoadingBackgroundWorker loader = new LoadingBackgroundWorker(this);
                loader.DoWork += Verrify_OTP_SIgnup_API_DoWork;
                loader.RunWorkerComplete += Verrify_OTP_SIgnup_API_RunWorkerComplete;
                loader.ShowDialog();
            }
            else
            {
                LoadingBackgroundWorker loader = new LoadingBackgroundWorker(this);
                loader.DoWork += Verrify_OTP_Through_API_DoWork;
                loader.RunWorkerComplete += Verrify_OTP_Through_API_RunWorkerComplete;
                loader.ShowDialog();

            }
        }

        /// <summary>
        /// Completion of the sign-up or OTP-login verification. In OTP mode the JWT is stored and
        /// the user is sent either to the dashboard or to the profile form, depending on
        /// is_registered. In sign-up mode the profile form opens. A failure shows the server
        /// message on the OTP panel.
        /// </summary>
        private void Verrify_OTP_SIgnup_API_RunWorkerComplete(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                var res = e.Result as API_Response;
                if (res.status == true)
                {
                    if (App.Otp_Login == "1")
                    {
                        OTP_Verrification_Countdown_Timer.Stop();
                        // The payload's ToString text is parsed as JSON into JWT_Data. The
                        // password login casts res.data directly instead.
                        var  user_data = Newtonsoft.Json.JsonConvert.DeserializeObject<JWT_Data>(res.data.ToString());

                        // When is_registered is "0", the token is saved with USER_ID "0", the
                        // profile is fetched to set App.User_ID, and the dashboard opens. Any
                        // other value is saved as USER_ID, and the profile form opens with the
                        // mobile number copied in.
                        if (user_data.is_registered == "0")
                        {
                            Properties.Settings.Default.CST_ID = user_data.jwt;
                            Properties.Settings.Default.USER_ID = "0";

                            Properties.Settings.Default.Save();
                            // Called directly on the UI thread, so the window waits for the
                            // profile response. A failed or differently typed payload leaves
                            // App.User_ID unchanged.
                            var result = API_Manager.Get_User_Profile().data as User_Data;
                            if(result != null)
                            {
                                App.User_ID = result.id;
                            }
                            dashboard_Window = new Dashboard_Window(this, null);
                            dashboard_Window.Owner = this;
                            Security_Manager.Stop_Security();
                            this.Hide();
                            dashboard_Window.Show();
                        }
                        else
                        {
                            Properties.Settings.Default.CST_ID = user_data.jwt;
                            Properties.Settings.Default.USER_ID = user_data.is_registered;
                            Properties.Settings.Default.Save();
                            verrify_OTP_Screen_Main.Visibility = Visibility.Collapsed;
                            Signup_Profile_Screen1.Visibility = Visibility.Visible;
                            OTP_Verrification_Countdown_Timer.Stop();
                            Signup_mobile.Text = Mobile_Number.Text;
                        }
                    }
                    else
                    {
                        // Password-mode sign-up: a verified OTP leads to the first profile page,
                        // with the mobile number carried over from the entry form.
                        verrify_OTP_Screen_Main.Visibility = Visibility.Collapsed;
                        Signup_Profile_Screen1.Visibility = Visibility.Visible;
                        OTP_Verrification_Countdown_Timer.Stop();
                        Signup_mobile.Text = Mobile_Number.Text;
                    }
                }
                else
                {
                    Error_Verrify_OTP.Text = res.message;
                    Error_Verrify_OTP.Visibility = Visibility.Visible;
                }
            }
            catch
            {
                if (!Helper.Check_Internet_Connection())
                {
                    MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information", MessageBoxButton.OK);
                }

            }
        }

        /// <summary>
        /// Captures the digits into SIgnUPOTP and reads the main mobile field on the UI thread.
        /// Both are sent to Verrify_OTP. SIgnUPOTP keeps the digits for the later registration
        /// request.
        /// </summary>
        private void Verrify_OTP_SIgnup_API_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            var mobile = "";
            Dispatcher.Invoke(() =>
            {
                SIgnUPOTP = digit1.Text + digit2.Text + digit3.Text + digit4.Text + digit5.Text + digit6.Text;
                mobile = Mobile_Number.Text;
            });
            if (signUPClick ||App.Otp_Login =="1")
            {
                Is_Registration = true;
            }
            var result = API_Manager.Verrify_OTP(mobile, SIgnUPOTP, Resend_Clicked, Is_Registration);
            e.Result = result;
        }

        /// <summary>
        /// Completion of the forgot-password verification. On success it moves to the
        /// change-password panel and stops the countdown. The digits stay in place, because
        /// Change_Password_Through_API_DoWork sends them again. Any failure shows the fixed text
        /// "Invalid OTP", not the server message.
        /// </summary>
        private void Verrify_OTP_Through_API_RunWorkerComplete(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                var res = e.Result as API_Response;
                if (res.status == true)
                {
                    verrify_OTP_Screen_Main.Visibility = Visibility.Collapsed;
                    Change_Password_Screen_Main.Visibility = Visibility.Visible;
                    OTP_Verrification_Countdown_Timer.Stop();
                }
                else
                {
                    Dispatcher.Invoke(() =>
                    {
                        Error_Verrify_OTP.Text = "Invalid OTP";
                        Error_Verrify_OTP.Visibility = Visibility.Visible;
                    });
                }
            }
            catch
            {
                if (!Helper.Check_Internet_Connection())
                {
                    MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information", MessageBoxButton.OK);
                }
            }
        }
        /// <summary>
        /// Validates the first profile page in this order: name, email, mobile. It stops at the
        /// first failure with its error shown, the field focused and the flag lowered. On success
        /// it stores the three values for registration and resets the change-password eye icons.
        /// </summary>
        private void Signup_Profile_Screen1_detail()
        {
            if (string.IsNullOrEmpty(Signup_name.Text))
            {
                Error_Signup_username.Text = "Please enter user name.";
                Error_Signup_username.Visibility = Visibility.Visible;
                Signup_name.Focus();
                signupDetails1_Veryfy = false;
                return;
            }
            else if (Signup_name.Text.Length < 2)
            {
                Error_Signup_username.Text = "User name must be greater than 2 character.";
                Error_Signup_username.Visibility = Visibility.Visible;
                Signup_name.Focus();
                signupDetails1_Veryfy = false;
                return;

            }
            else if (string.IsNullOrEmpty(Signup_email.Text))
            {
                Error_Signup_email.Text = "Please enter user email ID.";
                Error_Signup_email.Visibility = Visibility.Visible;
                Signup_email.Focus();
                signupDetails1_Veryfy = false;
                return;
            }
            else
            {
                string Emailpattern =
                    @"^[\w!#$%&'*+\-/=?\^_`{|}~]+(\.[\w!#$%&'*+\-/=?\^_`{|}~]+)*@((([\-\w]+\.)+[a-zA-Z]{2,4})|(([0-9]{1,3}\.){3}[0-9]{1,3}))$";
                if (!Regex.IsMatch(Signup_email.Text, Emailpattern))
                {
                    Error_Signup_email.Text = "Please enter valid email ID.";
                    Error_Signup_email.Visibility = Visibility.Visible;
                    Signup_email.Focus();
                    signupDetails1_Veryfy = false;
                    return;
                }
            }
            // Requires at least 10 characters whatever country is selected, unlike the Country_id
            // "101" checks on the login form.
            if (Signup_mobile.Text.Length < 10)
            {
                Error_Signup_mobile.Text = "Please enter valid mobile number.";
                Error_Signup_mobile.Visibility = Visibility.Visible;
                Signup_mobile.Focus();
                signupDetails1_Veryfy = false;
                return;
            }
            else if (string.IsNullOrWhiteSpace(Signup_mobile.Text))
            {
                Error_Signup_mobile.Text = "Please enter mobile number.";
                Error_Signup_mobile.Visibility = Visibility.Visible;
                Signup_mobile.Focus();
                signupDetails1_Veryfy = false;
                return;
            }
            else
            {
                signupDetails1_Veryfy = true;
                signup_Name = Signup_name.Text;
                signup_Mobile = Signup_mobile.Text;
                signup_Email = Signup_email.Text;
                Password_2_Show_Hide_Eye.ImageSource = Helper.GetImageFromResource("Images/Eye_Open.png");
                Password_1_Show_Hide_Eye.ImageSource = Helper.GetImageFromResource("Images/Eye_Open.png");
            }
        }

        /// <summary>
        /// Forgot-password verification input: the digits and the number from the forgot-password
        /// field, read on the UI thread. Is_Registration follows signUPClick.
        /// </summary>
        private void Verrify_OTP_Through_API_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            var mobile = "";
            var OTP = "";
            Dispatcher.Invoke(() =>
            {
                OTP = digit1.Text + digit2.Text + digit3.Text + digit4.Text + digit5.Text + digit6.Text;
                mobile = Mobile_Number_Forget_Pass.Text;
            });
            if (signUPClick)
            {
                Is_Registration = true;
            }
            else
            {
                Is_Registration = false;
            }
            var result = API_Manager.Verrify_OTP(mobile, OTP, Resend_Clicked, Is_Registration);
            e.Result = result;
        }
        /// <summary>
        /// Toggles the masked and plain boxes of the first sign-up password, copying the value into
        /// whichever becomes visible.
        /// </summary>
        private void Password_1_Eye_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (Signup_Password_1.Visibility == Visibility.Visible)
            {
                Signup_Password_1.Visibility = Visibility.Hidden;
                Signup_Visual_Password_1.Visibility = Visibility.Visible;
                Signup_Visual_Password_1.Text = Signup_Password_1.Password;
                Signup_Password_1_Show_Hide_Eye.ImageSource = Helper.GetImageFromResource("Images/Eye_Cross.png");
                Signup_Visual_Password_1.Focus();
                Deselect_Text(Signup_Visual_Password_1);
            }
            else
            {
                Signup_Password_1.Visibility = Visibility.Visible;
                Signup_Visual_Password_1.Visibility = Visibility.Hidden;
                Signup_Password_1.Password = Signup_Visual_Password_1.Text;
                Signup_Password_1_Show_Hide_Eye.ImageSource = Helper.GetImageFromResource("Images/Eye_Open.png");
                Signup_Password_1.Focus();
                Deselect_Text(Signup_Password_1);
            }
        }
        private void Visual_Password_1_KeyDown(object sender, KeyEventArgs e)
        {
            Hide_Error();
        }
        /// <summary>
        /// Enter in the first plain new-password box submits the change-password form. Space is
        /// swallowed.
        /// </summary>
        private void Visual_Password_1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (Password_1.Visibility != Visibility)
                {
                    Password_1.Password = Visual_Password_1.Text;
                }
                e.Handled = true;
                Change_Password_Click(Change_Password, null);
            }
            else if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Toggles the masked and plain boxes of the sign-up confirm password, copying the value
        /// into whichever becomes visible.
        /// </summary>
        private void Password_2_Eye_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (Signup_Password_2.Visibility == Visibility.Visible)
            {
                Signup_Password_2.Visibility = Visibility.Hidden;
                Signup_Visual_Password_2.Visibility = Visibility.Visible;
                Signup_Visual_Password_2.Text = Signup_Password_2.Password;
                Signup_Password_2_Show_Hide_Eye.ImageSource = Helper.GetImageFromResource("Images/Eye_Cross.png");
                Signup_Visual_Password_2.Focus();
                Deselect_Text(Signup_Visual_Password_2);
            }
            else
            {
                Signup_Password_2.Visibility = Visibility.Visible;
                Signup_Visual_Password_2.Visibility = Visibility.Hidden;
                Signup_Password_2.Password = Signup_Visual_Password_2.Text;
                Signup_Password_2_Show_Hide_Eye.ImageSource = Helper.GetImageFromResource("Images/Eye_Open.png");
                Signup_Password_2.Focus();
                Deselect_Text(Signup_Password_2);
            }
        }
        private void Visual_Password_2_KeyDown(object sender, KeyEventArgs e)
        {
            Hide_Error();
        }
        /// <summary>
        /// Enter in the second plain new-password box submits the change-password form. Space is
        /// swallowed.
        /// </summary>
        private void Visual_Password_2_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (Password_2.Visibility != Visibility)
                {
                    Password_2.Password = Visual_Password_2.Text;
                }
                e.Handled = true;
                Change_Password_Click(Change_Password, null);
            }
            else if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Checks the new and confirm passwords in this order: both present, equal, and 8 to 16
        /// characters inclusive. A 7-character password is rejected, 16 is accepted and 17 is
        /// rejected. The change request then runs in a modal loader.
        /// </summary>
        private void Change_Password_Click(object sender, RoutedEventArgs e)
        {
            if (Password_1.Visibility != Visibility)
            {
                Password_1.Password = Visual_Password_1.Text;
            }
            if (Password_2.Visibility != Visibility)
            {
                Password_2.Password = Visual_Password_2.Text;
            }
            if (string.IsNullOrWhiteSpace(Password_1.Password))
            {
                Error_Change_Password.Text = "Please enter Change Password.";
                Error_Change_Password.Visibility = Visibility.Visible;
                Password_1.Focus();
                return;

            }
            if (string.IsNullOrWhiteSpace(Password_2.Password))
            {
                Error_Change_Password.Text = "Please Enter Confirm Password.";
                Error_Change_Password.Visibility = Visibility.Visible;
                Password_2.Focus();
                return;
            }
            if (Password_1.Password != Password_2.Password)
            {
                Error_Change_Password.Text = "Password do not match.";
                Error_Change_Password.Visibility = Visibility.Visible;
                return;
            }
            if (Password_1.Password.Length < 8)
            {
                Error_Change_Password.Text = "length of password must be\n between 8 to 16 characters.";
                Error_Change_Password.Visibility = Visibility.Visible;
                return;
            }
            if (Password_1.Password.Length > 16)
            {
                Error_Change_Password.Text = "length of password must be\n between 8 to 16 characters.";
                Error_Change_Password.Visibility = Visibility.Visible;
                return;
            }
            LoadingBackgroundWorker loader = new LoadingBackgroundWorker(this);
            loader.DoWork += Change_Password_Through_API_DoWork;
            loader.RunWorkerComplete += Change_Password_Through_API_RunWorkerComplete;
            loader.ShowDialog();
        }
        /// <summary>
        /// On success a confirmation is shown and Go_To_Login_MouseDown resets every panel and the
        /// OTP state. On failure the server message appears on the change-password panel.
        /// </summary>
        private void Change_Password_Through_API_RunWorkerComplete(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                var res = e.Result as API_Response;
                if (res.status == true)
                {
                    MessageBox.Show("You have successfully changed your password.", "Congratulations !", MessageBoxButton.OK);
                    Go_To_Login_MouseDown(Go_To_Login, null);

                }
                else
                {
                    Dispatcher.Invoke(() =>
                    {
                        Error_Change_Password.Text = res.message;
                        Error_Change_Password.Visibility = Visibility.Visible;
                    });
                }
            }
            catch
            {
                if (!Helper.Check_Internet_Connection())
                {
                    MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information", MessageBoxButton.OK);
                }
            }

        }

        /// <summary>
        /// Sends the forgot-password number, the new password and the six digits still shown from
        /// verification. Those digits must remain between verification and this request;
        /// Go_To_Login_MouseDown clears them afterwards.
        /// </summary>
        private void Change_Password_Through_API_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            var mobile = "";
            var password = "";
            var OTP = "";
            Dispatcher.Invoke(() =>
            {
                OTP = digit1.Text + digit2.Text + digit3.Text + digit4.Text + digit5.Text + digit6.Text;
                password = Password_1.Password;
                mobile = Mobile_Number_Forget_Pass.Text;
            });
            var result = API_Manager.Change_Password(mobile, password, OTP);
            e.Result = result;
        }
        /// <summary>
        /// Same key filter as the login mobile field: digits, Tab and Backspace without Shift pass.
        /// Enter continues the forgot-password flow.
        /// </summary>
        private void Mobile_Number_Forget_Pass_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                Continue_Forget_Password_Click(Continue_Forget_Password, null);
                return;
            }
            bool eventHandeled1 = e.Key == Key.Tab && ((!Keyboard.IsKeyDown(Key.LeftShift)) && (!Keyboard.IsKeyDown(Key.RightShift)));
            bool eventHandeled2 = Enumerable.Range(34, 10).Any(x => x == (int)e.Key) && ((!Keyboard.IsKeyDown(Key.LeftShift)) && (!Keyboard.IsKeyDown(Key.RightShift)));
            bool eventHandeled3 = Enumerable.Range(74, 10).Any(x => x == (int)e.Key) && ((!Keyboard.IsKeyDown(Key.LeftShift)) && (!Keyboard.IsKeyDown(Key.RightShift)));
            bool eventHandeled4 = e.Key == Key.Back && ((!Keyboard.IsKeyDown(Key.LeftShift)) && (!Keyboard.IsKeyDown(Key.RightShift)));

            if (!(eventHandeled1 || eventHandeled2 || eventHandeled3 || eventHandeled4))
            {
                e.Handled = true;
            }
        }

        private void SignUp_city_combobox(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Applies the selected country: it stores the id and calling code, writes "+code" into the
        /// three mobile prefixes and loads the flag once. It then reloads the state list for the
        /// new country, resetting the selection to the placeholder.
        /// </summary>
        private void Login_Country_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Login_Country_combobox.SelectedItem != null)
            {
                var countrycode = Login_Country_combobox.SelectedItem as WelneNia.Models.Get_Country_List.Country;

                if (countrycode != null)
                {
                    Country_id = countrycode.id;
                    Country_Country = countrycode.c_code;
                    Country_Code.Text = "+" + countrycode.c_code;
                    Signup_mob_Code.Text = "+" + countrycode.c_code;
                    forget_mobile_num.Text = "+" + countrycode.c_code;

                    // Decoded at 30 × 30 pixels, and the same image is shared by the login,
                    // sign-up and forgot-password flag brushes.
                    BitmapImage flag = new System.Windows.Media.Imaging.BitmapImage(new Uri(countrycode.icon, System.UriKind.RelativeOrAbsolute));
                    flag.DecodePixelWidth = 30;
                    flag.DecodePixelHeight = 30;
                    Country_Flag.ImageSource = flag;
                    signup_mobile.ImageSource = flag;
                    Forgot_Country_Flag.ImageSource = flag;

                    // Clearing the state items changes the state selection, which triggers
                    // Signup_state_combobox_SelectionChanged before the new states arrive.
                    if (Signup_state_combobox.Items.Count != 0)
                    {
                        Signup_state_combobox.Items.Clear();
                        state.Clear(); 
                    }
                    // .Result waits for the state list on the UI thread.
                    var result = API_Manager.Get_State_List(Country_id);
                    #region
                    Get_State_List selectState = new Get_State_List();
                    selectState.id = "0";
                    selectState.name = "  Select State  ";
                    state.Add(selectState);
                    // The placeholder is appended to the returned list, so it becomes the last
                    // combo item. Selecting the last index shows it, and Signup_Submit_Click
                    // treats the last index as "no state chosen".
                    result.Result.data.Add(selectState);
                    #endregion
                    foreach (var details in result.Result.data)
                    {

                        Signup_state_combobox.Items.Add(details.name);
                        state.Add(details);
                    }
                    Signup_state_combobox.SelectedIndex = Signup_state_combobox.Items.Count - 1;
                    Error_Signup_state.Visibility = Visibility.Hidden;
                    Error_Signup_city.Visibility = Visibility.Hidden;
                }
            }
        }

        private void Login_Country_combobox_KeyDown(object sender, KeyEventArgs e)
        {


        }

        private void Login_Country_combobox_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// With the country check on, the country list is fetched when the picker loads and index
        /// 100 is selected when the list is not empty. If the fetch returns null, or the check is
        /// off, Country_id is set to "101" and the country column is narrowed to 40.
        /// </summary>
        private void Login_Country_combobox_Loaded(object sender, RoutedEventArgs e)
        {
            if (App.Country_Check == "1")
            {
                var result = API_Manager.Get_CountryListCode();
                if (result != null)
                {
                    var ss = result.data;
                    country = ss as List<WelneNia.Models.Get_Country_List.Country>;
                    Login_Country_combobox.ItemsSource = country;
                    if (country.Count > 0)
                    {
                        Login_Country_combobox.SelectedIndex = 100;
                    }
                }
                else
                {
                    Country_id = "101";
                    country_Column.Width = new GridLength(40);
                }
            }
            else
            {
                Country_id = "101";
                country_Column.Width = new GridLength(40);
            }
        }

        /// <summary>
        /// Loads the states for the current Country_id, appends the placeholder last and selects
        /// it. This handler clears the combo items but not the state list. Name lookups in state
        /// therefore take the first matching entry.
        /// </summary>
        private void Signup_stateCombobox(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Signup_state_combobox.Items.Count != 0)
                {
                    Signup_state_combobox.Items.Clear();
                }
                var result = API_Manager.Get_State_List(Country_id);
                #region
                Get_State_List selectState = new Get_State_List();
                selectState.id = "0";
                selectState.name = "  Select State  ";
                state.Add(selectState);
                result.Result.data.Add(selectState);
                #endregion
                foreach (var details in result.Result.data)
                {

                    Signup_state_combobox.Items.Add(details.name);
                    state.Add(details);
                }
                Signup_state_combobox.SelectedIndex = Signup_state_combobox.Items.Count - 1;
                Error_Signup_state.Visibility = Visibility.Hidden;
                Error_Signup_city.Visibility = Visibility.Hidden;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Loads the cities for the chosen state. The city items and list are cleared, the state's
        /// name is mapped back to its id, and the returned cities are filled in with a "Select
        /// City" placeholder appended last and selected.
        /// </summary>
        private void Signup_state_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Signup_city_combobox.Items.Count > 0)
            {
                Signup_city_combobox.Items.Clear();
                city.Clear();
            }
            if (Signup_state_combobox.SelectedIndex == Signup_state_combobox.Items.Count - 1)
            {
                Error_Signup_state.Visibility = Visibility.Hidden;
            }
            else
            {
                Error_Signup_state.Visibility = Visibility.Hidden;
            }
            try
            {

                // While the state items are being cleared the selection is null, and ToString
                // throws. The empty catch then leaves the city list empty until a state is chosen.
                var str1 = (Signup_state_combobox.SelectedItem).ToString();
                selectedState = str1;
                // Maps the display name to an id through the first matching entry in state. The
                // placeholder's id is "0".
                var result1 = API_Manager.Get_City_List(state.Where(m => m.name == str1).FirstOrDefault().id);
                #region
                Get_city_List selectCity = new Get_city_List();
                selectCity.id = "0";
                selectCity.name = "  Select City  ";
                city.Add(selectCity);
                result1.Result.data.Add(selectCity);
                #endregion
                foreach (var details1 in result1.Result.data)
                {
                    Signup_city_combobox.Items.Add(details1.name);
                    city.Add(details1);
                }
                Signup_city_combobox.SelectedIndex = Signup_city_combobox.Items.Count - 1;
            }
            catch
            {

            }


        }

        /// <summary>
        /// Validates the second profile page, then registers (password mode) or updates the profile
        /// (OTP mode) in a modal loader. The state and city combo boxes count their last item, the
        /// placeholder, as "nothing chosen".
        /// </summary>
        private void Signup_Submit_Click(object sender, RoutedEventArgs e)
        {

            if (Signup_state_combobox.SelectedIndex == Signup_state_combobox.Items.Count - 1)
            {
                Error_Signup_state.Visibility = Visibility.Visible;
                return;
            }
            else
            {
                Error_Signup_state.Visibility = Visibility.Hidden;
            }
            // Country_Check "0" takes the city from the combo box. Any other value requires the
            // typed city.
            if (App.Country_Check == "0")
            {
                if (Signup_city_combobox.SelectedIndex == Signup_city_combobox.Items.Count - 1)
                {
                    Error_Signup_city.Visibility = Visibility.Visible;
                    return;
                }
                else
                {
                    Error_Signup_city.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(signup_city_textbox.Text))
                {
                    Error_Signup_city.Text = "Please enter City";
                    Error_Signup_city.Visibility = Visibility.Visible;
                    signup_city_textbox.Focus();
                    return;
                }
            }
            // Password checks are skipped in OTP mode, where SignUp_Next_Button_Click hides these
            // fields. The empty checks require both the masked and plain boxes to be blank. The
            // length checks read the masked box, which receives text typed in the plain box once
            // it reaches 8 characters.
            if (App.Otp_Login != "1")
            {
                if (string.IsNullOrWhiteSpace(Signup_Password_1.Password) && string.IsNullOrWhiteSpace(Signup_Visual_Password_1.Text))
                {
                    Error_Signup_password.Text = "Please enter password";
                    Error_Signup_password.Visibility = Visibility.Visible;
                    Signup_Password_1.Focus();
                    return;
                }
                else if (Signup_Password_1.Password.Length < 8)
                {
                    Error_Signup_password.Text = "Password should be greater than 8 character.";
                    Error_Signup_password.Visibility = Visibility.Visible;
                    Signup_Password_1.Focus();
                    return;
                }
                else if (string.IsNullOrWhiteSpace(Signup_Password_2.Password) && string.IsNullOrWhiteSpace(Signup_Visual_Password_2.Text))
                {
                    Error_Signup_confirmPassword.Text = "Please fill confirm password.";
                    Error_Signup_confirmPassword.Visibility = Visibility.Visible;
                    Signup_Password_2.Focus();
                    return;
                }
                else if (Signup_Password_2.Password.Length < 8)
                {
                    Error_Signup_confirmPassword.Text = "Password should be greater than 8 character.";
                    Error_Signup_confirmPassword.Visibility = Visibility.Visible;
                    Signup_Password_2.Focus();
                    return;
                }
                else if (Signup_Password_1.Password != Signup_Password_2.Password && Signup_Visual_Password_1.Text != Signup_Visual_Password_2.Text)
                {
                    Error_submit_button.Text = "Password and confirm password must be same.";
                    Error_submit_button.Visibility = Visibility.Visible;
                    Signup_Password_2.Focus();
                    return;
                }
            }
            if(App.Country_Check == "1")
            {
                // With the country check on, the typed city is stored here for
                // SIgnup_Registration_API_DoWork.
                city_name =signup_city_textbox.Text;
            }
            LoadingBackgroundWorker loader = new LoadingBackgroundWorker(this);
            loader.DoWork += SIgnup_Registration_API_DoWork;
            loader.RunWorkerComplete += SIgnup_Registration_API_RunWorkerComplete;
            loader.ShowDialog();
        }

        /// <summary>
        /// Collects the registration fields. Name, mobile and email come from the page-one values,
        /// and the password is read on the UI thread. The country code is the selected code or the
        /// fixed "91", depending on App.Country_Check. The city is typed or picked, the referral
        /// code is null, and the OTP is the one saved at verification. OTP mode calls
        /// User_UpdateProfile; otherwise User_Registration is called.
        /// </summary>
        private void SIgnup_Registration_API_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            var userName = signup_Name;
            var mobile = signup_Mobile;
            var Email = signup_Email;
            var pass = "";
            Dispatcher.Invoke(() =>
            {
                pass = Signup_Password_1.Password;
            });
            if (App.Country_Check == "1")
            {
                userCountryCode = Country_Country;
                userCity = city_name;
            }
             else
            {
                userCountryCode = "91";
                userCity = selectedCity;
            }
            string Referral_code = null;
            var OTP = SIgnUPOTP;
            var Signup_UserState = selectedState;
            if (App.Otp_Login == "1")
            {
                var result = API_Manager.User_UpdateProfile(userName,mobile,Email,pass,userCountryCode,userCity,Referral_code,Signup_UserState,OTP);
                e.Result = result;
            }
            else
            {
                var result = API_Manager.User_Registration(userName, mobile, Email, pass, userCountryCode, userCity, Referral_code, Signup_UserState, OTP);
                e.Result = result;
            }
        }

        private void SIgnup_Registration_API_RunWorkerComplete(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                var res = e.Result as API_Response;
                if (res.status == true)
                {
                    // In OTP mode, the JWT saved during OTP verification is kept. In password
                    // mode, the JWT returned by registration is stored first, because the profile
                    // request below is made with the stored JWT.
                    if (App.Otp_Login != "1")
                    {
                        Properties.Settings.Default.CST_ID = (res.data as JWT_Data).jwt;
                        Properties.Settings.Default.USER_ID = "0";
                        Properties.Settings.Default.Save();
                    }
                    // The profile is fetched on the UI thread. If its status is false nothing
                    // further happens, and the sign-up page stays open with no message.
                    var res1 = API_Manager.Get_User_Profile();
                    if (res1.status == true)
                    {
                        // Both branches take the same steps: set App.User_ID when the profile
                        // payload is a User_Data, open the dashboard, stop security and hide this
                        // window.
                        if (App.Otp_Login == "1")
                        {
                            var result = res1.data as User_Data;
                            if (result != null)
                            {
                                App.User_ID = result.id;
                            }
                            dashboard_Window = new Dashboard_Window(this, null);
                            dashboard_Window.Owner = this;
                            Security_Manager.Stop_Security();
                            this.Hide();
                            dashboard_Window.Show();
                        }
                        else
                        {
                            var result = res1.data as User_Data;
                            if (result != null)
                            {
                                App.User_ID = result.id;
                            }
                            dashboard_Window = new Dashboard_Window(this, null);
                            dashboard_Window.Owner = this;
                            Security_Manager.Stop_Security();
                            this.Hide();
                            dashboard_Window.Show();
                        }
                    }

                }
                else
                {
                    // A failed registration first rules out a lost connection, then shows the
                    // server message under the submit button.
                    if (!Helper.Check_Internet_Connection())
                    {
                        MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information", MessageBoxButton.OK);
                        return;
                    }

                    #region
                    Error_submit_button.Visibility = Visibility.Visible;
                    Error_submit_button.Text = res.message;
                    #endregion

                }
            }
            catch
            {
                if (!Helper.Check_Internet_Connection())
                {
                    MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information", MessageBoxButton.OK);
                }

            }
        }
        #region

        /// <summary>
        /// SignUp PAGE Code.
        /// </summary>
        #endregion
        #region
        /// <summary>
        /// Sign up Click
        /// </summary>
        #endregion
        private void Signup_Page_Click(object sender, RoutedEventArgs e)
        {
            // Switches the entry form to sign-up mode. It hides the password row and
            // forgot-password link, labels the button "Continue", clears the mobile number and
            // sets signUPClick. The tab colours are swapped so the sign-up tab uses the primary
            // colour.
            Password_Hint.Visibility = System.Windows.Visibility.Collapsed;
            password_field.Visibility = System.Windows.Visibility.Collapsed;
            Forgot_Password.Visibility = System.Windows.Visibility.Collapsed;
            pass_border.Visibility = System.Windows.Visibility.Collapsed;
            Submit.Content = "Continue";
            Mobile_Number.Text = "";
            Mobile_Number.Focus();
            signUPClick = true;
            var converter = new System.Windows.Media.BrushConverter();
            Error.Text = "";
            Login.Background = (Brush)converter.ConvertFrom(App.clientdetails.secondarycolor);
            Signup.Background = (Brush)converter.ConvertFrom(App.clientdetails.primarycolor);
        }
        #region
        /// <summary>
        /// login Click
        /// </summary>
        #endregion
        private void Login_Page_Click(object sender, RoutedEventArgs e)
        {
            // Password mode restores the password row, the "LOGIN" label and the tab colours, and
            // lowers signUPClick. Any other App.Otp_Login value only relabels the button
            // "Continue" and colours the login tab.
            if ((App.Otp_Login == "0" || App.Otp_Login == null) )
            {
                Password_Hint.Visibility = System.Windows.Visibility.Visible;
                password_field.Visibility = System.Windows.Visibility.Visible;
                Forgot_Password.Visibility = System.Windows.Visibility.Visible;
                pass_border.Visibility = System.Windows.Visibility.Visible;
                Submit.Content = "LOGIN";
                Mobile_Number.Text = "";
                Mobile_Number.Focus();
                signUPClick = false;
                Error.Text = "";
                var converter = new System.Windows.Media.BrushConverter();
                Login.Background = (Brush)converter.ConvertFrom(App.clientdetails.primarycolor);
                Signup.Background = (Brush)converter.ConvertFrom(App.clientdetails.secondarycolor);
            }
            else
            {
                Submit.Content = "Continue";
                var converter = new System.Windows.Media.BrushConverter();
                Login.Background = (Brush)converter.ConvertFrom(App.clientdetails.primarycolor);
            }

        }
        #region

        /// <summary>
        /// if the details for signup is filled accuratly then user will be redirected to Profile Update page 2
        /// </summary>
        #endregion
        private void SignUp_Next_Button_Click(object sender, RoutedEventArgs e)
        {
            // Validates page one first. If it passes, page two is shown; in OTP mode the password
            // and confirm-password rows on page two are also collapsed, matching the skipped
            // checks in Signup_Submit_Click. If it fails, page one stays visible with its error.
            Signup_Profile_Screen1_detail();
            if (signupDetails1_Veryfy == true)
            {
                if ((App.Otp_Login == "0" || App.Otp_Login == null))
                {
                    Signup_Profile_Screen1.Visibility = Visibility.Collapsed;
                    Signup_Profile_Screen2.Visibility = Visibility.Visible;
                }
                else
                {
                    Signup_Profile_Screen1.Visibility = Visibility.Collapsed;
                    Signup_Profile_Screen2.Visibility = Visibility.Visible;
                    signpass_text.Visibility = Visibility.Collapsed;
                    signpass_border.Visibility = Visibility.Collapsed;
                    Error_Signup_password.Visibility = Visibility.Collapsed;
                    signcpass_text.Visibility = Visibility.Collapsed;
                    signcpass_border.Visibility = Visibility.Collapsed;
                    Error_Signup_confirmPassword.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                Signup_Profile_Screen1.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Stores the chosen city's display name for registration. A null selection while the items
        /// are being cleared throws in ToString, which the empty catch ignores.
        /// </summary>
        private void Signup_city_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Signup_city_combobox.SelectedIndex == Signup_city_combobox.Items.Count - 1)
            {
                Error_Signup_city.Visibility = Visibility.Hidden;
            }
            else
            {
                Error_Signup_city.Visibility = Visibility.Hidden;

            }
            try
            {
                var str1 = (Signup_city_combobox.SelectedItem).ToString();
                selectedCity = str1;
            }
            catch
            {

            }

        }

        private void Signup_name_KeyDown(object sender, KeyEventArgs e)
        {
            HitErrorSignup();
        }

        private void Signup_email_KeyDown(object sender, KeyEventArgs e)
        {
            HitErrorSignup();
        }
        private void Signup_mobile_KeyDown(object sender, KeyEventArgs e)
        {
            HitErrorSignup();
        }


        /// <summary>
        /// Empties and hides every sign-up error, and also the forgot-password, OTP and
        /// change-password errors. It is called on key presses in the sign-up fields.
        /// </summary>
        private void HitErrorSignup()
        {
            Error_Signup_username.Text = "";
            Error_Signup_username.Visibility = Visibility.Hidden;
            Error_Signup_email.Text = "";
            Error_Signup_email.Visibility = Visibility.Hidden;
            Error_Signup_mobile.Text = "";
            Error_Signup_mobile.Visibility = Visibility.Hidden;
            Error_Forget_Password.Text = "";
            Error_Forget_Password.Visibility = Visibility.Hidden;
            Error_Verrify_OTP.Text = "";
            Error_Verrify_OTP.Visibility = Visibility.Hidden;
            Error_Change_Password.Text = "";
            Error_Change_Password.Visibility = Visibility.Hidden;
            Error_Signup_password.Text = "";
            Error_Signup_password.Visibility = Visibility.Hidden;
            Error_Signup_confirmPassword.Text = "";
            Error_Signup_confirmPassword.Visibility = Visibility.Hidden;
            Error_submit_button.Text = "";
            Error_submit_button.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Tab is swallowed and focus is held on the name field. Space is blocked when the field is
        /// empty or the caret is at the start, so a name cannot begin with a space.
        /// </summary>
        private void Signup_name_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Tab)
            {
                Signup_name.Focus();
                e.Handled = true;
            }
            if (e.Key == Key.Space)
            {
                if (string.IsNullOrEmpty(Signup_name.Text) || Signup_name.SelectionStart == 0)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Spaces and Tab are both swallowed in the email field.
        /// </summary>
        private void Signup_email_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
            if (e.Key == Key.Tab)
            {
                e.Handled = true;
            }
        }
        private void Signup_mobile_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }
        private void Signup_state_combobox_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }

        private void Signup_state_combobox_KeyDown(object sender, KeyEventArgs e)
        {

        }

        private void Signup_Password_2_KeyDown(object sender, KeyEventArgs e)
        {
            HitErrorSignup();

        }

        /// <summary>
        /// Enter copies the plain confirm-password text into the masked box and is swallowed,
        /// without submitting. Space is swallowed.
        /// </summary>
        private void Signup_Password_2_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (Signup_Password_2.Visibility != Visibility)
                {
                    Signup_Password_2.Password = Signup_Visual_Password_2.Text;
                }
                e.Handled = true;
            }
            else if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        private void Signup_Password_1_KeyDown(object sender, KeyEventArgs e)
        {
            HitErrorSignup();
        }

        /// <summary>
        /// Enter copies the plain password text into the masked box and is swallowed, without
        /// submitting. Space is swallowed.
        /// </summary>
        private void Signup_Password_1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (Signup_Password_1.Visibility != Visibility)
                {
                    Signup_Password_1.Password = Signup_Visual_Password_1.Text;
                }
                e.Handled = true;
            }
            else if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }
        private void Error_Signup_username_KeyDown(object sender, KeyEventArgs e)
        {
            Hide_Error();
        }

        /// <summary>
        /// Escape closes the window, which through Window_Closing ends the application. Digits (34
        /// to 43 and 74 to 83), letters A to Z (44 to 69), Space and Tab pass; every other key is
        /// swallowed.
        /// </summary>
        private void Error_Signup_username_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Key.Escape == e.Key)
            {
                base.Close();
            }
            if ((int)e.Key >= 34 && (int)e.Key <= 43 || ((int)e.Key >= 74 && (int)e.Key <= 83) || ((int)e.Key >= 44 && (int)e.Key <= 69) || e.Key == Key.Space)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
            if (e.Key == Key.Tab)
            {
                e.Handled = false;
            }
        }

        private void Signup_name_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Only the last character of each input is checked, and it must be a letter.
            if (Char.IsLetter(e.Text, e.Text.Length - 1) == false)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Below 8 characters, an error is shown and focus is kept here. From 8 characters on, the
        /// value is mirrored into the plain box, so shorter passwords stay only in the box they
        /// were typed in.
        /// </summary>
        private void Signup_Password_1_PasswordChanged(object sender, RoutedEventArgs e)
        {
            Error_submit_button.Text = "";
            if (Signup_Password_1.Password.Length < 8)
            {
                Error_Signup_password.Text = "Password should be greater than 8 character";
                Error_Signup_password.Foreground = new SolidColorBrush(Colors.Red);
                Error_Signup_password.Visibility = Visibility.Visible;

                Signup_Password_1.Focus();
            }
            else
            {
                Signup_Visual_Password_1.Text = Signup_Password_1.Password;
                Deselect_Text(Signup_Visual_Password_1);
            }
        }

        /// <summary>
        /// Same rule for the confirm password: below 8 characters an error is shown, and from 8
        /// characters on the value is mirrored into the plain box.
        /// </summary>
        private void Signup_Password_2_PasswordChanged(object sender, RoutedEventArgs e)
        {
            Error_submit_button.Text = "";
            if (Signup_Password_2.Password.Length < 8)
            {
                Error_Signup_confirmPassword.Text = "Password should be greater than 8 character";
                Error_Signup_confirmPassword.Foreground = new SolidColorBrush(Colors.Red);
                Error_Signup_confirmPassword.Visibility = Visibility.Visible;

                Signup_Password_2.Focus();
            }
            else
            {

                Signup_Visual_Password_2.Text = Signup_Password_2.Password;
                Deselect_Text(Signup_Visual_Password_2);
            }
        }

        private void Signup_Password_2_PasswordChanged_1(object sender, RoutedEventArgs e)
        {
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }
      
   
        /// <summary>
        /// Toggles the masked and plain boxes of the first change-password field, copying the value
        /// into whichever becomes visible and swapping its eye icon.
        /// </summary>
        private void Password_1_Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (Password_1.Visibility == Visibility.Visible)
            {
                Password_1.Visibility = Visibility.Hidden;
                Visual_Password_1.Visibility = Visibility.Visible;
                Visual_Password_1.Text = Password_1.Password;
                Password_1_Show_Hide_Eye.ImageSource = Helper.GetImageFromResource("Images/Eye_Cross.png");
                Visual_Password_1.Focus();
                Deselect_Text(Visual_Password_1);
            }
            else
            {
                Password_1.Visibility = Visibility.Visible;
                Visual_Password_1.Visibility = Visibility.Hidden;
                Password_1.Password = Visual_Password_1.Text;
                Password_1_Show_Hide_Eye.ImageSource = Helper.GetImageFromResource("Images/Eye_Open.png");
                Password_1.Focus();
                Deselect_Text(Password_1);
            }
        }

        /// <summary>
        /// Toggles the masked and plain boxes of the second change-password field, in the same way
        /// as the first.
        /// </summary>
        private void Password_2_Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (Password_2.Visibility == Visibility.Visible)
            {
                Password_2.Visibility = Visibility.Hidden;
                Visual_Password_2.Visibility = Visibility.Visible;
                Visual_Password_2.Text = Password_2.Password;
                Password_2_Show_Hide_Eye.ImageSource = Helper.GetImageFromResource("Images/Eye_Cross.png");
                Visual_Password_2.Focus();
                Deselect_Text(Visual_Password_2);
            }
            else
            {
                Password_2.Visibility = Visibility.Visible;
                Visual_Password_2.Visibility = Visibility.Hidden;
                Password_2.Password = Visual_Password_2.Text;
                Password_2_Show_Hide_Eye.ImageSource = Helper.GetImageFromResource("Images/Eye_Open.png");
                Password_2.Focus();
                Deselect_Text(Password_2);
            }
        }

        private void signup_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Reverse of Signup_Password_1_PasswordChanged. Plain text of 8 characters or more is
        /// copied into the masked box; shorter text shows the error and keeps focus.
        /// </summary>
        private void Signup_Visual_Password_1_TextChanged(object sender, TextChangedEventArgs e)
        {
            Error_submit_button.Text = "";
            if (Signup_Visual_Password_1.Text.Length < 8)
            {
                Error_Signup_password.Text = "Password should be greater than 8 character";
                Error_Signup_password.Foreground = new SolidColorBrush(Colors.Red);
                Error_Signup_password.Visibility = Visibility.Visible;

                Signup_Visual_Password_1.Focus();
            }
            else
            {
                Signup_Password_1.Password = Signup_Visual_Password_1.Text;
                Deselect_Text(Signup_Password_1);
            }
        }

        /// <summary>
        /// Reverse mirror for the confirm password, with the same 8-character threshold.
        /// </summary>
        private void Signup_Visual_Password_2_TextChanged(object sender, TextChangedEventArgs e)
        {
            Error_submit_button.Text = "";
            if (Signup_Visual_Password_2.Text.Length < 8)
            {
                Error_Signup_confirmPassword.Text = "Password should be greater than 8 character";
                Error_Signup_confirmPassword.Foreground = new SolidColorBrush(Colors.Red);
                Error_Signup_confirmPassword.Visibility = Visibility.Visible;

                Signup_Visual_Password_2.Focus();
            }
            else
            {
                Signup_Password_2.Password = Signup_Visual_Password_2.Text;
                Deselect_Text(Signup_Password_2);
            }
        }

        /// <summary>
        /// Re-runs the page-one checks before going back, so page two closes only while page one is
        /// still valid. It also clears the password, state, city and submit errors of page two.
        /// </summary>
        private void back_button_Click(object sender, MouseButtonEventArgs e)
        {
            Signup_Profile_Screen1_detail();
            if (signupDetails1_Veryfy)
            {
                #region
                Error_Signup_confirmPassword.Text = "";
                Error_Signup_password.Text = "";
                Error_Signup_city.Text = "";
                Error_Signup_state.Text = "";
                Error_submit_button.Text = "";
                #endregion
                Signup_Profile_Screen1.Visibility = Visibility.Visible;
                Signup_Profile_Screen2.Visibility = Visibility.Collapsed;
            }
            else
            {
                Signup_Profile_Screen1.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Accepts input made only of letters and spaces. Text containing anything else, such as
        /// "Jo3", is rejected as a whole.
        /// </summary>
        private void Signup_name_PreviewTextInput_1(object sender, TextCompositionEventArgs e)
        {
            string text = e.Text;

            foreach (var c in text)
            {
                bool isalphabet = Char.IsLetter(c);
                bool isSpace = c == ' ';

                if (!(isalphabet || isSpace))
                {
                    e.Handled = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Abandons sign-up and returns to the mobile entry form in sign-up mode. It clears every
        /// sign-up, OTP and password field, lowers Resend_Clicked, stops the countdown and resets
        /// the combo boxes to their starting selections.
        /// </summary>
        private void back_button1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Password_Hint.Visibility = System.Windows.Visibility.Collapsed;
            password_field.Visibility = System.Windows.Visibility.Collapsed;
            Forgot_Password.Visibility = System.Windows.Visibility.Collapsed;
            pass_border.Visibility = System.Windows.Visibility.Collapsed;
            Submit.Content = "Continue";
            Mobile_Number.Text = "";
            Mobile_Number.Focus();
            signUPClick = true;
            var converter = new System.Windows.Media.BrushConverter();
            Error.Text = "";
            // OTP mode colours only the login tab, because the sign-up tab is hidden there.
            if (App.Otp_Login == "1")
            {
                Login.Background = (Brush)converter.ConvertFrom(App.clientdetails.primarycolor);
            }
            else
            {
                Login.Background = (Brush)converter.ConvertFrom(App.clientdetails.secondarycolor);
                Signup.Background = (Brush)converter.ConvertFrom(App.clientdetails.primarycolor);
            }
            Signup_name.Text = "";
            Error_Signup_username.Text = "";
            Signup_email.Text = "";
            Error_Signup_email.Text = "";
            Signup_mobile.Text = "";
            Error_Signup_mobile.Text = "";
            Error_Signup_confirmPassword.Text = "";
            Error_Signup_password.Text = "";
            Signup_Password_2.Password = "";
            Signup_Visual_Password_2.Text = "";
            Error_Signup_username.Text = "";
            Signup_Password_1.Password = "";
            Error_submit_button.Text = "";
            Signup_Visual_Password_1.Text = "";
            Resend_Clicked = false;
            Forget_Password_Screen_Main.Visibility = Visibility.Collapsed;
            verrify_OTP_Screen_Main.Visibility = Visibility.Collapsed;
            Change_Password_Screen_Main.Visibility = Visibility.Collapsed;
            Signup_Profile_Screen1.Visibility = Visibility.Collapsed;
            Login_Screen_Main.Visibility = Visibility.Visible;
            Password_2_Show_Hide_Eye.ImageSource = Helper.GetImageFromResource("Images/Eye_Open.png");
            Password_1_Show_Hide_Eye.ImageSource = Helper.GetImageFromResource("Images/Eye_Open.png");
            Mobile_Number.Clear();
            Password.Clear();
            OTP_Text_Box.Text = "  ";
            digit1.Text = "";
            digit2.Text = "";
            digit3.Text = "";
            digit4.Text = "";
            digit5.Text = "";
            digit6.Text = "";
            OTP_Verrification_Countdown_Timer.Stop();
            Countdown_Timer.Text = String.Empty;
            // Resets the country to index 100 and the state and city to their last-item
            // placeholders. Any exception, for example from an empty list, is ignored.
            try
            {
                Login_Country_combobox.SelectedIndex = 100;
                Signup_state_combobox.SelectedIndex = Signup_state_combobox.Items.Count - 1;
                Signup_city_combobox.SelectedIndex = Signup_city_combobox.Items.Count - 1;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Typing a city clears the error text but leaves its visibility unchanged.
        /// </summary>
        private void signup_city_textbox_KeyDown(object sender, KeyEventArgs e)
        {
            Error_Signup_city.Text = "";
        }
    }
}
