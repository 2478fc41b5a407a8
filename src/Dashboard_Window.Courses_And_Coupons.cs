/*
 * Drives the dashboard's navigation and several side features: loading a course's details into
 * detail viewers, the back button, the My Library free, paid and batch tabs, shop filters, the
 * create-test and payment web windows, the side menu, downloaded videos and the coupon tabs. Views
 * placed in Display_Area are recorded on the Display_Windows stack as Window_History entries,
 * together with the tile buttons and the navigation fields (Selected_Tile, Current_Layer,
 * Parent_Book, Recent_Book and the folder fields). Back_Button_MouseDown restores views and fields
 * from that stack. Tab and menu handlers that open a fresh section clear the stack and Tiles_Area,
 * so the next pushed view becomes the root and the back button hides. Slow server calls run in
 * LoadingBackgroundWorker DoWork handlers, or their results are handled inside Dispatcher.Invoke.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WelneNia.Partial_View;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Dashboard_Window.xaml
    /// </summary>
    /// 
    public partial class Dashboard_Window : Window
    {
        #region Get Course Details
        /// <summary>
        /// Loads one course's details from the server and builds the detail viewers for it. The API
        /// call runs on the calling thread, and its result is handled inside Dispatcher.Invoke so
        /// that UI work runs on the window's thread even when this is called from a worker. id_c
        /// must be an integer string, or int.Parse throws before any UI change.
        /// </summary>
        private void Get_direct_course_details(string id_c)
        {
            // Lowered before the fetch; in this method it is raised only around the programmatic
            // tile click at the end.
            Book_Refreshed = false;
            Models.API_Response res = new Models.API_Response
            {
                status = false
            };

            res = API_Manager.Get_Cources_Details(int.Parse(id_c), 0);

            Dispatcher.Invoke(() =>
            {
                // Failure path. When the connection is up, only messages containing "logged" (in
                // any case) are shown, and then the user is logged out; any other server failure
                // returns without a message. When the connection is down, a generic notice
                // replaces the server message.
                if (!res.status)
                {
                    if (Helper.Check_Internet_Connection())
                    {
                        if (res.message.ToLower().Contains("logged"))
                        {
                            MessageBox.Show(res.message);
                            Forced_Log_Out();
                        }
                        return;
                    }
                    else
                    {
                        MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information");
                        return;
                    }
                }
                else
                {
                    // A successful response with null data is still treated as an error, and its
                    // message is shown.
                    if (res.data != null)
                    {
                        // Course_Details is a shared field; Pdfresourceclick_DoWork later reads
                        // the course id from it.
                        Course_Details = res.data as Models.Course_Details_Data;
                        // Tiles are rebuilt here so that the first-tile click at the end of the
                        // method has a tile to click.
                        Display_Shop_Course_Tiles();

                        // Always null here, so the viewers get no local image path, only the
                        // header image from the course detail.
                        string Local_Image_URL = null;

                        // This already runs on the UI thread, so this inner Invoke runs its
                        // delegate at once, before the try block below.
                        Dispatcher.Invoke(() =>
                        {

                            // The purchased flag fills two constructor parameters; both are true
                            // only when is_purchased is exactly "1".
                            book_Displayer = new Partial_View.Book_Details_Viewer(Course_Details, Local_Image_URL, Course_Details.course_detail.is_purchased == "1", Course_Details.course_detail.is_purchased == "1", Course_Details.course_detail.desc_header_image);

                            // A second viewer built with the same arguments; of the events wired
                            // below, it receives only pdfResourceClick.
                            book_Displayer1 = new Partial_View.Book_Details_Viewer(Course_Details, Local_Image_URL, Course_Details.course_detail.is_purchased == "1", Course_Details.course_detail.is_purchased == "1", Course_Details.course_detail.desc_header_image);

                            
                            // The remaining events are wired on book_Displayer only. Library,
                            // resource, combo, folder, purchase and paging clicks in
                            // book_Displayer1 reach no handler in this method.
                            book_Displayer.Add_To_Library_Click += Book_Displayer_Add_To_Library_Click;

                            book_Displayer.Resource_Click += Book_Displayer_Resource_Click;

                            book_Displayer.Combo_Click += Book_Displayer_Combo_Click;
                            book_Displayer.folder_Click += Book_Displayer_folder_Click;
                            book_Displayer.folder_Resource_Click += Book_Displayer_Folder_Resource_Click;

                            book_Displayer.Purchase_Course_Click += Book_Displayer_Purchase_Course_Click;

                            book_Displayer.Load_More_Data += Book_Displayer_Load_More_Data;

                            book_Displayer.Load_More_Course_Combo_Data += Book_Displayer_Load_More_Course_Combo_Data;
                            book_Displayer.pdfResourceClick += Book_Displayer_pdfResourceClick;

                            book_Displayer1.pdfResourceClick += Book_Displayer_pdfResourceClick;




                            // The Tag holds the page heading; Back_Button_MouseDown copies it back
                            // into Page_Heading when this view is restored from history.
                            book_Displayer.Tag = Page_Heading.Text;
                            Is_New_Window = true;
                            book_Displayer1.Tag = Page_Heading.Text;



                        });

                        // Selects the first tile programmatically, with Book_Refreshed raised
                        // during the click. If Tiles_Area is empty or its first child is not a
                        // Button, the exception is swallowed and no tile is selected.
                        try
                        {
                            Book_Refreshed = true;
                            (Tiles_Area.Children[0] as Button).PerformClick();

                            Book_Refreshed = false;

                        }
                        catch
                        {

                        }

                    }
                    else
                    {
                        MessageBox.Show(res.message);
                        return;
                    }
                }
            });
        }
        #endregion

        /// <summary>
        /// Opens a modal loading window that fetches the PDF list for the clicked content. The
        /// sender must be a Button whose Tag is a Shop_Course_Content; that object goes to the
        /// worker and is read back as its border field in Pdfresourceclick_DoWork.
        /// </summary>
        private void Book_Displayer_pdfResourceClick(object sender, EventArgs e)
        {
            LoadingBackgroundWorker Loading_Window = new LoadingBackgroundWorker(((sender as Button).Tag as Models.Shop_Course_Content), this);
            Loading_Window.DoWork += Pdfresourceclick_DoWork; ;
            Loading_Window.RunWorkerComplete += Pdfresourceclick_RunWorkerComplete;
            // ShowDialog blocks this handler until the loading window closes.
            Loading_Window.ShowDialog();

        }

        /// <summary>
        /// Nothing is done on completion; the DoWork handler has already loaded the data.
        /// </summary>
        private void Pdfresourceclick_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            
        }

        /// <summary>
        /// Runs as the loading window's work: requests the PDF list for the clicked content within
        /// the current course, converts it and loads it into the PDF view. Nothing more happens
        /// when there is no content object or the API returns null.
        /// </summary>
        private void Pdfresourceclick_DoWork(object sender, DoWorkEventArgs e)
        {
            // Raised before the fetch and not lowered again in this handler.
            Book_Refreshed = true;
            var abc = (sender as LoadingBackgroundWorker).border;
            if (abc != null)
            {
                // Pairs the content id with the course id from Course_Details, so
                // Get_direct_course_details must have filled that field first.
                var API_Response = API_Manager.Get_PDf_List_Api(abc.id, Course_Details.course_detail.id);
                if (API_Response != null)
                {
                    Is_New_Window = true;
                    Convert_pdf_data(API_Response);
                    Load_pdf_data_after_getting();
                }
            }
        }
        /// <summary>
        /// Steps one view back through the Display_Windows history.
        /// </summary>
        private void Back_Button_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // An open security message takes the back click: it is hidden and no navigation
            // happens.
            if(Security_Message_Area.Visibility == Visibility.Visible)
            {
                Security_Message_Area.Visibility = Visibility.Hidden;
                return;
            }
            
            // When homemenu is false, My Library opens first and the flag is set, and the history
            // handling below then works on the stack that leaves behind.
            if (!homemenu)
            {
                Grid_My_Library_MouseDown(null, null);
                homemenu = true;
            }
            // The top of the stack is the view on screen, so going back needs at least two
            // entries. Example: [Home, List, Details] pops Details, then pops List and pushes it
            // again, leaving [Home, List] with List shown.
            if (Display_Windows.Count > 1)
            {
                Models.Window_History History_of_Window = Display_Windows.Pop();




                // The second Pop gives the view to restore. It is pushed straight back so that the
                // top again matches the screen.
                History_of_Window = Display_Windows.Pop();

                Display_Area.Children.Clear();
                Page_Heading.Text = (History_of_Window.Display_Window as UserControl).Tag as string;

                Display_Windows.Push(History_of_Window);
                Display_Area.Children.Add(History_of_Window.Display_Window);
                back_button = true;

                // All six navigation fields are copied back. Add_And_Manage_Window_and_Tile saves
                // only the book fields, and Add_And_Manage_Folder_and_Tile saves the folder
                // fields, or the book fields for combo courses, so the rest come back as whatever
                // the entry holds for them.
                Selected_Tile = History_of_Window.Selected_Tile;
                Current_Layer = History_of_Window.Current_Layer;
                Parent_Book = History_of_Window.Parent_Book;
                Recent_Book = History_of_Window.Recent_Book;
                Parent_folder = History_of_Window.Parent_folder1;
                Recent_folder = History_of_Window.Recent_folder1;

                // The saved Button objects are put back in the tile row, which is shown 40 units
                // high. Entries saved without tiles collapse the row to zero height.
                if (History_of_Window.Tile_Buttons.Count > 0)
                {
                    Tiles_Area.Children.Clear();
                    foreach (Button Tile in History_of_Window.Tile_Buttons)
                    {
                        Tiles_Area.Children.Add(Tile);

                    }
                    Grid_Row_Tiles_Area.Height = new GridLength(40);

                    // A combo-course entry, one whose selected combo tile has a type containing
                    // "course_combo", reopens the combo search box with an empty query.
                    if (History_of_Window.Selected_Combo_course_Tile != null && History_of_Window.Selected_Combo_course_Tile.type.ToLower().Contains("course_combo"))
                    {
                        Shop_ComboCourse_Search.Visibility = Visibility.Visible;
                        Course_Cobmo_Search_Composer.Text = "";
                    }
                }
                else
                {
                    Grid_Row_Tiles_Area.Height = new GridLength(0);
                }

                // Main_Categories must hold at least one item when Home is restored, since al is
                // dereferenced in that branch.
                var al = Main_Categories.FirstOrDefault();

                // Extra setup runs only when back at the root view.
                if (Display_Windows.Count == 1)
                {
                    if (Page_Heading.Text == "Home")
                    {
                        // When the first main category is hidden, the preferences filter is
                        // hidden. The first top-level category (parent_id "0") under it then
                        // decides whether the exam type and exam filters are hidden too, and the
                        // loop stops at that first match either way.
                        if (al.app_hide == "1")
                        {
                            Prefrences_combo_box.Visibility = Visibility.Collapsed;
                            foreach (var n in All_Categories)
                            {
                                if (n.master_id == al.id && n.parent_id == "0")
                                {
                                    if (n.app_hide == "1")
                                    {
                                        Exam_Type_combo_box.Visibility = Visibility.Collapsed;
                                        Exams_combo_box.Visibility = Visibility.Collapsed;
                                        break;
                                    }
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Otherwise all three filters are shown after Hide_Top_Filters.
                            Hide_Top_Filters();
                            Exams_combo_box.Visibility = Visibility.Visible;
                            Prefrences_combo_box.Visibility = Visibility.Visible;
                            Exam_Type_combo_box.Visibility = Visibility.Visible;
                        }


                        Shop_Course_Search.Visibility = Visibility.Visible;
                    }
                    // At the My Library root, the combo search and top filters are hidden and the
                    // tabs are set again.
                    if (Page_Heading.Text == "My Library")
                    {
                        Shop_ComboCourse_Search.Visibility = Visibility.Collapsed;
                        Hide_Top_Filters();
                        // App id 531 gets no paid or free tabs.
                        if (App.clientdetails.appid=="531")
                        {
                            Paid_Cources.Visibility = Visibility.Collapsed;
                            Free_Cources.Visibility = Visibility.Collapsed;
                        }else
                        {
                            Paid_Cources.Visibility = Visibility.Visible;
                            Free_Cources.Visibility = Visibility.Visible;
                        }
                        // The batch tab is hidden only when batch_course is "0"; any other value
                        // shows it.
                        if (Bottom_menu.batch_course == "0")
                        {
                            Batch_Cources.Visibility = Visibility.Collapsed;
                        }else
                        {
                            Batch_Cources.Visibility = Visibility.Visible;
                        }
                    }
                    Back_Button.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                // With one or no entries, going back falls through to My Library.
                Grid_My_Library_MouseDown(null, null);
            }
        }

        #region Free and Paid Course
        /// <summary>
        /// Splits My_Library_Data into the batch, free and paid lists used by the three My Library
        /// tabs. The lists are cleared first, so repeated calls do not duplicate items. A positive
        /// batch_id puts a course in the batch list whatever its price. Example: batch_id "2" with
        /// mrp "499" goes to batch, batch_id "0" with mrp "" goes to free, and batch_id "0" with
        /// mrp "499" goes to paid.
        /// </summary>
        private void Differentiate_Free_Paid_and_Paid_Course()
        {
            My_Library_Batch_Course_list.Clear();
            My_Library_Free_Course_List.Clear();
            My_Library_Paid_Course_List.Clear();
            My_Library_Data.ForEach(x =>
            {
                if (Convert.ToInt32(x.batch_id) > 0)
                {
                    My_Library_Batch_Course_list.Add(x);
                    // A return inside the ForEach lambda only moves on to the next course.
                    return;
                }
                else if (string.IsNullOrWhiteSpace(x.mrp) || int.Parse(x.mrp) <= 0)
                {
                    // A blank mrp counts as free. A non-blank mrp goes through int.Parse, so it
                    // must be an integer string.
                    My_Library_Free_Course_List.Add(x);
                }
                else
                {
                    My_Library_Paid_Course_List.Add(x);
                }
            });
        }
      
        #endregion
        #region Paid and Free Courses Click
        /// <summary>
        /// Shows the paid-course list as the root of a fresh My Library history. The free and batch
        /// handlers below differ only in the tab underlined and the list shown.
        /// </summary>
        private void Paid_Cources_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Reset_Free_Paid_Batch_Buttons();
            // The selected tab gets a 5-unit bottom border, against 4 units for the others.
            Paid_Cources.BorderThickness = new Thickness(0, 0, 0, 5);
            Current_Layer = 0;
            Page_Heading.Text = "My Library";
            // The history was just cleared, so this view becomes the only entry and the back
            // button stays hidden.
            Display_Book_List_In_My_Library(My_Library_Paid_Course_List);
            Security_Message_Area.Visibility = Visibility.Hidden;
            // The library lists use no tiles, so the tile row is collapsed.
            Grid_Row_Tiles_Area.Height = new GridLength(0);

        }
        /// <summary>
        /// Same steps as Paid_Cources_Click, for courses whose mrp is blank or not positive.
        /// </summary>
        private void Free_Cources_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Reset_Free_Paid_Batch_Buttons();
            Free_Cources.BorderThickness = new Thickness(0, 0, 0, 5);
            Current_Layer = 0;
            Page_Heading.Text = "My Library";
            Display_Book_List_In_My_Library(My_Library_Free_Course_List);
            Security_Message_Area.Visibility = Visibility.Hidden;
            Grid_Row_Tiles_Area.Height = new GridLength(0);

        }

        /// <summary>
        /// Same steps for courses with a positive batch_id; the list viewer is told it is showing
        /// batch courses.
        /// </summary>
        private void Batch_Cources_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Reset_Free_Paid_Batch_Buttons();
            Batch_Cources.BorderThickness = new Thickness(0, 0, 0, 5);
            Current_Layer = 0;
            Page_Heading.Text = "My Library";
            Display_Book_List_In_My_Library(My_Library_Batch_Course_list);
            Security_Message_Area.Visibility = Visibility.Hidden;
            Grid_Row_Tiles_Area.Height = new GridLength(0);
        }

        /// <summary>
        /// Starts a fresh navigation. It drops the history stack and tiles, forces a garbage
        /// collection so the dropped views can be reclaimed, and puts all three tabs back to the
        /// unselected border width; callers then underline the chosen tab.
        /// </summary>
        private void Reset_Free_Paid_Batch_Buttons()
        {
            Display_Windows.Clear();
            Tiles_Area.Children.Clear();
            GC.Collect();
            Paid_Cources.BorderThickness = new Thickness(0, 0, 0, 4);
            Free_Cources.BorderThickness = new Thickness(0, 0, 0, 4);
            Batch_Cources.BorderThickness = new Thickness(0, 0, 0, 4);
        }
        #endregion

        #region Display Free and Paid Courses
        private void Display_Book_List_In_My_Library(List<Models.Course_Data> Library_Book_List)
        {
            // Current_Package_List is compared by reference on the next line. The third argument
            // is true only when the list given is the My_Library_Batch_Course_list instance
            // itself.
            Current_Package_List = Library_Book_List;


            book_List_Viewer = new Partial_View.Book_Package_List_Viewer(Library_Book_List, true,Current_Package_List == My_Library_Batch_Course_list ? true : false);

            book_List_Viewer.Book_Click += Book_List_Viewer_Book_Click;
            book_List_Viewer.Extend_Validity_Click += Book_List_Viewer_Extend_Validity_Click;
            book_List_Viewer.Remove_Course_From_Library += Book_List_Viewer_Remove_Course_From_Library;
            // The Tag is set through the dispatcher so that the heading is read on the window's
            // thread.
            Dispatcher.Invoke(new Action(() => { book_List_Viewer.Tag = Page_Heading.Text; }));
            Add_And_Manage_Window_and_Tile(book_List_Viewer);
        }
        /// <summary>
        /// Opens the payment page that extends a library course's validity. The sender must be a
        /// My_Course_Item_Box whose Tag is a Course_Data; otherwise nothing happens.
        /// </summary>
        private void Book_List_Viewer_Extend_Validity_Click(object sender, EventArgs e)
        {
            var Clicked_Button = sender as Controls.My_Course_Item_Box;
            if (Clicked_Button != null)
            {
                if (Clicked_Button.Tag is Models.Course_Data)
                {
                    // The clicked course becomes Recent_Book with no parent; the success window
                    // below takes its title.
                    Recent_Book = (Clicked_Button.Tag as Models.Course_Data);
                    Parent_Book = null;
                    // The user fields, course id and app version are serialized to JSON and
                    // encrypted with Crypto.AES_ENCRYPT_FOR_PAYMENT, and the result becomes the
                    // data query parameter.
                    Hashtable data1 = new Hashtable();
                    data1.Add("jwt", Properties.Settings.Default.CST_ID);
                    data1.Add("user_id", User_Profile_Details.id);
                    data1.Add("course_id", Recent_Book.id);
                    data1.Add("name", User_Profile_Details.name);
                    data1.Add("email", User_Profile_Details.email);
                    data1.Add("mobile", User_Profile_Details.mobile);
                    data1.Add("version", App.Version);
                    // App ids 74 and 38 add device_type "2" and use the buy-course page with the
                    // course id in the path. Every other app uses the extend-payment page.
                    if (App.clientdetails.appid == "74" || App.clientdetails.appid == "38")
                    {
                        data1.Add("device_type", "2");
                    }
                    var encr_cst = Newtonsoft.Json.JsonConvert.SerializeObject(data1);
                    var url = "";
                    var encry = Crypto.AES_ENCRYPT_FOR_PAYMENT(encr_cst);
                    if (App.clientdetails.appid == "74" || App.clientdetails.appid == "38")
                    {
                        // For these apps, "data_model/" is removed from the base URL before the
                        // page path is added.
                        url = API_Manager.BASE_WEB_URL.Replace("data_model/", "") + "website/buy_now/window_buy_course/" + Recent_Book.id + "/?data=" + encry;
                    }
                    else
                    {
                        url = API_Manager.BASE_WEB_URL + "web/Payment/extend_payment_window?data=" + encry;
                    }
                    Payment_Window Purchase_Course_Window = new Payment_Window(url)
                    {
                        Topmost = true
                    };
                    // The dashboard gives up Topmost while the modal payment window is open, so
                    // that window stays above it, and takes Topmost back when ShowDialog returns.
                    Topmost = false;
                    Purchase_Course_Window.Owner = this;
                    Purchase_Course_Window.ShowDialog();
                    Topmost = true;

                    // When the payment window reports Need_Reset_Data, a success window is shown
                    // modally in the same way, and My Library is then reloaded.
                    if (Purchase_Course_Window.Need_Reset_Data)
                    {
                        Payment_Success Payment_Success_Window = new Payment_Success(Recent_Book.title)
                        {
                            Topmost = true
                        };
                        Topmost = false;
                        Payment_Success_Window.Owner = this;
                        Payment_Success_Window.ShowDialog();
                        Topmost = true;

                        Grid_My_Library_MouseDown(My_Library, null);
                    }
                }
            }
        }

        /// <summary>
        /// Records a newly shown view on the history stack and displays it. The current tile
        /// buttons are copied into a new list, so the entry keeps them after Tiles_Area is cleared
        /// or refilled; children that are not Buttons are left out. Only the book navigation fields
        /// are saved.
        /// </summary>
        private void Add_And_Manage_Window_and_Tile(UIElement book_List_Viewer)
        {
            Display_Area.Children.Clear();
            List<Button> Tile_Buttons = new List<Button>();
            foreach (var item in Tiles_Area.Children)
            {
                if (item is Button)
                {
                    Tile_Buttons.Add(item as Button);
                }
            }

            Display_Windows.Push(new Models.Window_History
            {
                Tile_Buttons = Tile_Buttons,
                Display_Window = book_List_Viewer,
                Selected_Tile = Selected_Tile,
                Current_Layer = Current_Layer,
                Parent_Book = Parent_Book,
                Recent_Book = Recent_Book

            });
            // After the push the count is at least one, so the back button shows only when there
            // is an earlier entry to return to.
            if (Display_Windows.Count == 1 || Display_Windows.Count == 0)
            {
                Back_Button.Visibility = Visibility.Hidden;
            }
            else
            {
                Back_Button.Visibility = Visibility.Visible;
            }
            Display_Area.Children.Add(book_List_Viewer);
        }

        /// <summary>
        /// Works like Add_And_Manage_Window_and_Tile for folder views, but what the entry saves
        /// depends on Combo_Course.
        /// </summary>
        private void Add_And_Manage_Folder_and_Tile(UIElement book_List_Viewer)
        {
            Display_Area.Children.Clear();
            List<Button> Tile_Buttons = new List<Button>();
            foreach (var item in Tiles_Area.Children)
            {
                if (item is Button)
                {
                    Tile_Buttons.Add(item as Button);
                }
            }
            Models.Window_History WH_folder = null;
            // For combo courses, the entry keeps the book fields and also stores Selected_Tile as
            // Selected_Combo_course_Tile, which Back_Button_MouseDown uses to reopen the combo
            // search. Otherwise only the folder fields are saved.
            if (Combo_Course == true)
            {
                WH_folder = new Models.Window_History
                {
                    Tile_Buttons = Tile_Buttons,
                    Display_Window = book_List_Viewer,
                    Selected_Tile = Selected_Tile,
                    Current_Layer = Current_Layer,
                    Parent_Book = Parent_Book,
                    Recent_Book = Recent_Book,
                    Selected_Combo_course_Tile = Selected_Tile,
                   

                };
            }
            else
            {
                WH_folder = new Models.Window_History
                {
                    Tile_Buttons = Tile_Buttons,
                    Display_Window = book_List_Viewer,
                    Selected_Tile = Selected_Tile,
                    Current_Layer = Current_Layer,
                    Parent_folder1 = Parent_folder,
                    Recent_folder1 = Recent_folder
                };
            }
            Display_Windows.Push(WH_folder);
            if (Display_Windows.Count == 1 || Display_Windows.Count == 0)
            {
                Back_Button.Visibility = Visibility.Hidden;
            }
            else
            {
                Back_Button.Visibility = Visibility.Visible;
            }
            Display_Area.Children.Add(book_List_Viewer);
        }
        #endregion

        #region Window Closing
        /// <summary>
        /// Closing the dashboard ends the whole application. _isClosing is set first, then cached
        /// data is saved locally and the meeting process is killed, all before
        /// Application.Current.Shutdown.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            _isClosing = true;
            App.Cache_Management.Save_Data_To_Local();
            ZoomMeetingLauncher.KillZoomMeeting();
            Application.Current.Shutdown();
        }
        #endregion

        #region Filter Section
        /// <summary>
        /// Opens the shop filter menu under the filter button; its Loaded handler fills it.
        /// </summary>
        private void Filter_Button_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Shop_Filter_Context_Menu.PlacementTarget = Filter_Button;
            Shop_Filter_Context_Menu.IsOpen = true;
        }
        /// <summary>
        /// Finds the Shop_Filters control inside the menu template by name. The filter reset and
        /// the Apply subscription run only when Is_Registered returns false, which keeps repeated
        /// Loaded events from repeating them.
        /// </summary>
        private void Shop_Filter_Context_Menu_Loaded(object sender, RoutedEventArgs e)
        {
            var template = Shop_Filter_Context_Menu.Template;
            Shop_Filters = (Controls.Shop_Filters)(template.FindName("Shop_Filter_Control", Shop_Filter_Context_Menu));
            if (!Shop_Filters.Is_Registered())
            {
                Shop_Filters.Reset_Filter_Selection(shop_Filter_Languages);
                Shop_Filters.Apply_Filter_Clicked += Shop_Filters_Apply_Filter_Clicked;
            }
        }

        /// <summary>
        /// Marks the shop list for refresh and reloads it with the chosen filters inside a modal
        /// loading window. The handler returns only after that window closes.
        /// </summary>
        private void Shop_Filters_Apply_Filter_Clicked(object sender, EventArgs e)
        {
            Is_Shop_Book_Refreshing_Needed = true;
            LoadingBackgroundWorker Loading_Window = new LoadingBackgroundWorker(this);
            Loading_Window.DoWork += SHop_Filter_Applying_DoWork;
            Loading_Window.RunWorkerComplete += SHop_Filter_Applying_RunWorkerComplete;
            Loading_Window.ShowDialog();
        }

        private void SHop_Filter_Applying_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {

        }

        /// <summary>
        /// Runs Get_Course_List_With_Filters as the loading window's work.
        /// </summary>
        private void SHop_Filter_Applying_DoWork(object sender, DoWorkEventArgs e)
        {
            Get_Course_List_With_Filters();
        }
        #endregion

        #region Create Test
        /// <summary>
        /// Opens the web page for building a test. The user fields are serialized, encrypted with
        /// the same routine as the payment pages and passed as the data query parameter, with
        /// "data_model/" removed from the base URL. The dashboard gives up Topmost while the modal
        /// window is open and takes it back afterwards.
        /// </summary>
        private void Grid_Create_Test_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Shop_Course_Search.Visibility = Visibility.Hidden;
            var CC = Crypto.AES_ENCRYPT_FOR_PAYMENT(Newtonsoft.Json.JsonConvert.SerializeObject(new Hashtable(){
                        { "jwt",Properties.Settings.Default.CST_ID},
                        { "user_id",User_Profile_Details.id},
                       { "name",User_Profile_Details.name},
                      {  "email",User_Profile_Details.email},
                       { "mobile",User_Profile_Details.mobile}

                    }));

            var url = API_Manager.BASE_WEB_URL.Replace("data_model/", "") + "web/Test/create_test_window?data=" + CC;



            Create_Test_Window Create_test_w = new Create_Test_Window(url)
            {
                Topmost = true
            };
            Topmost = false;
            Create_test_w.Owner = this;
            Create_test_w.ShowDialog();
            Topmost = true;
            Security_Message_Area.Visibility = Visibility.Hidden;

        }
        #endregion


        /// <summary>
        /// Opens the side menu under the header menu button; its Loaded handler shows and wires it.
        /// </summary>
        private void Side_Menu_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Side_Context_Menu.PlacementTarget = Side_Menu;
            Side_Context_Menu.IsOpen = true;
        }

        /// <summary>
        /// Shows the side menu from its template and sets which entries are visible from the server
        /// menu flags. Each flag hides its entry on "0" and shows it on "1"; any other value leaves
        /// the entry as it was.
        /// </summary>
        private void Side_Context_Menu_Loaded(object sender, RoutedEventArgs e)
        {
            var template = Side_Context_Menu.Template;
            Side_Menu_Control = (Controls.Side_Menu)(template.FindName("Side_Menu", Side_Context_Menu));
            Side_Menu_Control.Visibility = Visibility.Visible;
            try
            {
                if (Left_menu.coursetransfer == "0")
                {
                    Side_Menu_Control.Grid_Course_Transfer_Selected.Visibility = Visibility.Collapsed;
                }
                if (Left_menu.coursetransfer == "1")
                {
                    Side_Menu_Control.Grid_Course_Transfer_Selected.Visibility = Visibility.Visible;
                }
                if (Left_menu.purchasehistory == "0")
                {
                    Side_Menu_Control.Grid_Purchase_History_Selected.Visibility = Visibility.Collapsed;
                }
                if (Left_menu.purchasehistory == "1")
                {
                    Side_Menu_Control.Grid_Purchase_History_Selected.Visibility = Visibility.Visible;
                }
                if (Left_menu.coupon == "0")
                {
                    Side_Menu_Control.Grid_Coupon.Visibility = Visibility.Collapsed;
                }
                if (Left_menu.coupon == "1")
                {
                    Side_Menu_Control.Grid_Coupon.Visibility = Visibility.Visible;
                }

                if (Left_menu.book_store == "0")
                {
                    Side_Menu_Control.Grid_bookstore.Visibility = Visibility.Collapsed;
                }
                if (Left_menu.book_store == "1")
                {
                    Side_Menu_Control.Grid_bookstore.Visibility = Visibility.Visible;
                }

                // Download options show only when App.Downloads is "1".
                if (App.Downloads == "1")
                {
                    Side_Menu_Control.Donwload_Options.Visibility = Visibility.Visible;
                }
                else
                {
                    Side_Menu_Control.Donwload_Options.Visibility = Visibility.Collapsed;
                }

                
            }catch
            {
                // If anything above throws, entries set before the throw keep their state. For app
                // ids 531 and 535, course transfer, book store, coupon and purchase history are
                // then hidden.
                if (App.clientdetails.appid == "531" || App.clientdetails.appid == "535")
                {
                    Side_Menu_Control.Grid_Course_Transfer_Selected.Visibility = Visibility.Collapsed;
                    Side_Menu_Control.Grid_bookstore.Visibility = Visibility.Collapsed;
                    Side_Menu_Control.Grid_Coupon.Visibility = Visibility.Collapsed;
                    Side_Menu_Control.Grid_Purchase_History_Selected.Visibility = Visibility.Collapsed;
                }
            }

            // Coupon visibility and the click handlers are set up only while Is_Registered returns
            // false, so repeated loads do not add the handlers twice.
            if (!Side_Menu_Control.Is_Registered())
            {
                Side_Menu_Control.Poupon_Option_Visibility(is_coupon_available);
                Side_Menu_Control.Sign_Out_Click += Side_Menu_Control_Sign_Out_Click;
                Side_Menu_Control.Purchase_History_Click += Side_Menu_Control_Purchase_History_Click;
                Side_Menu_Control.Privacy_Click_Click += Side_Menu_Control_Privacy_Click_Click;
                Side_Menu_Control.Terms_and_Conditions_Click += Side_Menu_Control_Terms_and_Conditions_Click;
                Side_Menu_Control.Contact_Us_Click += Side_Menu_Control_Contact_Us_Click;
                Side_Menu_Control.Offline_Batch_Click += Side_Menu_Control_Offline_Batch_Click;
                Side_Menu_Control.FAQ_Click += Side_Menu_Control_FAQ_Click;
                Side_Menu_Control.Course_Transfer_Click += Side_Menu_Control_Course_Transfer_Click;
                Side_Menu_Control.Clear_Cache_Data_Clicked += Side_Menu_Control_Clear_Cache_Data_Clicked;
                Side_Menu_Control.Coupon_Management_Clicked += Side_Menu_Control_Coupon_Management_Clicked;
                Side_Menu_Control.Book_Store_Click += Side_Menu_Control_Book_Store_Clicked;
                Side_Menu_Control.Download_Videos += Side_Menu_Control_Download_Videos;
            }
        }

        /// <summary>
        /// Switches to the downloaded videos view. When online, the library is fetched first, and
        /// each course not yet stored for this user is inserted into the local database with its
        /// dates, validity, purchase flag and title.
        /// </summary>
        private void Side_Menu_Control_Download_Videos(object sender, EventArgs e)
        {
            Reset_pdf_UI();
            if (Helper.Check_Internet_Connection())
            {
                var API_Response = API_Manager.Get_My_Library();
                My_Library_Data = API_Response.data as List<Models.Course_Data>;

                foreach (var item in My_Library_Data)
                {
                    // Only rows missing for this user and course id are inserted; existing rows
                    // are left unchanged.
                    if (!App.localDatabase.IfLibraryDataExist(App.User_ID, item.id))
                    {
                        App.localDatabase.Insert_Course_Data(App.User_ID, item.id, item.expiry_date, item.purchase_date, item.validity, item.is_purchased, item.title);
                    }
                }
            }
            // With homemenu false, the next back click opens My Library first.
            homemenu = false;
            Hide_Top_Filters();
            Reset_Menu_Color();
            Reset_pdf_UI();
            // Offline builds get no back button here.
            if(!App.Offline_Application)
            {
                Back_Button.Visibility = Visibility.Visible;
            }

            
            Shop_Course_Search.Visibility = Visibility.Hidden;
            Page_Heading.Text = "Downloaded Videos";
            // History and tiles are dropped, so this view has no back history. The shared video
            // and PDF downloader controls from App are then placed in Display_Area together.
            Display_Windows.Clear();
            Tiles_Area.Children.Clear();
            GC.Collect();
            Current_Layer = 0;
            Display_Area.Children.Clear();
            Display_Area.Children.Add(App.Offline_File_Downloader);
            Display_Area.Children.Add(App.Offline_File_Downloader_pdf);
            Security_Message_Area.Visibility = Visibility.Hidden;
            Grid_Row_Tiles_Area.Height = new GridLength(0);

            // Collapses the side menu once a choice is made.
            Side_Menu_Control.Visibility = Visibility.Collapsed;

        }

        #region Coupon 
        /// <summary>
        /// Puts all three coupon tabs back to the unselected 4-unit border.
        /// </summary>
        private void Reset_Available_Redeemed_Expired_Coupons()
        {
            Coupon_Available.BorderThickness = new Thickness(0, 0, 0, 4);
            Coupon_Expired.BorderThickness = new Thickness(0, 0, 0, 4);
            Coupon_Reedimed.BorderThickness = new Thickness(0, 0, 0, 4);
        }
        /// <summary>
        /// Each coupon tab underlines itself and reloads the list. Coupon_Type_Opening is 0 for
        /// available, 1 for redeemed and 2 for expired.
        /// </summary>
        private void Coupon_Reedimed_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Reset_Available_Redeemed_Expired_Coupons();
            Coupon_Reedimed.BorderThickness = new Thickness(0, 0, 0, 5);
            Coupon_Type_Opening = 1;
            Get_Coupon_List_from_Server_According_To_Type();
        }
        private void Coupon_Expired_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Reset_Available_Redeemed_Expired_Coupons();
            Coupon_Expired.BorderThickness = new Thickness(0, 0, 0, 5);
            Coupon_Type_Opening = 2;
            Get_Coupon_List_from_Server_According_To_Type();
        }

        private void Coupon_Available_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Reset_Available_Redeemed_Expired_Coupons();
            Coupon_Available.BorderThickness = new Thickness(0, 0, 0, 5);
            Coupon_Type_Opening = 0;
            Get_Coupon_List_from_Server_According_To_Type();
        }
        /// <summary>
        /// Loads the coupon list for Coupon_Type_Opening in a loading window and resets the
        /// navigation. Any value other than 0 or 1 gets the expired heading. The loading window
        /// gets null in its constructor and this dashboard as Owner. Show returns without waiting
        /// for the window to close, so the history, tiles and security message are cleared while it
        /// is still open.
        /// </summary>
        public void Get_Coupon_List_from_Server_According_To_Type()
        {
            Page_Heading.Text = Coupon_Type_Opening == 0 ? "Available Coupons" : Coupon_Type_Opening == 1 ? "Redeemed Coupons" : "Expired Coupons";
            LoadingBackgroundWorker Loading_Window = new LoadingBackgroundWorker((Window)null)
            {
                Owner = this
            };
            Loading_Window.DoWork += Get_Coupon_List_DoWork;
            Loading_Window.RunWorkerComplete += Get_Coupon_List_RunWorkerComplete;
            Loading_Window.Show();
            Display_Windows.Clear();
            Tiles_Area.Children.Clear();
            GC.Collect();
            Security_Message_Area.Visibility = Visibility.Hidden;
        }
        #endregion

    }
}
