/*
 * Runs the dashboard's side-menu actions, the coupon-to-payment flow, the shop course search and a
 * few small UI handlers. Most menu handlers reset the screen the same way: they hide the top
 * filters, reset the menu colour and the PDF view, and empty Display_Windows and Tiles_Area. They
 * then set Current_Layer to 0 and either put a control into Display_Area or start a
 * LoadingBackgroundWorker. Each worker's DoWork fetches data and does its UI work inside
 * Dispatcher.Invoke, so most RunWorkerComplete handlers here are empty. The search handlers share
 * state through fields: Search_Shop_Course writes Shop_Course_Search_String, and the worker then
 * reads it along with Sub_Cat_ID and Shop_Course_Searching_Page.
 */
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using WelneNia.Controls;
using WelneNia.Models;
using WelneNia.Partial_View;
using WelneNia.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Dashboard_Window.xaml
    /// </summary>
    public partial class Dashboard_Window : Window
    {
        /// <summary>
        /// Opens the book store link from Left_menu in a web viewer as a full-page view, then
        /// collapses the side menu. FAQ, Offline Batch, Terms and Privacy follow the same steps
        /// with other titles and links.
        /// </summary>
        private void Side_Menu_Control_Book_Store_Clicked(object sender, EventArgs e)
        {
            homemenu = false;

            Hide_Top_Filters();
            Reset_Menu_Color();
            Reset_pdf_UI();
            Shop_Course_Search.Visibility = Visibility.Hidden;

            Page_Heading.Text = "Book Store";
            // Clearing Display_Windows and Tiles_Area and setting Current_Layer to 0 drops any
            // earlier navigation, so the new page starts as the only view.
            Display_Windows.Clear();
            Tiles_Area.Children.Clear();
            GC.Collect();
            Current_Layer = 0;
            Web_Link_Viewer_Control p = new Web_Link_Viewer_Control("Book Store", Left_menu.book_store_link);

            // Display_Area is emptied first so the viewer replaces the current page instead of
            // stacking under it.
            Display_Area.Children.Clear();
            Display_Area.Children.Add(p);
            Security_Message_Area.Visibility = Visibility.Hidden;
            // A tile row height of 0 hides the tile strip, so the web page gets all the space.
            Grid_Row_Tiles_Area.Height = new GridLength(00);
            Side_Menu_Control.Visibility = Visibility.Collapsed;
        }




        /// <summary>
        /// Starts loading coupons for the type held in Coupon_Type_Opening. Unlike the other menu
        /// items, it keeps the page heading and does not collapse the side menu.
        /// </summary>
        private void Side_Menu_Control_Coupon_Management_Clicked(object sender, EventArgs e)
        {
            Reset_Menu_Color();
            Reset_pdf_UI();
            Display_Windows.Clear();
            // When course_purchasing_redirection is set, the tiles already on screen stay in
            // place.
            if (!course_purchasing_redirection)
                Tiles_Area.Children.Clear();
            GC.Collect();
            Shop_Course_Search.Visibility = Visibility.Hidden;
            Current_Layer = 0;
            // Show() is non-modal, so this method returns before the fetch finishes. The list is
            // built later in Get_Coupon_List_DoWork.
            LoadingBackgroundWorker loading_BG_Worker = new LoadingBackgroundWorker
            {
                Owner = this
            };
            loading_BG_Worker.DoWork += Get_Coupon_List_DoWork;
            loading_BG_Worker.RunWorkerComplete += Get_Coupon_List_RunWorkerComplete;
            loading_BG_Worker.Show();
            Security_Message_Area.Visibility = Visibility.Hidden;
            Grid_Row_Tiles_Area.Height = new GridLength(00);
        }
        /// <summary>
        /// Runs on the worker: the API call happens off the UI thread, and everything that reads
        /// the response or touches controls runs inside Dispatcher.Invoke.
        /// </summary>
        private void Get_Coupon_List_DoWork(object sender, DoWorkEventArgs e)
        {
            API_Response coupon_list_data = API_Manager.Get_Coupon_List();
            Dispatcher.Invoke((Action)(() =>
            {
                try
                {
                    // On a failed response with the internet up, a message containing "logged"
                    // (any letter case) logs the user out. Any other failure replaces the data
                    // with an empty coupon result. With no connection, it shows a notice and
                    // stops.
                    if (!coupon_list_data.status)
                    {
                        if (Helper.Check_Internet_Connection())
                        {
                            if (coupon_list_data.message.ToLower().Contains("logged"))
                            {
                                MessageBox.Show(coupon_list_data.message);
                                Forced_Log_Out();
                                return;
                            }
                            else
                            {
                                coupon_list_data.data = new Coupon_List_Data_Responce_Params { };
                            }
                        }
                        else
                        {
                            MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information");
                            return;
                        }
                    }
                    // Coupon_Type_Opening picks the list: 0 gives available, 1 gives redeemed, and
                    // any other value, for example 2, gives expired.
                    Coupon_List_Data_Responce_Params list_Of_coupons = coupon_list_data.data as Coupon_List_Data_Responce_Params;
                    List<Coupon_Data> available_coupon = Coupon_Type_Opening == 0 ? list_Of_coupons.available :
                        (Coupon_Type_Opening == 1 ? list_Of_coupons.redeemed : list_Of_coupons.expired);
                    // The code is already on the UI thread here, so this nested Invoke and the one
                    // inside it run at once. The viewer is built and added before the filters
                    // below are changed.
                    Dispatcher.Invoke(() =>
                    {

                        Resource_List_Viewer Coupon_List_Viewer = new Resource_List_Viewer(available_coupon, Coupon_Type_Opening);
                        Coupon_List_Viewer.Resource_Click += Coupon_List_Viewer_Resource_Click;
                        Coupon_List_Viewer.Load_More_Data += Coupon_List_Viewer_Load_More_Data;
                        Dispatcher.Invoke(() =>
                        {
                            // The viewer's Tag keeps the heading that was current when it was
                            // created.
                            Coupon_List_Viewer.Tag = Page_Heading.Text;
                        });
                        // Add_And_Manage_Window_and_Tile places the viewer in the display, using
                        // the Display_Windows stack that was cleared when the menu item was
                        // clicked.
                        Add_And_Manage_Window_and_Tile(Coupon_List_Viewer);
                    });
                    Hide_Top_Filters();
                    // These three buttons switch between the available, redeemed and expired
                    // coupon lists.
                    Coupon_Available.Visibility = Visibility.Visible;
                    Coupon_Reedimed.Visibility = Visibility.Visible;
                    Coupon_Expired.Visibility = Visibility.Visible;
                }
                catch { }
            }));
        }
        private void Coupon_List_Viewer_Load_More_Data(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Only available coupons (type 0) react to a click. The clicked coupon's course list opens
        /// in a modal dialog, and clicks on redeemed or expired coupons do nothing.
        /// </summary>
        private void Coupon_List_Viewer_Resource_Click(object sender, EventArgs e)
        {
            if (Coupon_Type_Opening == 0)
            {
                Coupon_Eligible_Courses Eligible_course_list = new Coupon_Eligible_Courses(((sender as Resource_List_Viewer).Resource_Data as Coupon_Data).courses);
                Eligible_course_list.Resource_Click += Eligible_course_list_Resource_Click; ;
                Eligible_course_list.Load_More_Data += Eligible_course_list_Load_More_Data;
                // The dialog is made topmost and this window is taken off topmost so the dialog
                // stays in front.
                Eligible_course_list.Topmost = true;
                Topmost = false;
                Eligible_course_list.Owner = this;
                Eligible_course_list.ShowDialog();
            }
        }

        private void Eligible_course_list_Load_More_Data(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Builds an encrypted payment link for the clicked course and opens it in a modal payment
        /// window. When payment signals success, it shows a success dialog and refreshes the view.
        /// </summary>
        private void Eligible_course_list_Resource_Click(object sender, EventArgs e)
        {
            Available_Courses course_Details = (sender as Coupon_Eligible_Courses).Resource_Data as Available_Courses;
            Hashtable parameters = new Hashtable();
            // The parameters are serialized to JSON and then encrypted with
            // Crypto.AES_ENCRYPT_FOR_PAYMENT. The encrypted text is passed in the link's data
            // query value.
            parameters.Add("jwt", Properties.Settings.Default.CST_ID);
            parameters.Add("user_id", User_Profile_Details.id);
            parameters.Add("course_id", course_Details.id);
            parameters.Add("name", User_Profile_Details.name);
            parameters.Add("email", User_Profile_Details.email);
            parameters.Add("mobile", User_Profile_Details.mobile);
            parameters.Add("version", App.Version);
            // Only app ids "38" and "74" add device_type, and the same ids get a different link
            // shape below.
            if (App.clientdetails.appid == "38" || App.clientdetails.appid == "74")
            {
                parameters.Add("device_type", "2");
            }
            string data = JsonConvert.SerializeObject(parameters);
            string webLink = "";
            string coded = Crypto.AES_ENCRYPT_FOR_PAYMENT(data);
            if (App.clientdetails.appid == "38" || App.clientdetails.appid == "74")
            {

                // "data_model/" is removed from the base API URL to get the site root. This link
                // shape puts the course id in the path as well as in the encrypted data.
                webLink = API_Manager.BASE_WEB_URL.Replace("data_model/", "") + "website/buy_now/window_buy_course/" + course_Details.id + "/?data="
            + coded;
            }
            else
            {
                webLink = API_Manager.BASE_WEB_URL.Replace("data_model/", "") + "web/Payment/paymentwindow?data="
            + coded;
            }
            // ShowDialog blocks until the payment window closes, and only then is Topmost restored
            // and Need_Reset_Data read.
            Payment_Window buy_Course = new Payment_Window(webLink);
            buy_Course.Topmost = true;
            Topmost = false;
            buy_Course.Owner = this;
            buy_Course.ShowDialog();
        Topmost = true;
            // Need_Reset_Data set by the payment window is the only trigger for the success
            // dialog. If it stays false, nothing further happens.
            if (buy_Course.Need_Reset_Data)
            {
                Payment_Success Course_Purchase_success = new Payment_Success(course_Details.title);
                Course_Purchase_success.Go_To_My_Library += Payment_Success_Go_To_My_Library;
                Course_Purchase_success.Topmost = true;
                Topmost = false;
                Course_Purchase_success.Owner = this;
                Course_Purchase_success.ShowDialog();
                Topmost = true;
                // Closing the success dialog with a false result pops the top view and reapplies
                // the shop filters. Any other result goes to the standard post-purchase loading.
                if (Course_Purchase_success.DialogResult == false)
                {
                    Display_Windows.Pop();
                    Shop_Filters_Apply_Filter_Clicked(null, null);
                }
                else
                    Purchasing_Or_Adding_Course_Finished_UI_Loading(sender as Book_Details_Viewer);
            }
        }
        private void Get_Coupon_List_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Clears cached data and then sends the user to a landing view chosen by app id: "531"
        /// goes to My Library, "535" goes to Live Classes plus a reload of the dashboard home, and
        /// any other id goes to Shop.
        /// </summary>
        private void Side_Menu_Control_Clear_Cache_Data_Clicked(object sender, EventArgs e)
        {
            App.Cache_Management.Clear_Cache();
            Reset_pdf_UI();
            // Save_Data_To_Local runs right after Clear_Cache and before any view is reloaded.
            App.Cache_Management.Save_Data_To_Local();
            Side_Menu_Control.Visibility = Visibility.Collapsed;
            Shop_Course_Search.Visibility = Visibility.Hidden;
            if (App.clientdetails.appid == "531")
            {
                Grid_My_Library_MouseDown(null, null);
            }
            else if (App.clientdetails.appid=="535")
            {
                
                Grid_Live_Classes_MouseDown(null, null);
                // Failures while starting the home-loading worker are ignored, and the Live
                // Classes view opened above stays.
                try
                {
                    LoadingBackgroundWorker loading_BG_Worker = new LoadingBackgroundWorker
                    {
                        Owner = this
                    };
                    loading_BG_Worker.DoWork += Load_Dashboards_Home_DoWork;
                    loading_BG_Worker.RunWorkerComplete += Load_Dashboards_Home_RunWorkerComplete;
                    loading_BG_Worker.Show();
                    Security_Message_Area.Visibility = Visibility.Hidden;
                    Grid_Row_Tiles_Area.Height = new GridLength(00);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                Grid_Shop_MouseDown(Shop, null);
            }
            // ClearCacheData runs only after the landing view has been chosen, and the
            // confirmation is shown last.
            App.Cache_Management.ClearCacheData();
            MessageBox.Show("Cache Data Cleared.", "Information");
        }


        /// <summary>
        /// Opens the course-transfer page in a modal window. The encrypted payload carries the
        /// token, user id and app id.
        /// </summary>
        private void Side_Menu_Control_Course_Transfer_Click(object sender, EventArgs e)
        {
            Reset_pdf_UI();
            Hashtable parameters = new Hashtable();
            parameters.Add("jwt", Properties.Settings.Default.CST_ID);
            parameters.Add("user_id", User_Profile_Details.id);
            parameters.Add("appid", App.clientdetails.appid);
            Shop_Course_Search.Visibility = Visibility.Hidden;
            string data = JsonConvert.SerializeObject(parameters);
            string coded = Crypto.AES_ENCRYPT_FOR_PAYMENT(data);
            // Unlike the payment link, this one uses BASE_WEB_URL as it is, without removing
            // "data_model/".
            string webLink = API_Manager.BASE_WEB_URL + "web/Course/course_transfer_windows?data="
                + coded;

            Create_Test_Window test_Window = new Create_Test_Window(webLink)
            {
                Topmost = true
            };
            Topmost = false;
            test_Window.Owner = this;
            // The modal window blocks here, and Topmost and the side menu are restored only after
            // it closes.
            test_Window.ShowDialog();
        Topmost = true;
            Side_Menu_Control.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the FAQ page in a web viewer, using the same reset steps as the book store.
        /// </summary>
        private void Side_Menu_Control_FAQ_Click(object sender, EventArgs e)
        {
            Hide_Top_Filters();
            Reset_Menu_Color();
            Reset_pdf_UI();
            Shop_Course_Search.Visibility = Visibility.Hidden;
            Page_Heading.Text = "F.A.Q";
            Display_Windows.Clear();
            Tiles_Area.Children.Clear();
            GC.Collect();
            Current_Layer = 0;
            Web_Link_Viewer_Control p = new Web_Link_Viewer_Control("F.A.Q.", "https://learning-platform.example/faqs/");
            
            Display_Area.Children.Clear();
            Display_Area.Children.Add(p);
            Security_Message_Area.Visibility = Visibility.Hidden;
            Grid_Row_Tiles_Area.Height = new GridLength(00);
            Side_Menu_Control.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the offline-batch admission page in a web viewer as a full-page view.
        /// </summary>
        private void Side_Menu_Control_Offline_Batch_Click(object sender, EventArgs e)
        {
            Hide_Top_Filters();
            Reset_Menu_Color();
            Reset_pdf_UI();
            Shop_Course_Search.Visibility = Visibility.Hidden;

            Page_Heading.Text = "Offline Batch";
            Display_Windows.Clear();
            Tiles_Area.Children.Clear();
            GC.Collect();
            Current_Layer = 0;
            Web_Link_Viewer_Control p = new Web_Link_Viewer_Control("Offline Batch", "https://courses.learning-platform.example/offlineadmission/home.php");

            Display_Area.Children.Clear();
            Display_Area.Children.Add(p);
            Security_Message_Area.Visibility = Visibility.Hidden;
            Grid_Row_Tiles_Area.Height = new GridLength(00);
            Side_Menu_Control.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Like the web pages, but it puts a Contact_Us control into Display_Area instead of a web
        /// viewer.
        /// </summary>
        private void Side_Menu_Control_Contact_Us_Click(object sender, EventArgs e)
        {

            homemenu = false;
            Hide_Top_Filters();
            Reset_Menu_Color();
            Shop_Course_Search.Visibility = Visibility.Hidden;
            Page_Heading.Text = "Contact US";
            Reset_pdf_UI();
            Display_Windows.Clear();
            Tiles_Area.Children.Clear();
            GC.Collect();
            Current_Layer = 0;
            Contact_Us pu = new Contact_Us();
            Display_Area.Children.Clear();
            Display_Area.Children.Add(pu);
            Security_Message_Area.Visibility = Visibility.Hidden;
            Grid_Row_Tiles_Area.Height = new GridLength(00);
            Side_Menu_Control.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The terms link comes from App.clientdetails, so each client gets its own page.
        /// </summary>
        private void Side_Menu_Control_Terms_and_Conditions_Click(object sender, EventArgs e)
        {
            homemenu = false;

            Hide_Top_Filters();
            Reset_Menu_Color();
            Reset_pdf_UI();
            Shop_Course_Search.Visibility = Visibility.Hidden;

            Page_Heading.Text = "Terms And Conditions";
            Display_Windows.Clear();
            Tiles_Area.Children.Clear();
            GC.Collect();
            Current_Layer = 0;
            Web_Link_Viewer_Control p = new Web_Link_Viewer_Control("Terms and conditions",App.clientdetails.termsandservice);

            Display_Area.Children.Clear();
            Display_Area.Children.Add(p);
            Security_Message_Area.Visibility = Visibility.Hidden;
            Grid_Row_Tiles_Area.Height = new GridLength(00);
            Side_Menu_Control.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the privacy policy page as a full-page web view.
        /// </summary>
        private void Side_Menu_Control_Privacy_Click_Click(object sender, EventArgs e)
        {
            Hide_Top_Filters();
            Reset_Menu_Color();
            Reset_pdf_UI();
            Shop_Course_Search.Visibility = Visibility.Hidden;

            Page_Heading.Text = "Privacy Policy";
            Display_Windows.Clear();
            Tiles_Area.Children.Clear();
            GC.Collect();
            Current_Layer = 0;
            Web_Link_Viewer_Control p = new Web_Link_Viewer_Control("Privacy policy", "https://learning-platform.example/en/privacy-policy");

            Display_Area.Children.Clear();
            Display_Area.Children.Add(p);
            Security_Message_Area.Visibility = Visibility.Hidden;
            Grid_Row_Tiles_Area.Height = new GridLength(00);
            Side_Menu_Control.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Sets the heading before the worker starts, then loads the purchase history through
        /// Get_Purchase_History_From_API_DoWork.
        /// </summary>
        private void Side_Menu_Control_Purchase_History_Click(object sender, EventArgs e)
        {
            homemenu = false;

            Hide_Top_Filters();
            Reset_Menu_Color();
            Reset_pdf_UI();
            Shop_Course_Search.Visibility = Visibility.Hidden;
            Display_Windows.Clear();
            Tiles_Area.Children.Clear();
            GC.Collect();
            Current_Layer = 0;
            Page_Heading.Text = "Purchase History";
            LoadingBackgroundWorker loading_BG_Worker = new LoadingBackgroundWorker
            {
                Owner = this
            };
            loading_BG_Worker.DoWork += Get_Purchase_History_From_API_DoWork;
            loading_BG_Worker.RunWorkerComplete += Get_Purchase_History_From_API_RunWorkerComplete;
            loading_BG_Worker.Show();
            Security_Message_Area.Visibility = Visibility.Hidden;
            Grid_Row_Tiles_Area.Height = new GridLength(00);
            Side_Menu_Control.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Logs out after the user confirms. The question asked depends on whether the user still
        /// has downloads in the "Processing" state.
        /// </summary>
        private void Side_Menu_Control_Sign_Out_Click(object sender, EventArgs e)
        {
            //This fuinctionality is for not allowing user download 'ongoing or pending' videos & Giving alert if user still have any ongoing downloads
            Reset_pdf_UI();
            if (App.localDatabase.Get_Offline_Video_Count_By_Underprocessing_User_ID(App.User_ID, "Processing") != 0)
            {
                // Answering Yes deletes the unfinished downloads before calling the logout API.
                // Answering No leaves the downloads and the session as they are.
                if (MessageBox.Show("Video Download is still in Process,Do you want to exit?", "Confirmation", MessageBoxButton.YesNo) == WelneNia.DialogResult.Yes)
                {
                    App.localDatabase.Delete_OfflineIncomlete_Video_File(App.User_ID, "Processing");
                    API_Manager.Logout_Api();
                    Forced_Log_Out();

                }
            }
            else if (MessageBox.Show("Do you really want to Logout?", "Confirmation", MessageBoxButton.YesNo) == WelneNia.DialogResult.Yes)
            {
                API_Manager.Logout_Api();
                Forced_Log_Out();
            }
        }
        /// <summary>
        /// Pressing Enter in the search box runs the same search as clicking the search button.
        /// </summary>
        private void Course_Search_Composer_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                Search_Shop_Course();
            }
        }
        private void Send_Btn_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering tints the search button light grey, and leaving restores white.
            Shop_Search_Btn.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#EEE"));
        }

        private void Send_Btn_MouseLeave(object sender, MouseEventArgs e)
        {
            Shop_Search_Btn.Background = new SolidColorBrush(Colors.White);
        }

        private void Send_Btn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Search_Shop_Course();
        }
        /// <summary>
        /// An empty or whitespace-only query returns at once and leaves the current tiles on
        /// screen.
        /// </summary>
        private void Search_Shop_Course()
        {
            if (String.IsNullOrWhiteSpace(Course_Search_Composer.Text))
                return;
            Tiles_Area.Children.Clear();
            Grid_Row_Tiles_Area.Height = new GridLength(00);
            // The worker reads the query from this field, so it must be set before the worker
            // starts. The heading shows it quoted, for example Search Result - "algebra".
            Shop_Course_Search_String = Course_Search_Composer.Text;
            Page_Heading.Text = "Search Result - \"" + Course_Search_Composer.Text + "\"";
            LoadingBackgroundWorker loading_BG_Worker = new LoadingBackgroundWorker
            {
                Owner = this
            };
            loading_BG_Worker.DoWork += Shop_Course_Sercher_BG_Worker_DoWork;
            loading_BG_Worker.RunWorkerComplete += Shop_Course_Sercher_BG_Worker_RunWorkerComplete;
            // This worker is shown with ShowDialog, unlike the other menu loaders, which use Show.
            loading_BG_Worker.ShowDialog();
        }
        private void Shop_Course_Sercher_BG_Worker_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {

        }


        /// <summary>
        /// Each arrow click moves the tile strip 50 units left; next_tile moves it 50 units right.
        /// </summary>
        private void previous_tile(object sender, RoutedEventArgs e)
        {
            Scroller.ScrollToHorizontalOffset(Scroller.HorizontalOffset - 50);
        }

        private void next_tile(object sender, RoutedEventArgs e)
        {
            Scroller.ScrollToHorizontalOffset(Scroller.HorizontalOffset + 50);
        }

        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {

        }

        /// <summary>
        /// Marks Chats as the selected menu item and starts a worker whose DoWork calls
        /// Get_My_Library.
        /// </summary>
        private void Grid_Chat_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Shop_Course_Search.Visibility = Visibility.Hidden;
            Reset_Menu_Color();
            Grid_Chat.Is_Selected = true;
            Page_Heading.Text = "Chats";
            Display_Windows.Clear();
            Tiles_Area.Children.Clear();
            GC.Collect();
            Hide_Top_Filters();
            LoadingBackgroundWorker loading_BG_Worker = new LoadingBackgroundWorker
            {
                Owner = this
            };
            loading_BG_Worker.DoWork += Get_Chat_DoWork;
            loading_BG_Worker.RunWorkerComplete += Get_Chat_RunWorkerComplete;
            loading_BG_Worker.Show();
            Security_Message_Area.Visibility = Visibility.Hidden;
            Grid_Row_Tiles_Area.Height = new GridLength(00);
        }
        private void Get_Chat_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            API_Response api_response = e.Result as API_Response;
        }

        private void Get_Chat_DoWork(object sender, DoWorkEventArgs e)
        {
            // The response is handed to Get_Chat_RunWorkerComplete through e.Result.
            API_Response data = API_Manager.Get_My_Library();
            e.Result = data;
        }
        /// <summary>
        /// Leaves the PDF view: it empties the PDF host, shows the normal grid again and clears
        /// App.pdf_click.
        /// </summary>
        private void Back_Button_pdf_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Display_Area_pdf_border.Children.Clear();
            Display_Area_pdf.Visibility = Visibility.Collapsed;
            Normal_grid.Visibility = Visibility.Visible;
            App.pdf_click = false;
        }

        /// <summary>
        /// Runs one search request per entry in All_Course_Types and adds the results to
        /// Tiles_Area, so the results from every type end up in one strip. If the list is empty,
        /// nothing is requested and nothing changes.
        /// </summary>
        void Shop_Course_Sercher_BG_Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            int success = 0;
            int count = 0;

            List<Course_Data> Searched_Course = new List<Course_Data>();
            if (All_Course_Types.Count != 0)
            {
                foreach (CourseTypeMaster course_Type in All_Course_Types)
                {
                    // Int32.Parse throws for an id that is not numeric, and that ends the loop for
                    // the remaining types.
                    int Course_Type = Int32.Parse(course_Type.id);
                    count++;
                    API_Response res = API_Manager.Search_Shop_Cources(Course_Type, Shop_Course_Search_String, Sub_Cat_ID, Shop_Course_Searching_Page);
                    // A type is handled only when its request succeeded or when it is the last
                    // type. On a failed last type, the inner status check below skips everything.
                    // Example: with three types where type 2 fails, types 1 and 3 add tiles or a
                    // message, and type 2 adds nothing.
                    if (res.status || count == All_Course_Types.Count)
                    {
                        success++;
                        // The search runs on the worker thread, so every tile is built and added
                        // through the Dispatcher.
                        Dispatcher.Invoke(() =>
                        {
                            if (res.status)
                            {


                                // The offline video status data is loaded before any tile for this
                                // type is created.
                                Load_Offline_Video_Status_Data();
                                try
                                {
                                    // The "no courses" message appears only on the first page
                                    // (page 1) when no groups come back. An empty later page adds nothing.
                                    if ((res.data as Published_Course_Responce_Parameter).data.Count == 0
                                    && Shop_Course_Searching_Page == 1)
                                    {
                                        TextBlock no_Course_Data = new TextBlock
                                        {
                                            HorizontalAlignment = HorizontalAlignment.Center,
                                            VerticalAlignment = VerticalAlignment.Center,
                                            Text = "Sorry no Courses Found for this cateogory of " + course_Type.title + ".",
                                            FontSize = 25,
                                            Foreground = new SolidColorBrush(Colors.Black)
                                        };
                                        Tiles_Area.Children.Add(no_Course_Data);
                                    }
                                    else
                                    {
                                        // Each response holds groups, and each group holds
                                        // courses. For example, groups of 2 and 1 courses give 3
                                        // tiles.
                                        foreach (var item in (res.data as Published_Course_Responce_Parameter).data)
                                        {
                                            foreach (Course_Data course_Data1 in item.data)
                                            {
                                                Searched_Course.Add(course_Data1);
                                                // Each tile is built from the course's detail,
                                                // standard and exam data.
                                                UserControl book1 = new Course_Tile(course_Data1.course_detail, course_Data1.standard_data, course_Data1.exam_data);
                                                Tiles_Area.Children.Add(book1);
                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                    // If the response data is not a
                                    // Published_Course_Responce_Parameter, the cast gives null and
                                    // the access throws. The same "no courses" message is shown
                                    // for that type instead.
                                    Tiles_Area.Children.Add(new TextBlock
                                    {
                                        HorizontalAlignment = HorizontalAlignment.Center,
                                        VerticalAlignment = VerticalAlignment.Center,
                                        Text = "Sorry no Courses Found for this cateogory of " + course_Type.title + ".",
                                        FontSize = 25,
                                        Foreground = new SolidColorBrush(Colors.Black)
                                    });

                                }
                                // The tile row opens to 300 once anything (tiles or the "no
                                // courses" message) was added; otherwise it stays at 0.
                                if (Tiles_Area.Children.Count > 0)
                                {
                                    Grid_Row_Tiles_Area.Height = new GridLength(300);
                                }
                                else
                                {
                                    Grid_Row_Tiles_Area.Height = new GridLength(00);
                                }
                            }
                        });

                    }
                }
            }
        }
    }
}
