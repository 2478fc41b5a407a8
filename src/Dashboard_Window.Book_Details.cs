/*
 * Drives the course-details part of the dashboard. A background worker loads a course's details,
 * either from the in-memory cache list or from the API, builds the detail viewers and wires their
 * events. The click handlers then send the user deeper into the course's layers, into a folder, to
 * a resource opener, or to the add or purchase flow when content is locked. These steps share
 * window fields (Recent_Book, Parent_Book, Combo_Course, Course_Details, Selected_Tile,
 * Current_Layer and the current selections), so the handlers depend on
 * Get_Book_Details_From_API_DoWork having set Course_Details and book_Displayer first. Each
 * resource opener reads the selection field that its click handler sets just before calling it.
 */
#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 108

using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using WelneNia.Controls;
using WelneNia.Models;
using WelneNia.Partial_View;
using Newtonsoft.Json;
using MessageBox = WelneNia.MessageBox;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Dashboard_Window.xaml
    /// </summary>
    /// 
    public partial class Dashboard_Window : Window
    {
        #region Book Details

        /// <summary>
        /// Loads the details of the selected course, from the cache when available, otherwise from the API.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Get_Book_Details_From_API_DoWork(object sender, DoWorkEventArgs e)
        {
            // Cleared first so nothing treats the window as refreshed while the new details load;
            // it is set again only around the automatic first-tile click below.
            Book_Refreshed = false;
            API_Response response = new API_Response { status = false };
            // The cache key is the course id plus the parent course id, with 0 as the parent for a
            // course that is not part of a combo. The null checks come before int.Parse, so a
            // missing id makes the lookup miss instead of throw. For example, course "42" outside
            // a combo matches only an entry with Course_ID 42 and Parent_Course_ID 0.
            Course_Details_Cache cached_data = App.Cache_Management.Course_Details_Cache_List.Where(x =>
                Recent_Book != null && Recent_Book.id != null
                && (!Combo_Course || (Parent_Book != null && Parent_Book.id != null))
                && x.Course_ID == int.Parse(Recent_Book.id)
                && x.Parent_Course_ID == (Combo_Course ? int.Parse(Parent_Book.id) : 0)).FirstOrDefault();
            // Only a cache miss calls the API; a hit is wrapped in a successful response so the
            // rest of the method treats both sources the same way.
            if (cached_data == null)
            {
                int parent_id = 0;
                // The parent id sent to the API differs from the cache key. A combo course sends
                // its parent's id, or 0 when the parent is missing. A standalone course sends its
                // own id, so course 42 calls the API with (42, 42) but is cached under (42, 0).
                if (Combo_Course)
                {
                    parent_id = Parent_Book != null && Parent_Book.id != null ? int.Parse(Parent_Book.id) : 0;
                }
                else
                {
                    parent_id = int.Parse(Recent_Book.id);
                }
                response = API_Manager.Get_Cources_Details(int.Parse(Recent_Book.id), parent_id);
            }
            else
            {
                response.status = true;
                response.data = cached_data.Course_Details_Data;
            }
            // Everything from here touches controls or window state, so it runs through the
            // window's Dispatcher.
            Dispatcher.Invoke(new Action(() =>
            {
                // On failure with a working connection, the message is shown only when it contains
                // "logged" (case-insensitive), and the user is then forced out. Any other API
                // failure returns with no message.
                if (!response.status)
                {
                    if (Helper.Check_Internet_Connection())
                    {
                        if (response.message.ToLower().Contains("logged"))
                        {
                            MessageBox.Show(response.message, "", MessageBoxButton.OK);
                            Forced_Log_Out();
                        }
                        return;
                    }
                    // Reached only when the API call failed and the connection check also fails.
                    MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information", MessageBoxButton.OK);
                    return;
                }
                // A successful status with no data still stops here and shows the server's
                // message.
                if (response.data == null)
                {
                    MessageBox.Show(response.message, "", MessageBoxButton.OK);
                    return;
                }
                // The `as` cast leaves Course_Details null when the data is of another type.
                Course_Details = response.data as Course_Details_Data;
                // Only data freshly fetched from the API is added, so a cache hit never creates a
                // duplicate entry. The parent key uses 0 for standalone courses, which matches the
                // lookup above.
                if (cached_data == null)
                {
                    App.Cache_Management.Course_Details_Cache_List.Add(new Course_Details_Cache
                    {
                        Course_ID = int.Parse(Recent_Book.id),
                        Parent_Course_ID = Combo_Course && Parent_Book != null && Parent_Book.id != null ? int.Parse(Parent_Book.id) : 0,
                        Course_Details_Data = Course_Details
                    });
                }
                // The course tiles are drawn before the viewers are created, because the first
                // tile is clicked further down.
                Display_Shop_Course_Tiles();
                // The course image is expected under the local application data folder as
                // CacheData\Course_<id>.png; the path is passed to both viewers.
                string Local_Image_URL = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\CacheData\\Course_" + Recent_Book.id + ".png";
                Dispatcher.Invoke(new Action(() =>
                {
                    // The API reports purchase state as the string "1". Two viewers are built from
                    // the same details, but only book_Displayer gets the header-image sizing and
                    // the full set of handlers, while book_Displayer1 only handles PDF resource
                    // clicks.
                    bool is_purchased = Course_Details.course_detail.is_purchased == "1";
                    book_Displayer = new Book_Details_Viewer(Course_Details, Local_Image_URL, is_purchased, is_purchased, null);
                    book_Displayer1 = new Book_Details_Viewer(Course_Details, Local_Image_URL, is_purchased, is_purchased, null);
                    // When the course has a description header image, the main viewer's image gets
                    // a larger fixed size.
                    if (!string.IsNullOrEmpty(Course_Details.course_detail.desc_header_image))
                    {
                        book_Displayer.Book_Image.Margin = new Thickness(5);
                        book_Displayer.Book_Image.Height = 220;
                        book_Displayer.Book_Image.Width = 390;
                        book_Displayer.Book_Image.MinWidth = 0;
                        book_Displayer.Book_Image.MaxHeight = 230;
                    }
                    book_Displayer.Add_To_Library_Click += Book_Displayer_Add_To_Library_Click;
                    book_Displayer.Resource_Click += Book_Displayer_Resource_Click;
                    book_Displayer.Combo_Click += Book_Displayer_Combo_Click;
                    book_Displayer.folder_Click += Book_Displayer_folder_Click;
                    book_Displayer.Purchase_Course_Click += Book_Displayer_Purchase_Course_Click;
                    book_Displayer.Load_More_Data += Book_Displayer_Load_More_Data;
                    book_Displayer.Load_More_Course_Combo_Data += Book_Displayer_Load_More_Course_Combo_Data;
                    book_Displayer.folder_Resource_Click += Book_Displayer_Folder_Resource_Click;
                    book_Displayer.pdfResourceClick += Book_Displayer_pdfResourceClick;
                    book_Displayer1.pdfResourceClick += Book_Displayer_pdfResourceClick;
                    // Is_New_Window is set again for every successful load, including loads served
                    // from the cache.
                    Is_New_Window = true;
                }));
                try
                {
                    // Book_Refreshed is true only while the first tile is clicked programmatically
                    // below, so that tile's handler can tell this automatic open apart from a user
                    // click.
                    Book_Refreshed = true;
                    if (Course_Details.tiles.Count != 0)
                    {
                        // The current page heading is stored in the viewers' Tag so it can be read
                        // later.
                        book_Displayer.Tag = Page_Heading.Text;
                        try
                        {
                            book_Displayer1.Tag = Page_Heading.Text;
                        }
                        catch { }
                        // Simulates a click on the first tile so the course opens with its first
                        // section already loaded.
                        MyExt.PerformClick(Tiles_Area.Children[0] as System.Windows.Controls.Button);
                        Book_Refreshed = false;
                    }
                }
                catch
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        Back_Button.Visibility = Visibility.Visible;
                        No_Data_Found_diplayarea();
                        Book_Refreshed = false;
                    }));
                }
            }));
        }

        /// <summary>
        /// Opens a resource that belongs to a folder of the course.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Book_Displayer_Folder_Resource_Click(object sender, EventArgs e)
        {
            // The whole handler runs inside a catch-all, so a sender without the expected Grid and
            // viewer structure, or bad data, ends the click silently.
            try
            {
                string Resource_Type = "";
                // The clicked item is a Grid whose first child is a Shop_Resource_Viewer, and its
                // Tag holds the folder file.
                FileResult File = ((sender as Grid).Children[0] as Shop_Resource_Viewer).Tag as FileResult;
                // isDayWiseValidate "0" marks content that is not yet released. The numeric file
                // type is turned into a label for the message, and a type without a case gives an
                // empty label.
                if (File.isDayWiseValidate == "0")
                {
                    switch (File.file_type)
                    {
                        case "1": Resource_Type = "Pdf"; break;
                        case "2": Resource_Type = "PPT"; break;
                        case "3": Resource_Type = "Video"; break;
                        case "4": Resource_Type = "Epub"; break;
                        case "5": Resource_Type = "Document"; break;
                        case "6": Resource_Type = "Image"; break;
                        case "7": Resource_Type = "Concept"; break;
                        case "8": Resource_Type = "Link"; break;
                        case "9": Resource_Type = "UConcept"; break;
                        case "10": Resource_Type = "Uvideos"; break;
                        case "11": Resource_Type = "ULink"; break;
                        case "12": Resource_Type = "UFCard"; break;
                    }
                    MessageBox.Show("This " + Resource_Type + " will be unlocked at:" + File.isValidDateForVideo, "", MessageBoxButton.OK);
                    return;
                }
                // Locked content in an unpurchased course is gated here. A course whose mrp is
                // blank or not greater than zero is offered as a free add to library; any other
                // course is offered for purchase. Both branches return without opening the
                // resource.
                if (Course_Details.course_detail.is_purchased == "0" && File.is_locked == "1")
                {
                    if (string.IsNullOrWhiteSpace(Course_Details.course_detail.mrp) || !(double.Parse(Course_Details.course_detail.mrp) > 0))
                    {
                        if (MessageBox.Show("To access the content of this course you have to add the course to your library.\nDo you want to add this free course to your library?", "Confirmation", MessageBoxButton.YesNo) == WelneNia.DialogResult.Yes)
                        {
                            Book_Displayer_Add_To_Library_Click(book_Displayer, null);
                        }
                    }
                    else if (MessageBox.Show("To access the content of this course you have to purchase this course.\nDo you want to purchase this course now?", "Confirmation", MessageBoxButton.YesNo) == WelneNia.DialogResult.Yes)
                    {
                        Book_Displayer_Purchase_Course_Click(book_Displayer, null);
                    }
                    return;
                }
                // The selection is stored in Current_Selected_folder because the *_From_My_Folder
                // openers read it instead of taking a parameter.
                Current_Selected_folder = ((sender as Grid).Children[0] as Shop_Resource_Viewer).Tag as FileResult;
                Current_Stream_Id = Current_Selected_folder.id;
                // File types without a case here, such as "2" or "4", do nothing when clicked.
                switch (Current_Selected_folder.file_type)
                {
                    case "1":
                        Open_PDF_Viewer_From_My_Folder();
                        break;
                    case "3":
                    case "10":
                        Play_Video_Through_From_My_Folder();
                        break;
                    case "6":
                        Open_Image_Displayer_From_My_folder();
                        break;
                    case "7":
                        Open_HTML_Content_Viewer_from_My_Folder();
                        break;
                    case "8":
                    case "11":
                        Open_Web_Link_From_My_Folder();
                        break;
                    case "13":
                        Play_Audio_From_My_Folder();
                        break;
                    case "t":
                    case "st":
                        Open_Test_Series_From_My_Folder(sender);
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Opens a folder of the course and loads its content.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Book_Displayer_folder_Click(object sender, EventArgs e)
        {
            // The tiles are cleared and their row collapsed before the tag check, so a click on a
            // non-folder item still leaves the tile area empty.
            is_Folder_Click = true;
            Tiles_Area.Children.Clear();
            Grid_Row_Tiles_Area.Height = new GridLength(0);
            // The folder being left is remembered as Parent_folder before Recent_folder is
            // replaced.
            Parent_folder = Recent_folder;
            Shop_Resource_Viewer Viewer = (sender as Grid).Children[0] as Shop_Resource_Viewer;
            if (Viewer != null && Viewer.Tag is FolderResult)
            {
                // Opening a folder sets Combo_Course to true and publishes the folder id through
                // App.folder_id, which the folder worker parses into an int.
                Recent_folder = Viewer.Tag as FolderResult;
                Combo_Course = true;
                Page_Heading.Text = Recent_folder.title;
                App.folder_id = Recent_folder.id;
                Is_New_Window = true;
                // The worker loads the folder contents through Get_Folder_Details_From_API_DoWork;
                // its completion handler is empty.
                LoadingBackgroundWorker worker = new LoadingBackgroundWorker(null) { Owner = this };
                worker.DoWork += Get_Folder_Details_From_API_DoWork;
                worker.RunWorkerComplete += Get_Folder_Details_From_API_RunWorkerComplete;
                worker.Show();
            }
        }

        private void Get_Folder_Details_From_API_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Gets the content of the selected folder from the API.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Get_Folder_Details_From_API_DoWork(object sender, DoWorkEventArgs e)
        {
            Book_Refreshed = false;
            API_Response response = new API_Response { status = false };
            // The request uses the course id, the selected tile's id and revert_api, and the
            // folder id from App.folder_id, with the constant arguments 1 and 0. Any non-numeric
            // id makes int.Parse throw here.
            response = API_Manager.Get_Folder_Details(int.Parse(Course_Details.course_detail.id), int.Parse(Selected_Tile.id), Selected_Tile.revert_api, int.Parse(App.folder_id), 1, 0);
            // A non-null response is converted into the shop content data and then pushed to the
            // UI by the same routine used for shop course content.
            if (response != null)
            {
                Convert_Course_Master_Sub_Data_To_Respective_Type(response);
                Load_Data_To_UI_After_Getting_Shop_Courses();
            }
        }

        /// <summary>
        /// Loads more content of the course when the page is not loaded completely.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Book_Displayer_Load_More_Data(object sender, EventArgs e)
        {
            // Once the page has fully loaded, further load-more events are ignored.
            if (Is_Page_Loading_Completed) return;
            // Page_Loaded_Type 1 loads more shop content through a worker with the search box
            // visible. Type 2 moves one layer down with the search hidden, and any other value
            // does nothing.
            if (book_Displayer.Page_Loaded_Type == 1)
            {
                Shop_Course_Search.Visibility = Visibility.Visible;
                Selected_Tile = book_Displayer.Loaded_With_Tile;
                Is_Loading_More_Data = true;
                // The worker's owner is the window that contains this one, found through
                // Window.GetWindow.
                LoadingBackgroundWorker worker = new LoadingBackgroundWorker(null) { Owner = Window.GetWindow(this) };
                worker.DoWork += Get_Shop_Coruse_Content_Worker_DoWork;
                worker.RunWorkerComplete += Get_Shop_Coruse_Content_Worker_RunWorkerComplete;
                worker.Show();
                return;
            }
            if (book_Displayer.Page_Loaded_Type == 2)
            {
                Shop_Course_Search.Visibility = Visibility.Hidden;
                Selected_Tile = book_Displayer.Loaded_With_Tile;
                Is_Loading_More_Data = true;
                // The number after the first '#' in revert_api is the layer to skip. For example,
                // "abc#2" gives 2. If revert_api is null or has no '#', skip_layer stays 0.
                int skip_layer = 0;
                try
                {
                    skip_layer = int.Parse(Selected_Tile.revert_api.Split("#")[1]);
                }
                catch { }
                // A skip_layer value outside 0 to 2 makes Hit_API_And_Change_Layer return without
                // loading anything.
                Hit_API_And_Change_Layer(skip_layer);
            }
        }

        /// <summary>
        /// Opens the payment page for the course and refreshes the UI after a successful purchase.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Book_Displayer_Purchase_Course_Click(object sender, EventArgs e)
        {
            // Client app id "308" shows a separate message dialog instead of opening any payment
            // page.
            if (App.clientdetails.appid == "308")
            {
                new RennolixMessageBox { Topmost = true }.ShowDialog();
                return;
            }
            // The payment payload carries the stored token, the user's profile fields, the course
            // id and the app version. It is serialized to JSON and then encrypted as a whole.
            Hashtable Payment_Data = new Hashtable();
            Payment_Data.Add("jwt", Properties.Settings.Default.CST_ID);
            Payment_Data.Add("user_id", User_Profile_Details.id);
            Payment_Data.Add("course_id", book_Displayer.Course_Details.course_detail.id);
            Payment_Data.Add("name", User_Profile_Details.name);
            Payment_Data.Add("email", User_Profile_Details.email);
            Payment_Data.Add("mobile", User_Profile_Details.mobile);
            Payment_Data.Add("version", App.Version);
            // Client app ids "38" and "74" use the website buy-now page and add device_type "2" to
            // the payload; all other ids use the generic payment window.
            bool Is_Web_Buy = App.clientdetails.appid == "38" || App.clientdetails.appid == "74";
            if (Is_Web_Buy)
            {
                Payment_Data.Add("device_type", "2");
            }
            string Json_Data = JsonConvert.SerializeObject(Payment_Data);
            string Payment_URL = "";
            string Encrypted_Data = Crypto.AES_ENCRYPT_FOR_PAYMENT(Json_Data);
            if (Is_Web_Buy)
            {
                // Both payment URLs are built from the API base URL with "data_model/" removed,
                // and the encrypted payload is passed as the data query parameter.
                Payment_URL = API_Manager.BASE_WEB_URL.Replace("data_model/", "") + "website/buy_now/window_buy_course/" + book_Displayer.Course_Details.course_detail.id + "/?data=" + Encrypted_Data;
            }
            else
            {
                Payment_URL = API_Manager.BASE_WEB_URL.Replace("data_model/", "") + "web/Payment/paymentwindow?data=" + Encrypted_Data;
            }
            Payment_Window payment_Window = new Payment_Window(Payment_URL) { Topmost = true };
            // This window drops Topmost while the modal payment window is open, so the payment
            // window stays in front, and takes it back afterwards.
            Topmost = false;
            payment_Window.Owner = this;
            payment_Window.ShowDialog();
            Topmost = true;
            // Need_Reset_Data is the payment window's signal that the purchase succeeded; without
            // it nothing changes.
            if (payment_Window.Need_Reset_Data)
            {
                // The sender must be a Book_Details_Viewer; the internal callers pass
                // book_Displayer.
                Payment_Success payment_Success = new Payment_Success((sender as Book_Details_Viewer).Course_Details.course_detail.title);
                payment_Success.Go_To_My_Library += Payment_Success_Go_To_My_Library;
                payment_Success.Topmost = true;
                Topmost = false;
                payment_Success.Owner = this;
                payment_Success.ShowDialog();
                Topmost = true;
                // When the success dialog closes with DialogResult false, the current display is
                // popped and the shop filters are applied again. Otherwise the purchased course's
                // UI is reloaded through Purchasing_Or_Adding_Course_Finished_UI_Loading.
                if (payment_Success.DialogResult == false)
                {
                    Display_Windows.Pop();
                    Shop_Filters_Apply_Filter_Clicked(null, null);
                    return;
                }
                Purchasing_Or_Adding_Course_Finished_UI_Loading(sender as Book_Details_Viewer);
            }
        }

        private void Payment_Success_Go_To_My_Library(object sender, EventArgs e)
        {
            // The payment-success dialog's library link reuses the sidebar's My Library click
            // handler.
            Grid_My_Library_MouseDown(My_Library, null);
        }

        /// <summary>
        /// Opens a course of the combo when the combo is purchased, otherwise asks to add or purchase it.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Book_Displayer_Combo_Click(object sender, EventArgs e)
        {
            // A purchased combo opens the clicked sub-course: the current course becomes
            // Parent_Book and Combo_Course is set, so the details worker uses the parent id for
            // both its cache key and its API call.
            if (Course_Details.course_detail.is_purchased == "1")
            {
                Parent_Book = Recent_Book;
                Shop_Resource_Viewer Viewer = (sender as Grid).Children[0] as Shop_Resource_Viewer;
                // Only items tagged with Course_Data open; for anything else the click does
                // nothing.
                if (Viewer != null && Viewer.Tag is Course_Data)
                {
                    Recent_Book = Viewer.Tag as Course_Data;
                    Combo_Course = true;
                    Page_Heading.Text = Recent_Book.title;
                    Is_New_Window = true;
                    LoadingBackgroundWorker worker = new LoadingBackgroundWorker(null) { Owner = this };
                    worker.DoWork += Get_Book_Details_From_API_DoWork;
                    worker.RunWorkerComplete += Get_Book_Details_From_API_RunWorkerComplete;
                    worker.Show();
                }
            }
            else if (string.IsNullOrWhiteSpace(Course_Details.course_detail.mrp) || !(double.Parse(Course_Details.course_detail.mrp) > 0))
            {
                if (MessageBox.Show("To access the content of this course you have to add the course to your library.\nDo you want to add this free course to your library?", "Confirmation", MessageBoxButton.YesNo) == WelneNia.DialogResult.Yes)
                {
                    Book_Displayer_Add_To_Library_Click(book_Displayer, null);
                }
            }
            else if (MessageBox.Show("To access the content of this course you have to purchase this course.\nDo you want to purchase this course now?", "Confirmation", MessageBoxButton.YesNo) == WelneNia.DialogResult.Yes)
            {
                Book_Displayer_Purchase_Course_Click(book_Displayer, null);
            }
        }

        /// <summary>
        /// Opens a resource of the course or goes to the next layer of the course.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Book_Displayer_Resource_Click(object sender, EventArgs e)
        {
            // Clicks from anything other than a Grid are ignored.
            if (!(sender is Grid)) return;
            // skip_layer comes from the number after '#' in the selected tile's revert_api, and
            // stays 0 when that number is missing or cannot be parsed.
            int skip_layer = 0;
            try
            {
                skip_layer = int.Parse(Selected_Tile.revert_api.Split("#")[1]);
            }
            catch { }
            string layer;
            // back_button is a one-shot flag. Right after going back, the layer comes from
            // Current_Layer instead of Course_Master_Data.layer, and the flag is then cleared.
            if (back_button)
            {
                layer = Current_Layer.ToString();
                back_button = false;
            }
            else
            {
                layer = Course_Master_Data.layer;
            }
            string Resource_Type = "";
            Shop_Course_Content Content = ((sender as Grid).Children[0] as Shop_Resource_Viewer).Tag as Shop_Course_Content;
            // Unreleased content only shows its unlock time, the same way as in the folder
            // handler.
            if (Content.isDayWiseValidate == "0")
            {
                switch (Content.file_type)
                {
                    case "1": Resource_Type = "Pdf"; break;
                    case "2": Resource_Type = "PPT"; break;
                    case "3": Resource_Type = "Video"; break;
                    case "4": Resource_Type = "Epub"; break;
                    case "5": Resource_Type = "Document"; break;
                    case "6": Resource_Type = "Image"; break;
                    case "7": Resource_Type = "Concept"; break;
                    case "8": Resource_Type = "Link"; break;
                    case "9": Resource_Type = "UConcept"; break;
                    case "10": Resource_Type = "Uvideos"; break;
                    case "11": Resource_Type = "ULink"; break;
                    case "12": Resource_Type = "UFCard"; break;
                }
                MessageBox.Show("This " + Resource_Type + " will be unlocked at:" + Content.isValidDateForVideo, "", MessageBoxButton.OK);
                return;
            }
            // The lock prompt applies only at layer 3, the resource level. Locked items at higher
            // layers are still browsed into.
            if ((Current_Layer == 3 || layer == "3") && Course_Details.course_detail.is_purchased == "0" && Content.is_locked == "1")
            {
                if (string.IsNullOrWhiteSpace(Course_Details.course_detail.mrp) || !(double.Parse(Course_Details.course_detail.mrp) > 0))
                {
                    if (MessageBox.Show("To access the content of this course you have to add the course to your library.\nDo you want to add this free course to your library?", "Confirmation", MessageBoxButton.YesNo) == WelneNia.DialogResult.Yes)
                    {
                        Book_Displayer_Add_To_Library_Click(book_Displayer, null);
                    }
                }
                else if (MessageBox.Show("To access the content of this course you have to purchase this course.\nDo you want to purchase this course now?", "Confirmation", MessageBoxButton.YesNo) == WelneNia.DialogResult.Yes)
                {
                    Book_Displayer_Purchase_Course_Click(book_Displayer, null);
                }
                return;
            }
            // At layer 3, or when the tile skips straight to layer 3, the item is a resource and
            // is opened by file type. Otherwise the click goes one layer deeper. For example, with
            // Current_Layer 2 and skip_layer 0, the item is not opened here; it is loaded as a
            // topic through Hit_API_And_Change_Layer.
            if (Current_Layer == 3 || skip_layer == 3)
            {
                Current_Selected_Stream = ((sender as Grid).Children[0] as Shop_Resource_Viewer).Tag as Shop_Course_Content;
                Current_Stream_Id = Current_Selected_Stream.id;
                switch (Current_Selected_Stream.file_type)
                {
                    case "1":
                        Open_PDF_Viewer_From_My_Library();
                        break;
                    case "3":
                    case "10":
                        Play_Video_Through_From_My_Library();
                        break;
                    case "6":
                        Open_Image_Displayer_From_My_Library();
                        break;
                    case "7":
                        Open_HTML_Content_Viewer_from_My_Library();
                        break;
                    case "8":
                    case "11":
                        Open_Web_Link_From_My_Library();
                        break;
                    case "13":
                        Play_Audio_From_My_Library();
                        break;
                    case "t":
                    case "st":
                        Open_Test_Series_From_My_Library(sender);
                        break;
                }
                return;
            }
            // The clicked item becomes Current_Selected_Resource, which Hit_API_And_Change_Layer
            // reads for its title and id.
            Current_Selected_Resource = ((sender as Grid).Children[0] as Shop_Resource_Viewer).Tag as Shop_Course_Content;
            Current_Resource_ID = Current_Selected_Resource.id;
            Is_New_Window = true;
            Hit_API_And_Change_Layer(skip_layer);
        }

        #endregion

        #region Resources

        /// <summary>
        /// Plays the selected audio of the course.
        /// </summary>
        private void Play_Audio_From_My_Library()
        {
            // Audio reuses Current_Playing_Video_URL for the playing URL. The third argument is
            // the literal "hello".
            Shop_Course_Content Content = Current_Selected_Stream;
            Current_Playing_Video_URL = Content.file_url;
            new Audio_Player(Content.title, Current_Playing_Video_URL, "hello", Content.thumbnail_url) { Topmost = true, Owner = this }.ShowDialog();
        }

        /// <summary>
        /// Plays the selected audio of the folder.
        /// </summary>
        private void Play_Audio_From_My_Folder()
        {
            // Same as the course version, but reads the file selected from a folder.
            FileResult File = Current_Selected_folder;
            Current_Playing_Video_URL = File.file_url;
            new Audio_Player(File.title, Current_Playing_Video_URL, "hello", File.thumbnail_url) { Topmost = true, Owner = this }.ShowDialog();
        }

        /// <summary>
        /// Sets the selected subject or topic for the next layer and loads its content from the API.
        /// </summary>
        /// <param name="skip_layer"></param>
        private void Hit_API_And_Change_Layer(int skip_layer)
        {
            // The heading changes before the switch, so it is updated even when an unknown
            // skip_layer returns early.
            Page_Heading.Text = Current_Selected_Resource.title;
            switch (skip_layer)
            {
                // With no skip, the top layer (0) selects a subject and moves to layer 2, clearing
                // the topic. Any other current layer selects a topic and moves to layer 3.
                case 0:
                    if (Current_Layer == 0)
                    {
                        Selected_Subject_ID = int.Parse(Current_Selected_Resource.id);
                        Selected_Topic_ID = 0;
                        Current_Layer = 2;
                    }
                    else
                    {
                        Selected_Topic_ID = int.Parse(Current_Selected_Resource.id);
                        Current_Layer = 3;
                    }
                    break;

                // Skip 1 selects the item as a topic with no subject, and skip 2 selects it as a
                // subject with no topic; both land on layer 3.
                case 1:
                    Selected_Subject_ID = 0;
                    Selected_Topic_ID = int.Parse(Current_Selected_Resource.id);
                    Current_Layer = 3;
                    break;

                case 2:
                    Selected_Subject_ID = int.Parse(Current_Selected_Resource.id);
                    Selected_Topic_ID = 0;
                    Current_Layer = 3;
                    break;

                default:
                    return;
            }
            // Unlike the other loaders here, this worker is shown modally, so the method returns
            // only after the new layer has loaded.
            LoadingBackgroundWorker worker = new LoadingBackgroundWorker(this) { Owner = this };
            worker.DoWork += Change_Layer_Data_From_API_DoWork;
            worker.RunWorkerComplete += Get_Shop_Coruse_Content_Worker_RunWorkerComplete;
            worker.ShowDialog();
        }

        /// <summary>
        /// Downloads the selected PDF of the course and shows the progress.
        /// </summary>
        private void Open_PDF_Viewer_From_My_Library()
        {
            Recent_Resource_Name = Current_Selected_Stream.title;
            // The stored file URL is URL-decoded before use.
            PDF_Downloading_Link = System.Web.HttpUtility.UrlDecode(Current_Selected_Stream.file_url);
            Start_PDF_Download();
        }

        /// <summary>
        /// Downloads the selected PDF of the folder and shows the progress.
        /// </summary>
        private void Open_PDF_Viewer_From_My_Folder()
        {
            Recent_Resource_Name = Current_Selected_folder.title;
            PDF_Downloading_Link = System.Web.HttpUtility.UrlDecode(Current_Selected_folder.file_url);
            Start_PDF_Download();
        }

        /// <summary>
        /// Starts downloading the PDF link to the temporary file.
        /// </summary>
        private void Start_PDF_Download()
        {
            // A blank link stops here before the progress window is shown.
            if (string.IsNullOrWhiteSpace(PDF_Downloading_Link))
            {
                MessageBox.Show("No PDF Data found.", "Information", MessageBoxButton.OK);
                return;
            }
            // The progress window stays open while the download runs.
            // Client_DownloadProgressChanged and Client_DownloadFileCompleted are expected to
            // update it and then show the file.
            PDF_Downloader_And_Displayer = new Loading_With_Progress();
            PDF_Downloader_And_Displayer.Owner = this;
            PDF_Downloader_And_Displayer.Topmost = true;
            PDF_Downloader_And_Displayer.Show();
            using (WebClient client = new WebClient())
            {
                client.DownloadProgressChanged += Client_DownloadProgressChanged;
                client.DownloadFileCompleted += Client_DownloadFileCompleted;
                // The file is saved to Temp_PDF_File_Path, so each new download overwrites the
                // previous one.
                client.DownloadFileAsync(new Uri(PDF_Downloading_Link), Temp_PDF_File_Path);
            }
        }

        /// <summary>
        /// Opens the selected test of the course when it has started, otherwise tells when it will be available.
        /// </summary>
        /// <param name="sender"></param>
        private void Open_Test_Series_From_My_Library(object sender)
        {
            Shop_Course_Content Content = Current_Selected_Stream;
            // The current time is measured in Unix milliseconds, while start_date is in Unix
            // seconds and is multiplied by 1000. For example, a start_date of "1000" gives
            // 1,000,000 ms.
            double Now_Milliseconds = DateTime.Now.ToUniversalTime().Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            long Start_Milliseconds = long.Parse(Content.start_date) * 1000L;
            // The resource's image is passed on so the test dialog can display it.
            var Resource_Image = ((sender as Grid).Children[0] as Shop_Resource_Viewer).Resource_Image.Source;
            // "st" is handled as a subjective test and any other type as an objective test. A
            // subjective test that has not started skips the objective branch and drops to the
            // availability message below.
            if (Content.file_type == "st")
            {
                TestId = Content.id;
                if (Now_Milliseconds > Start_Milliseconds)
                {
                    test_Series_Controls = new Subjective_Test_Series_Controls(Content.title, Content.state, long.Parse(Content.is_reattempt), Content.result_date, long.Parse(Content.start_date), long.Parse(Content.end_date), Resource_Image, Content.attempt);
                    test_Series_Controls.View_Answers += Subjective_Test_Series_Controls_View_Answers;
                    test_Series_Controls.Paper_click += Subjective_Test_Series_Controls_Paper_Click;
                    test_Series_Controls.Upload_Answer += Subjective_Test_Series_Controls_Upload_Answer;
                    test_Series_Controls.Show_result += Subjective_Test_Series_Controls_Test_Marks;
                    test_Series_Controls.Topmost = true;
                    test_Series_Controls.Owner = this;
                    // Current_Open_Window refers to the open test dialog only while it is shown,
                    // and is cleared when it closes.
                    Current_Open_Window = test_Series_Controls;
                    test_Series_Controls.ShowDialog();
                    Current_Open_Window = null;
                    return;
                }
            }
            else if (Now_Milliseconds > Start_Milliseconds)
            {
                Test_Series_Controls test_Controls = new Test_Series_Controls(Content.title, Content.state, long.Parse(Content.is_reattempt), Content.result_date, long.Parse(Content.start_date), long.Parse(Content.end_date), Resource_Image);
                test_Controls.View_Answers += Test_Series_Controls_View_Answers;
                test_Controls.Attempt_Now += Test_Series_Controls_Attempt_Now;
                test_Controls.View_Rank += Test_Series_Controls_View_Rank;
                test_Controls.Topmost = true;
                test_Controls.Owner = this;
                Current_Open_Window = test_Controls;
                test_Controls.ShowDialog();
                Current_Open_Window = null;
                return;
            }
            // A test that starts exactly now matches neither comparison, so it neither opens nor
            // shows a message.
            if (Now_Milliseconds < Start_Milliseconds)
            {
                // The displayed start time is UTC plus a fixed five hours thirty minutes, whatever
                // the machine's local time zone.
                DateTimeOffset Available_Date = DateTimeOffset.FromUnixTimeSeconds(long.Parse(Content.start_date)).AddHours(5).AddMinutes(30);
                MessageBox.Show("This test will be available on " + Available_Date.ToString("dd MMM,yyyy hh:mm tt"), "Information", MessageBoxButton.OK);
            }
        }

        #endregion
    }
}
