/*
 * Runs the main window's library and shop screens: the minimize and close buttons, the first load
 * of the user profile, coupon and API version data, the cascade of preference, exam type and exam
 * combo boxes, and paged course lists kept in App.Cache_Management. Choosing an exam sets the
 * shared Sub_Cat_ID field and starts a loader whose DoWork gets the course filters, from cache or
 * API, and then calls Get_Course_List_With_Filters. That method fetches one page at a time and
 * adds the courses to Shop_Data. Add_Or_Refresh_Data_In_Book_Displayer then builds or updates the
 * book list viewer, whose load-more, click and remove events call back into this file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Image = System.Windows.Controls.Image;
using WelneNia.Partial_View;
using WelneNia.Controls;
using System.Windows.Controls;
using System.ComponentModel;
using WelneNia.Models;
using System.Diagnostics;
using System.Windows;
using Button = System.Windows.Controls.Button;
using Microsoft.Web.WebView2.Core;
using System.IO;
using System.Windows.Forms;
using Path = System.IO.Path;
using TextBox = System.Windows.Controls.TextBox;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using Orientation = System.Windows.Controls.Orientation;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Dashboard_Window.xaml
    /// </summary>
    public partial class Dashboard_Window : Window
    {
        /// <summary>
        /// Works as a toggle: a click minimizes the window, and a click while it is already
        /// minimized restores it to Normal.
        /// </summary>
        private void Minimize_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.WindowState != WindowState.Minimized)
                this.WindowState = WindowState.Minimized;
            else
                this.WindowState = WindowState.Normal;
        }

        /// <summary>
        /// Asks for confirmation before closing. If No is chosen, nothing changes and the window
        /// stays open. On Yes, both branches clear the poll data and end the Zoom meeting before
        /// shutting down, and the download branch also deletes the user's incomplete video records
        /// first.
        /// </summary>
        private void Close_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Ignores further clicks on the close icon once the window is closing. Window_Closing
            // sets the flag, so a No below leaves the close icon and the speed meter working.
            if (_isClosing) return;
            // The number of the current user's offline videos still marked "Processing" decides
            // which prompt is shown. Any count other than zero gives the download warning.
            if (App.localDatabase.Get_Offline_Video_Count_By_Underprocessing_User_ID(App.User_ID, "Processing") != 0)
            {
                if (MessageBox.Show("Video Download is still in Process,Do you want to exit?", "Confirmation"
                   , MessageBoxButton.YesNo) == WelneNia.DialogResult.Yes)
                {
                    // Deletes the unfinished downloads before Shutdown is called, so the delete
                    // runs while the application is still up.
                    App.localDatabase.Delete_OfflineIncomlete_Video_File(App.User_ID, "Processing");
                    App.localDatabase.ClearPollData();
                    ZoomMeetingLauncher.KillZoomMeeting();
                    // Shutdown comes last in both branches, after the cleanup calls above have
                    // returned.
                    System.Windows.Application.Current.Shutdown();
                }
            }
            else
            {
                if (MessageBox.Show("Do you really want to exit?", "Confirmation"
                  , MessageBoxButton.YesNo) == WelneNia.DialogResult.Yes)
                {
                    App.localDatabase.ClearPollData();
                    ZoomMeetingLauncher.KillZoomMeeting();

                    System.Windows.Application.Current.Shutdown();
                }
            }
        }

        /// <summary>
        /// Nothing is done on completion, because the DoWork handler below makes its own UI updates
        /// through Dispatcher.Invoke.
        /// </summary>
        private void User_And_My_Library_Data_Loading_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Loads the startup data in four steps: the profile, the coupon flag, the API version
        /// record, and then the choice of start view. A failed coupon or version response ends the
        /// method at once, so the later steps are skipped. When a response fails and the machine is
        /// online, the user is logged out only if the message contains "logged". When it is
        /// offline, a connection warning is shown.
        /// </summary>
        private void User_And_My_Library_Data_Loading_DoWork(object sender, DoWorkEventArgs e)
        {
            // The profile is fetched from the API only while none is held. Later runs just copy
            // the stored profile back into the text fields and settings.
            if (User_Profile_Details == null)
            {
                API_Response User_Details = API_Manager.Get_User_Profile();
                Dispatcher.Invoke(() =>
                {
                    if (User_Details.status)
                    {
                        User_Profile_Details = User_Details.data as User_Data;

                        // Clears the cache when the cached profile belongs to a different user.
                        // For example, a cached id "12" and a new id "15" lead to Clear_Cache, so
                        // the new user never sees data cached for the old one. With no cached
                        // profile, nothing is cleared.
                        if (App.Cache_Management.User_Profile != null &&
                        App.Cache_Management.User_Profile.id != User_Profile_Details.id)
                        {
                            App.Cache_Management.Clear_Cache();
                        }
                        App.Cache_Management.User_Profile = User_Profile_Details;
                        user_name.Text = User_Profile_Details.name;
                        App.User_ID = User_Profile_Details.id;
                        mobile.Text = User_Profile_Details.mobile;
                        email.Text = User_Profile_Details.email;
                        App.mobile_number = User_Profile_Details.mobile;
                        // The user id and picture are written to the application settings, and
                        // Save keeps them for later runs.
                        Properties.Settings.Default.USER_ID = User_Profile_Details.id;
                        Properties.Settings.Default.User_Profile = User_Profile_Details.profile_picture;
                        Properties.Settings.Default.Save();
                    }
                    else
                    {
                        if (Helper.Check_Internet_Connection())
                        {
                            // ToLower makes the test case-insensitive. A failure with any other
                            // message while online does nothing here.
                            if (User_Details.message.ToLower().Contains("logged"))
                            {
                                MessageBox.Show(User_Details.message);
                                Forced_Log_Out();
                            }
                        }
                        else
                        {
                            // This return leaves only the dispatcher lambda. In offline
                            // application mode the warning is skipped, and DoWork still goes on to
                            // the coupon check.
                            if (App.Offline_Application)
                                return;
                            MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information");
                        }
                    }
                });
            }
            else
            {
                Dispatcher.Invoke(() =>
                {
                    user_name.Text = User_Profile_Details.name;
                    mobile.Text = User_Profile_Details.mobile;
                    email.Text = User_Profile_Details.email;
                    App.mobile_number = User_Profile_Details.mobile;
                    Properties.Settings.Default.USER_ID = User_Profile_Details.id;
                    Properties.Settings.Default.Save();
                });
            }
            // Sets is_coupon_available to true when total_assigned_coupon parses to more than
            // zero. For example, "3" gives true and "0" gives false. An exception here falls into
            // the empty catch, which keeps the previous flag and moves on to the version check.
            try
            {
                API_Response res = API_Manager.Is_Coupon_Available();
                if (res.status)
                {
                    Is_Coupon_Available_Responce_Params m = res.data as Is_Coupon_Available_Responce_Params;
                    if (int.Parse(m.total_assigned_coupon) > 0)
                    {
                        is_coupon_available = true;
                    }
                    else
                    {
                        is_coupon_available = false;
                    }
                }
                else
                {
                    if (Helper.Check_Internet_Connection())
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        {
                            if (res.message.ToLower().Contains("logged"))
                            {
                                MessageBox.Show(res.message);
                                Forced_Log_Out();
                            }
                        });
                        // This return ends the whole DoWork, so after a failed coupon response no
                        // API version is stored and no start view is opened.
                        return;
                    }
                    else
                    {
                        MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information");
                        return;
                    }
                }
            }
            catch { }

            try
            {
                API_Response Data = API_Manager.Get_API_Version();
                if (Data.status)
                {
                    // Stores the server's cd_time and the version data together as one
                    // change-detection record in the cache.
                    App.Cache_Management.Change_Decting_Data =
                        new Change_Decting_Data()
                        {
                            Last_Change_Time = Data.cd_time,
                            API_Version_Data = Data.data as API_Version_Data
                        };
                }
                else
                {
                    if (Helper.Check_Internet_Connection())
                    {
                        if (Data.message.ToLower().Contains("logged"))
                        {
                            MessageBox.Show(Data.message);
                            Forced_Log_Out();
                        }
                        // A failed version response always ends DoWork here, whether or not the
                        // user was logged out, so the start view is not chosen.
                        return;
                    }
                    else
                    {
                        MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information");
                        return;
                    }
                }
            }
            catch { }
            try
            {
                // Chooses the start view from the client appid. "531" opens My Library. "535"
                // opens Live Classes, starts the dashboard home loader, hides the security message
                // and sets the tile row height to 0. Any other id opens the Shop. The handlers are
                // called with null sender and event args.
                Dispatcher.Invoke(() =>
                {
                    if (App.clientdetails.appid == "531")
                    {
                        Grid_My_Library_MouseDown(null, null);
                    }
                    else if (App.clientdetails.appid == "535")
                    {
                        Grid_Live_Classes_MouseDown(null, null);
                        try
                        {
                            LoadingBackgroundWorker Courses_And_Filters_Data_Loader = new LoadingBackgroundWorker(null)
                            {
                                Owner = this
                            };
                            Courses_And_Filters_Data_Loader.DoWork += Load_Dashboards_Home_DoWork;
                            Courses_And_Filters_Data_Loader.RunWorkerComplete += Load_Dashboards_Home_RunWorkerComplete;
                            Courses_And_Filters_Data_Loader.Show();
                            Security_Message_Area.Visibility = System.Windows.Visibility.Collapsed;
                            Grid_Row_Tiles_Area.Height = new GridLength(0);
                        }
                        catch (Exception) { }
                    }
                    else
                    {
                        Grid_Shop_MouseDown(null, null);
                    }
                });
            }
            catch { }
        }

        /// <summary>
        /// Fills the preference combo box and selects the first entry. That selection raises
        /// Prefrences_combo_box_SelectionChanged, which starts the category cascade.
        /// </summary>
        private void Load_Prefrence_Combo_Box(List<MasterCat> prefrence_List)
        {
            Prefrences_combo_box.Items.Clear();
            foreach (var item in prefrence_List)
            {
                Prefrences_combo_box.Items.Add(item);
            }

            Prefrences_combo_box.SelectedIndex = 0;
        }

        /// <summary>
        /// Takes the top-level categories (parent_id "0") whose master_type matches the chosen
        /// preference's id and puts them in the exam type box. Selecting index 0 raises the exam
        /// type handler. After that, the first course type whose master_category_id matches the
        /// preference is passed to Shop_Tile_Button_Click.
        /// </summary>
        private void Prefrences_combo_box_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Prefrences_combo_box.SelectedItem is MasterCat currentMaster)
            {
                string Search_String = currentMaster.id;
                var Exam_List_Data = All_Categories.Where(x => x.master_type == Search_String && x.parent_id == "0")
                    .ToList();
                // With no top-level category, both lower boxes are emptied and the no-data area is
                // shown. No course type is clicked in this case.
                if (Exam_List_Data.Count == 0)
                {
                    Exam_Type_combo_box.Items.Clear();
                    Exams_combo_box.Items.Clear();
                    No_Data_Found_diplayarea();
                    return;
                }

                // Only the first category's app_hide decides visibility, and "1" hides both lower
                // boxes. Hidden keeps their layout space, while the items are still loaded and
                // selected.
                if (Exam_List_Data.FirstOrDefault().app_hide == "1")
                {
                    Exam_Type_combo_box.Visibility = System.Windows.Visibility.Hidden;
                    Exams_combo_box.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    Exam_Type_combo_box.Visibility = System.Windows.Visibility.Visible;
                    Exams_combo_box.Visibility = System.Windows.Visibility.Visible;
                }

                Exam_Type_combo_box.Items.Clear();
                foreach (var item in Exam_List_Data)
                {
                    Exam_Type_combo_box.Items.Add(item);
                }

                Exam_Type_combo_box.SelectedIndex = 0;

                // With no course types loaded, the method stops after filling the exam type box.
                if (All_Course_Types.Count == 0)
                {
                    return;
                }

                // Only the first matching course type is clicked, because the method returns right
                // after it.
                foreach (CourseTypeMaster enable_coursemaster in All_Course_Types)
                {
                    if ((Prefrences_combo_box.SelectedItem as MasterCat).id == enable_coursemaster.master_category_id)
                    {
                        Shop_Tile_Button_Click(enable_coursemaster, null);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Puts the children of the chosen exam type (parent_id equal to its id) into the exams box
        /// and selects index 0, which raises the exams handler. A blank id leaves the exams box as
        /// it is.
        /// </summary>
        private void Exam_Type_combo_box_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Exam_Type_combo_box.SelectedItem is AllCat currentAllCat)
            {
                string Search_String = currentAllCat.id;
                if (!string.IsNullOrWhiteSpace(Search_String))
                {
                    var MasterCat_List_Data = All_Categories.Where(x => x.parent_id == Search_String).ToList();

                    Exams_combo_box.Items.Clear();
                    if (MasterCat_List_Data.Count == 0)
                    {
                        // The exams box has already been cleared at this point, so an exam type
                        // with no children shows the no-data area and leaves no stale exam
                        // selected.
                        No_Data_Found_diplayarea();
                        return;
                    }

                    foreach (var item in MasterCat_List_Data)
                    {
                        Exams_combo_box.Items.Add(item);
                    }

                    Exams_combo_box.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Parses the chosen exam's id into Sub_Cat_ID, which the filter and course loading read
        /// later. It then starts a loader that runs Getting_New_Book_List_By_API_DoWork.
        /// </summary>
        private void Exams_combo_box_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Exams_combo_box.Items.Count != 0)
            {
                Exams_combo_box.IsEnabled = true;
            }
            if (Exams_combo_box.SelectedItem is AllCat new_course_selected)
            {
                // Must be set before the loader starts, because its DoWork looks up the cache and
                // calls the API with this value.
                Sub_Cat_ID = Int32.Parse(new_course_selected.id);
                LoadingBackgroundWorker get_filters_Data = new LoadingBackgroundWorker(null)
                {
                    Owner = this
                };
                get_filters_Data.DoWork += Getting_New_Book_List_By_API_DoWork;
                get_filters_Data.RunWorkerComplete += Getting_New_Book_List_By_API_RunWorkerComplete;
                get_filters_Data.Show();
            }
        }

        private void Getting_New_Book_List_By_API_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Gets the course filters for Sub_Cat_ID from the cached list, or else from the API. A
        /// cache hit is turned into a successful API_Response, so both cases go through the same
        /// handling on the UI dispatcher.
        /// </summary>
        private void Getting_New_Book_List_By_API_DoWork(object sender, DoWorkEventArgs e)
        {
            //Check the data is present in cache or not
            API_Response filter_res = new API_Response { status = false };
            Course_Language_Subject_Type_Filters? pre_data = App.Cache_Management.Course_Language_Subject_Type_Filters_List.Where(x => x.Sub_Cat_ID == Sub_Cat_ID).FirstOrDefault();
            if (pre_data == null)
            {
                filter_res = API_Manager.Get_Cources_Filters(Sub_Cat_ID);
            }
            else
            {
                filter_res.status = true;
                filter_res.data = pre_data.Course_Filter_Data;
            }

            Dispatcher.Invoke(() =>
            {
                if (filter_res.status)
                {

                    //check the Data in Cache
                    Course_Filter_Data Filter_new = filter_res.data as Course_Filter_Data;
                    // Only filters fetched from the API are added to the cache, so each Sub_Cat_ID
                    // is stored once and later picks reuse it.
                    if (pre_data == null)
                    {
                        App.Cache_Management.Course_Language_Subject_Type_Filters_List.Add(new Course_Language_Subject_Type_Filters()
                        {
                            Sub_Cat_ID = Sub_Cat_ID,
                            Course_Filter_Data = Filter_new
                        });
                    }
                    //Running Code For Get Filters To Diaplay In Shop Filter
                    shop_Filter_Languages = Filter_new.languages;
                    Shop_Filters?.Unregister();
                    Show_Shop_Filter();
                    // Clearing the viewer makes Add_Or_Refresh_Data_In_Book_Displayer build a new
                    // one. The refresh flag then makes the first load replace the books instead of
                    // appending to them.
                    book_List_Viewer = null;
                    Is_Shop_Book_Refreshing_Needed = true;
                    Get_Course_List_With_Filters();
                    // The shop tiles are only shown when the application is not running in offline
                    // mode.
                    if (!App.Offline_Application)
                    {
                        Display_Shop_Tiles();
                    }
                }
                else
                {
                    if (Helper.Check_Internet_Connection())
                    {
                        if (filter_res.message.ToLower().Contains("logged"))
                        {
                            MessageBox.Show(filter_res.message);
                            Forced_Log_Out();
                        }
                    }
                    else
                        MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information");
                }
            });
        }

        /// <summary>
        /// Requests the next page of courses for Sub_Cat_ID and then shows the matching cached
        /// courses. A course type of 0 means all types, and -1 means no language or payment filter.
        /// The paging state is cached per Sub_Cat_ID, in one entry holding a page number per type
        /// and per language/payment combination. A page is the last one when it is empty or shorter
        /// than the response limit. When a filter is already complete, nothing is fetched and the
        /// cached courses are shown again.
        /// </summary>
        private void Get_Course_List_With_Filters()
        {
            //Check There is Load more required or not
            int course_type = int.Parse(Selected_Course_Type.id);
            // The default of -1 stays whenever no shop filter exists, which means an unfiltered
            // request.
            int language_id = -1;
            int course_payment_type = -1;
            if (Shop_Filters != null)
            {
                language_id = int.Parse(Shop_Filters.Selected_Language.id);
                course_payment_type = Shop_Filters.Course_Type;
            }

            // A new cache entry and any filtered request start from page 1 unless an entry below
            // supplies its own page.
            int page_number = 1;
            API_Response array_data = new API_Response { status = false };
            Shop_Course_Data_Filter? Course_DataFilter = App.Cache_Management.Shop_Course_Data_Filters_List.Where(x => x.Sub_Cat_Id == Sub_Cat_ID).FirstOrDefault();
            if (Course_DataFilter == null)
            {
                // The new entry is built from all course type ids parsed as integers, so every
                // type has its own paging state from the start.
                Course_DataFilter = new Shop_Course_Data_Filter(Sub_Cat_ID, All_Course_Types.Select(x => int.Parse(x.id)).ToList());
                App.Cache_Management.Shop_Course_Data_Filters_List.Add(Course_DataFilter);
            }
            else if (Course_DataFilter.Is_Loading_Completed == false && language_id == -1 && course_payment_type == -1)
            {
                // A course type pages on its own sub-filter (0 there means page 1 is next), so
                // another type starts at its own first page; all types (0) page on the entry.
                page_number = course_type == 0 ? Course_DataFilter.Page_Number : Math.Max(1, Course_DataFilter.Shop_Course_Data_Sub_Filter_List.Where(x => x.Course_Type == course_type).FirstOrDefault()?.Page_Number ?? 1);
            }
            // This first request only decides whether the entry is complete. If the data is not a
            // course list, the cast gives null and Count throws, so the catch marks the entry
            // complete, handles logout or offline and returns.
            array_data = API_Manager.Get_Cources(course_type, Sub_Cat_ID, page_number, language_id, course_payment_type);
            try
            {
                // The entry counts as complete only when the request failed and returned an empty
                // list. Any other result keeps it open.
                if (!array_data.status && (array_data.data as List<Course_Data>).Count == 0)
                {
                    Course_DataFilter.Is_Loading_Completed = true;
                }
                else
                {
                    Course_DataFilter.Is_Loading_Completed = false;
                }
            }
            catch (Exception)
            {
                Course_DataFilter.Is_Loading_Completed = true;
                if (Helper.Check_Internet_Connection())
                {
                    if (array_data.message.ToLower().Contains("logged"))
                    {
                        MessageBox.Show(array_data.message);
                        Forced_Log_Out();
                    }
                }
                else
                {
                    MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information");
                }
                return;
            }
            if (!Course_DataFilter.Is_Loading_Completed)
            {
                // Once a single type's paging is finished, nothing more is fetched and status is
                // set to true, so the cached courses of that type are shown again.
                if (course_type != 0 && Course_DataFilter.Shop_Course_Data_Sub_Filter_List.Where(x => x.Course_Type == course_type).FirstOrDefault().Is_Loading_Completed)
                {
                    array_data.status = true;
                }
                else
                {
                    //For Inner Type Filters
                    Shop_Course_Language_Price_Filter? CourseLanguagePrice = Course_DataFilter.Shop_Course_Language_Price_Filter_List.Where(x => x.Course_Type == course_type && x.Language_ID == language_id && x.Payment_Type == course_payment_type).FirstOrDefault();
                    if (CourseLanguagePrice == null)
                    {
                        CourseLanguagePrice = new Shop_Course_Language_Price_Filter(course_type, language_id, course_payment_type);
                        if (language_id != -1 || course_payment_type != -1)
                        {
                            Course_DataFilter.Shop_Course_Language_Price_Filter_List.Add(CourseLanguagePrice);
                        }
                    }
                    else if ((language_id != -1 || course_payment_type != -1))
                    {
                        page_number = CourseLanguagePrice.Page_Number;
                    }
                    // Fetches when the request is unfiltered or the combination still has pages. A
                    // completed combination skips to showing the cached data.
                    if ((language_id == -1 && course_payment_type == -1) || CourseLanguagePrice.Is_Loading_Completed == false)
                    {
                        array_data = API_Manager.Get_Cources(course_type, Sub_Cat_ID, page_number, language_id, course_payment_type);
                        if (array_data.status && array_data.data != null)
                        {
                            // Keeps one course per id, the first one seen. For example, ids 5, 7,
                            // 5 become 5, 7.
                            var distinctIds = (array_data.data as List<Course_Data>)
        .GroupBy(x => x.id)
        .Select(group => group.FirstOrDefault())
        .ToList();
                            if (language_id == -1 && course_payment_type == -1)
                            {
                                // A page that is empty or shorter than the limit ends paging. For
                                // example, limit 20 with 12 courses is the last page. For all
                                // types (0), every sub filter, every combination and the entry are
                                // marked complete. For one type, only that type's sub filter is
                                // marked.
                                if ((array_data.data as List<Course_Data>).Count == 0 || array_data.limit > (array_data.data as List<Course_Data>).Count)
                                {
                                    if (course_type == 0)
                                    {
                                        Course_DataFilter.Shop_Course_Data_Sub_Filter_List.ForEach(x => x.Is_Loading_Completed = true);
                                        Course_DataFilter.Shop_Course_Language_Price_Filter_List.ForEach(x => x.Is_Loading_Completed = true);
                                        Course_DataFilter.Is_Loading_Completed = true;
                                    }
                                    else
                                    {
                                        Course_DataFilter.Shop_Course_Data_Sub_Filter_List.Where(x => x.Course_Type == course_type)
                                            .FirstOrDefault()
                                            .Is_Loading_Completed = true;
                                    }
                                }
                                else if (course_type == 0)
                                {
                                    // A full page moves the entry on to the next page. For
                                    // example, page 2 returning 20 of 20 makes the next request
                                    // page 3. A single type instead stores page_number + 1 on its
                                    // own sub filter.
                                    Course_DataFilter.Page_Number++;
                                }
                                else
                                {
                                    Course_DataFilter.Shop_Course_Data_Sub_Filter_List.Where(x => x.Course_Type == course_type)
                                        .FirstOrDefault()
                                        .Page_Number = page_number + 1;
                                }
                            }
                            else if ((array_data.data as List<Course_Data>).Count == 0 || array_data.limit > (array_data.data as List<Course_Data>).Count)
                            {
                                // Filtered combinations keep their own completion flag and page
                                // number, separate from the unfiltered paging.
                                CourseLanguagePrice.Is_Loading_Completed = true;
                            }
                            else
                            {
                                CourseLanguagePrice.Page_Number++;
                            }
                            if (distinctIds.Count != 0)
                            {
                                // Each new course is tagged with Sub_Cat_ID before it goes into
                                // Shop_Data, because Add_Or_Refresh_Data_In_Book_Displayer selects
                                // cached courses by that id.
                                distinctIds.ToList().ForEach(x =>
                                {
                                    x.sub_cat_id = Sub_Cat_ID;
                                    App.Cache_Management.Shop_Data.Add(x);
                                });
                            }
                        }
                        else
                        {
                            if (Helper.Check_Internet_Connection())
                            {
                                if (array_data.message.ToLower().Contains("logged"))
                                {
                                    MessageBox.Show(array_data.message);
                                    Forced_Log_Out();
                                }
                                // After a failed page request while online, the display area is
                                // cleared, whether or not a logout took place.
                                Display_Area.Children.Clear();
                            }
                            else
                            {
                                MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information");
                            }
                            return;
                        }
                    }
                    else
                    {
                        array_data.status = true;
                    }
                }
            }
            else
            {
                array_data.status = true;
            }

            // True here means the cache now holds whatever should be shown, whether a page was
            // just fetched or paging was already complete.
            if (array_data.status)
            {
                Add_Or_Refresh_Data_In_Book_Displayer(course_type, language_id, course_payment_type);
            }
            else
            {
                if (!Helper.Check_Internet_Connection())
                {
                    MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information");
                }
            }
        }

        /// <summary>
        /// Builds the shown list from all cached Shop_Data for Sub_Cat_ID and applies each active
        /// filter. A nonzero course_type must equal type_id, and a language other than -1 must
        /// equal lang_id. Payment 0 keeps only courses whose course_sp is 0, and any other payment
        /// value keeps only those above 0. For example, with payment 1 a course_sp of "0" is
        /// dropped and "499" is kept.
        /// </summary>
        private void Add_Or_Refresh_Data_In_Book_Displayer(int course_type, int language_id, int course_payment_type)
        {
            Dispatcher.Invoke(() =>
            {
                List<Course_Data> Book_List = new List<Course_Data>();
                App.Cache_Management.Shop_Data
                    .Where(x =>
                    x.sub_cat_id == Sub_Cat_ID
                    && (course_type != 0 ? int.Parse(x.type_id) == course_type : true)
                    && (language_id != -1 ? int.Parse(x.lang_id) == language_id : true)
                    && (course_payment_type != -1 ? (course_payment_type == 0 ? double.Parse(x.course_sp) == 0 : double.Parse(x.course_sp) > 0)
                    : true)).ToList().ForEach(x => Book_List.Add(x));

                // A new viewer gets its click, load-more and remove handlers and the current
                // heading as its Tag, and it replaces every window in Display_Windows. If the
                // first tile's Tag is the same object as Selected_Course_Type, that tile is
                // clicked. Any exception from that step is ignored.
                if (book_List_Viewer == null)
                {
                    book_List_Viewer = new Book_Package_List_Viewer(Book_List, false, false);
                    book_List_Viewer.Book_Click += Book_List_Viewer_Book_Click;
                    book_List_Viewer.Load_More_Data += Book_List_Viewer_Load_More_Data;
                    book_List_Viewer.Remove_Course_From_Library += Book_List_Viewer_Remove_Course_From_Library;

                    Dispatcher.Invoke(() =>
                    {
                        book_List_Viewer.Tag = Page_Heading.Text;
                    });
                    Display_Windows.Clear();
                    Add_And_Manage_Window_and_Tile(book_List_Viewer);
                    if (Grid_Shop_Clicked == true)
                    {
                        Grid_Shop_Clicked = false;
                    }
                    try
                    {
                        if ((Tiles_Area.Children[0] as Button).Tag == Selected_Course_Type)
                        {
                            (Tiles_Area.Children[0] as Button).PerformClick();
                        }
                    }
                    catch { }
                }
                else
                {
                    // The refresh flag set by the filter load makes the next call replace the list
                    // once. After that, load-more calls append through Add_Books.
                    if (Is_Shop_Book_Refreshing_Needed)
                    {
                        book_List_Viewer.Refresh_Books(Book_List);
                        Is_Shop_Book_Refreshing_Needed = false;
                    }
                    else
                        book_List_Viewer.Add_Books(Book_List);
                }
            });
        }

        /// <summary>
        /// Reads the course from the tag of the library item box and asks for confirmation. It then
        /// removes the course on the server using its id and txn_id. On success the course is
        /// deleted from the cache, and My Library is opened again with redirected_from_free_courses
        /// set.
        /// </summary>
        private void Book_List_Viewer_Remove_Course_From_Library(object sender, EventArgs e)
        {
            Course_Data? currentCourse = (sender as My_Course_Item_Box).Tag as Course_Data;
            if (currentCourse == null)
                return;
            if (MessageBox.Show("Do you really want to remove this course from your library?", "Confirmation"
                    , MessageBoxButton.YesNo) == WelneNia.DialogResult.Yes)
            {

                API_Response res = API_Manager.Remove_From_Library(currentCourse.id, currentCourse.txn_id);
                if (res.status)
                {
                    App.Cache_Management.Delete_Course(currentCourse.id);
                    redirected_from_free_courses = true;
                    Grid_My_Library_MouseDown(null, null);
                }
                else
                {
                    if (Helper.Check_Internet_Connection())
                    {
                        if (res.message.ToLower().Contains("logged"))
                        {
                            MessageBox.Show(res.message);
                            Forced_Log_Out();
                        }
                    }
                    else
                        MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information");
                }
            }

        }
        /// <summary>
        /// The viewer's load-more event runs the paging method again. That method takes the next
        /// page number from the cache entries, and because the refresh flag is already cleared, the
        /// new books are appended.
        /// </summary>
        private void Book_List_Viewer_Load_More_Data(object sender, EventArgs e)
        {
            Get_Course_List_With_Filters();

        }

        /// <summary>
        /// Handles a click from a shop Item_Box or a library My_Course_Item_Box whose Tag is a
        /// course. Both set the current book, clear the parent, set the heading, derive
        /// Combo_Course from combo_course_ids and start a loader for the book details. Any other
        /// sender only resets is_Folder_Click.
        /// </summary>
        private void Book_List_Viewer_Book_Click(object sender, EventArgs e)
        {
           
            is_Folder_Click = false;
            Item_Box Current_Cource_From_Shop = sender as Item_Box;
            if (Current_Cource_From_Shop != null && Current_Cource_From_Shop.Tag is Course_Data)
            {
                Recent_Book = Current_Cource_From_Shop.Tag as Course_Data;
                Parent_Book = null;
                ParentID = Recent_Book.id;
                Page_Heading.Text = Recent_Book.title;
                // A non-empty combo_course_ids marks the chosen course as a combo course.
                if (Recent_Book.combo_course_ids != "")
                {
                    Combo_Course=true;
                }
                else
                {
                    Combo_Course=false;
                }
                book_Displayer = null;

                LoadingBackgroundWorker get_book_details_From_Api = new LoadingBackgroundWorker(null)
                {
                    Owner = this
                };
                get_book_details_From_Api.DoWork += Get_Book_Details_From_API_DoWork;
                get_book_details_From_Api.RunWorkerComplete += Get_Book_Details_From_API_RunWorkerComplete;
                get_book_details_From_Api.Show();
            }

            My_Course_Item_Box Current_Cource = sender as My_Course_Item_Box;
            if (Current_Cource != null && Current_Cource.Tag is Course_Data)
            {
                Recent_Book = Current_Cource.Tag as Course_Data;
                Parent_Book = null;
                ParentID = Recent_Book.id;
                Page_Heading.Text = Recent_Book.title;
                if (Recent_Book.combo_course_ids != "")
                {
                    Combo_Course = true;
                }
                else
                {
                    Combo_Course = false;
                }
                book_Displayer = null;
                // Only library courses record their purchase date in App.PurchaseDate. Shop clicks
                // leave it unchanged.
                App.PurchaseDate = Recent_Book.purchase_date;
                LoadingBackgroundWorker get_book_details_From_Api = new LoadingBackgroundWorker(null)
                {
                    Owner = this
                };
                get_book_details_From_Api.DoWork += Get_Book_Details_From_API_DoWork;
                get_book_details_From_Api.RunWorkerComplete += Get_Book_Details_From_API_RunWorkerComplete;
                get_book_details_From_Api.Show();
            }
        }

        private void Get_Book_Details_From_API_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {
        }
    }
}
