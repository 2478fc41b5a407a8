using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WelneNia.Models;
using WelneNia.Partial_View;

namespace WelneNia
{
    /// <summary>
    /// Interaction logic for Dashboard_Window.xaml: course content, adding a free course, the
    /// refresh after a purchase and My Library.
    /// </summary>
    public partial class Dashboard_Window : Window
    {
        #region Course Content

        /// <summary>
        /// Worker of a tile click and of loading more tile content: page type 1, the layer,
        /// subject and topic the dashboard holds.
        /// </summary>
        private void Get_Shop_Coruse_Content_Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            API_Calling_Place = 1;
            Hit_Get_Course_Master_Data_API(this.Current_Layer, this.Selected_Topic_ID, this.Selected_Subject_ID);
            this.Load_Data_To_UI_After_Getting_Shop_Courses();
        }

        /// <summary>
        /// Runs on a worker thread. Asks the server for the content of the selected tile of the
        /// open course at this layer (the subject and topic narrow it) and types the reply through
        /// Convert_Course_Master_Sub_Data_To_Respective_Type. Lock and day-wise fields come with
        /// every reply, so nothing of it is cached. Loading more asks for the next page and adds
        /// it to the list already held; a page shorter than the reply's limit is the last one.
        /// </summary>
        private void Hit_Get_Course_Master_Data_API(int layer, int topicId, int subjectId)
        {
            // No further page is asked for while this one loads.
            Is_Page_Loading_Completed = true;
            Course_Master_Data Previous_Data = Is_Loading_More_Data && Course_Master_Data?.list != null ? Course_Master_Data : null;
            page = Is_Loading_More_Data ? page + 1 : 1;
            API_Response res = API_Manager.Get_Course_Master_Data(int.Parse(Course_Details.course_detail.id), int.Parse(Selected_Tile.id), Selected_Tile.revert_api, layer, subjectId, topicId, page);
            if (!res.status)
            {
                this.Dispatcher.Invoke(() =>
                {
                    if (Helper.Check_Internet_Connection())
                    {
                        // A message containing "logged" means the session ended.
                        if (res.message != null && res.message.ToLower().Contains("logged"))
                        {
                            MessageBox.Show(res.message, "", MessageBoxButton.OK);
                            Forced_Log_Out();
                        }
                    }
                    else
                    {
                        MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information", MessageBoxButton.OK);
                    }
                });
            }
            // A failed reply is converted too: every result field is then null, so nothing old is
            // shown as the new content.
            Convert_Course_Master_Sub_Data_To_Respective_Type(res);
            int Page_Count = Course_Master_Data?.list?.Count ?? 0;
            // Only master lists are paged; a limit of 0 means the reply is not paged.
            Is_Page_Loading_Completed = !res.status || Course_Master_Data?.list == null || res.limit <= 0 || Page_Count < res.limit;
            if (Previous_Data != null)
            {
                if (Course_Master_Data?.list != null)
                {
                    Course_Master_Data.list = Previous_Data.list.Concat(Course_Master_Data.list).ToList();
                }
                else
                {
                    Course_Master_Data = Previous_Data;
                }
            }
        }

        /// <summary>
        /// Puts the converted content into the Book_Details_Viewer property that fits, in the order
        /// Convert_Course_Master_Sub_Data_To_Respective_Type tries the types. A new window gets a
        /// clone of book_Displayer, pushed through Add_And_Manage_Window_and_Tile (or the folder
        /// variant after a folder click); otherwise the content goes into book_Displayer, which is
        /// pushed only when it is not on screen yet (a combo clone). Runs from worker threads.
        /// </summary>
        private void Load_Data_To_UI_After_Getting_Shop_Courses()
        {
            this.Dispatcher.Invoke(() =>
            {
                if (book_Displayer == null)
                    return;
                Book_Details_Viewer Viewer = Is_New_Window ? book_Displayer.Clone() : book_Displayer;
                bool More_Data = Is_Loading_More_Data;
                Is_New_Window = false;
                Is_Loading_More_Data = false;
                try
                {
                    // A list reply that is neither FAQ nor courses leaves both lists set (the only
                    // path where that happens), so it has nothing to show.
                    if (Course_FAQ_List != null && Batch_Course_List != null)
                    {
                        if (!More_Data)
                        {
                            Viewer.Content_Holder.Children.Clear();
                            Viewer.Content_Holder1.Children.Clear();
                        }
                    }
                    else if (Course_Master_Data?.list != null)
                    {
                        Viewer.Course_Master_Data = Course_Master_Data;
                    }
                    else if (Course_FAQ_List != null)
                    {
                        Viewer.Course_FAQ = Course_FAQ_List;
                    }
                    else if (Batch_Course_List != null)
                    {
                        Viewer.Combo_Course_List = Batch_Course_List;
                    }
                    else if (Course_Overview_Data?.description != null)
                    {
                        Viewer.Course_OverView = Course_Overview_Data;
                    }
                    else if (Folder_Data_List != null && (Folder_Data_List.folder_result != null || Folder_Data_List.file_result != null))
                    {
                        Folder_Data_List.folder_result = Folder_Data_List.folder_result ?? new List<FolderResult>();
                        Folder_Data_List.file_result = Folder_Data_List.file_result ?? new List<FileResult>();
                        Viewer.Folder_Data_Details = Folder_Data_List;
                    }
                    else if (!More_Data)
                    {
                        Viewer.Content_Holder.Children.Clear();
                        Viewer.Content_Holder1.Children.Clear();
                    }
                }
                catch { }
                if (More_Data)
                    return;
                // Loading more reads these back from the viewer.
                Viewer.Loaded_With_Tile = this.Selected_Tile;
                Viewer.Page_Loaded_Type = this.API_Calling_Place;
                if (!Display_Area.Children.Contains(Viewer))
                {
                    Viewer.Tag = this.Page_Heading.Text;
                    this.book_Displayer = Viewer;
                    this.Hide_Top_Filters();
                    // At layer 3 the tiles filter the loaded list by type; the page keeps them.
                    if (this.Current_Layer == 3)
                        this.Display_Shop_Course_Tiles();
                    if (is_Folder_Click)
                    {
                        Add_And_Manage_Folder_and_Tile(Viewer);
                    }
                    else
                    {
                        Add_And_Manage_Window_and_Tile(Viewer);
                    }
                }
            });
        }

        #endregion

        #region Add Free Course And Purchase Refresh

        /// <summary>
        /// The course being added; the worker reads only the id.
        /// </summary>
        private Book_Details_Viewer Adding_Course_Viewer = null;
        private string Adding_Course_ID = null;

        /// <summary>
        /// Adds a free course to the user's library on the server. Raised by the viewer's button
        /// (price 0) and by the lock prompts with book_Displayer as sender.
        /// </summary>
        private void Book_Displayer_Add_To_Library_Click(object sender, EventArgs e)
        {
            Adding_Course_Viewer = sender as Book_Details_Viewer ?? book_Displayer;
            if (Adding_Course_Viewer == null)
                return;
            Adding_Course_ID = Adding_Course_Viewer.Course_Details.course_detail.id;
            LoadingBackgroundWorker worker = new LoadingBackgroundWorker() { Owner = this };
            worker.DoWork += Add_Course_To_Library_DoWork;
            worker.RunWorkerComplete += Add_Course_To_Library_RunWorkerComplete;
            worker.ShowDialog();
        }

        private void Add_Course_To_Library_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = API_Manager.Add_Course_To_Library(Adding_Course_ID);
        }

        private void Add_Course_To_Library_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            API_Response res = e.Error == null ? e.Result as API_Response : null;
            if (res != null && res.status)
            {
                MessageBox.Show(string.IsNullOrWhiteSpace(res.message) ? "Course added to your library." : res.message, "Information", MessageBoxButton.OK);
                Purchasing_Or_Adding_Course_Finished_UI_Loading(Adding_Course_Viewer);
                return;
            }
            if (!Helper.Check_Internet_Connection())
            {
                MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information", MessageBoxButton.OK);
                return;
            }
            string message = res == null || string.IsNullOrWhiteSpace(res.message) ? "Something went wrong. Please try again." : res.message;
            MessageBox.Show(message, "Information", MessageBoxButton.OK);
            if (message.ToLower().Contains("logged"))
            {
                Forced_Log_Out();
            }
        }

        /// <summary>
        /// After a payment or an add, nothing is marked on the client: the cached library, course
        /// details, layers and shop lists are dropped, and a course page still open is loaded
        /// again, so is_purchased and the content locks are read from the server
        /// (Get_Cources_Details). When the page is no longer open (the success dialog went to My
        /// Library, or the purchase came from a coupon) the next open of the course reads them.
        /// </summary>
        private void Purchasing_Or_Adding_Course_Finished_UI_Loading(Book_Details_Viewer Viewer)
        {
            App.Cache_Management.Clear_My_Librar_Data();
            App.Cache_Management.Clear_Shop_Data();
            App.Cache_Management.Save_Data_To_Local();
            string Course_ID = Viewer?.Course_Details?.course_detail?.id;
            Func<Window_History, bool> Is_Page_Of_Course = x => x.Display_Window is Book_Details_Viewer Course_Page && Course_Page.Course_Details.course_detail.id == Course_ID;
            if (Course_ID == null || !Display_Windows.Any(Is_Page_Of_Course))
                return;
            // The pages of this course leave the history; one entry stays so the tile click can
            // mark it.
            while (Display_Windows.Count > 1 && Is_Page_Of_Course(Display_Windows.Peek()))
            {
                Display_Windows.Pop();
            }
            Display_Area.Children.Clear();
            Display_Area.Children.Add(Display_Windows.Peek().Display_Window);
            Page_Heading.Text = Viewer.Course_Details.course_detail.title;
            // The course opens again from its top layer, as from the list, not at the layer the
            // purchase was started from.
            Current_Layer = 0;
            if (Recent_Book != null && Recent_Book.id == Course_ID)
            {
                book_Displayer = null;
                LoadingBackgroundWorker worker = new LoadingBackgroundWorker() { Owner = this };
                worker.DoWork += Get_Book_Details_From_API_DoWork;
                worker.RunWorkerComplete += Get_Book_Details_From_API_RunWorkerComplete;
                worker.Show();
            }
            else
            {
                Get_direct_course_details(Course_ID);
            }
        }

        #endregion

        #region My Library

        /// <summary>
        /// Opens My Library: the list is read from the server, split into paid, free and batch
        /// courses, and the first tab shown opens (the free tab after a free course was removed).
        /// </summary>
        private void Grid_My_Library_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Reset_pdf_UI();
            Shop_Course_Search.Visibility = Visibility.Hidden;
            Reset_Menu_Color();
            My_Library.Is_Selected = true;
            Page_Heading.Text = "My Library";
            Hide_Top_Filters();
            Display_Windows.Clear();
            Tiles_Area.Children.Clear();
            GC.Collect();
            Current_Layer = 0;
            Security_Message_Area.Visibility = Visibility.Hidden;
            Grid_Row_Tiles_Area.Height = new GridLength(0);
            LoadingBackgroundWorker worker = new LoadingBackgroundWorker() { Owner = this };
            worker.DoWork += Get_My_Library_From_API_DoWork;
            worker.RunWorkerComplete += Get_My_Library_From_API_RunWorkerComplete;
            worker.Show();
        }

        /// <summary>
        /// Each library course missing from the local database is recorded there, so downloaded
        /// videos have course records to match offline.
        /// </summary>
        private void Get_My_Library_From_API_DoWork(object sender, DoWorkEventArgs e)
        {
            API_Response res = API_Manager.Get_My_Library();
            if (res.status && res.data is List<Course_Data> Library)
            {
                foreach (var item in Library)
                {
                    if (!App.localDatabase.IfLibraryDataExist(App.User_ID, item.id))
                    {
                        App.localDatabase.Insert_Course_Data(App.User_ID, item.id, item.expiry_date, item.purchase_date, item.validity, item.is_purchased, item.title);
                    }
                }
            }
            e.Result = res;
        }

        private void Get_My_Library_From_API_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            API_Response res = e.Error == null ? e.Result as API_Response : null;
            if (res == null || !res.status)
            {
                if (!Helper.Check_Internet_Connection())
                {
                    if (!App.Offline_Application)
                        MessageBox.Show("Internet connection is lost. Please check your internet connection and try again.", "Information", MessageBoxButton.OK);
                    return;
                }
                if (res != null && res.message != null && res.message.ToLower().Contains("logged"))
                {
                    MessageBox.Show(res.message, "", MessageBoxButton.OK);
                    Forced_Log_Out();
                    return;
                }
            }
            // Any other failure shows an empty library.
            My_Library_Data = (res?.status == true ? res.data as List<Course_Data> : null) ?? new List<Course_Data>();
            // Cached details of the library's courses may predate a purchase, an extension or an
            // expiry, so a course opened from here reads its state from the server again.
            App.Cache_Management.Clear_My_Librar_Data();
            Differentiate_Free_Paid_and_Paid_Course();
            // App 531 has no paid and free tabs; the menu flags hide the others.
            bool Show_Paid = App.clientdetails.appid != "531" && Bottom_menu?.is_paid_course != "0";
            bool Show_Free = App.clientdetails.appid != "531" && Bottom_menu?.is_free_course != "0";
            bool Show_Batch = Bottom_menu?.batch_course != "0";
            Paid_Cources.Visibility = Show_Paid ? Visibility.Visible : Visibility.Collapsed;
            Free_Cources.Visibility = Show_Free ? Visibility.Visible : Visibility.Collapsed;
            Batch_Cources.Visibility = Show_Batch ? Visibility.Visible : Visibility.Collapsed;
            if (redirected_from_free_courses && Show_Free)
            {
                Free_Cources_Click(null, null);
            }
            else if (Show_Paid)
            {
                Paid_Cources_Click(null, null);
            }
            else if (Show_Free)
            {
                Free_Cources_Click(null, null);
            }
            else
            {
                Batch_Cources_Click(null, null);
            }
            redirected_from_free_courses = false;
        }

        #endregion

        /// <summary>
        /// Reads the user's offline video status again from the local database, as the
        /// constructors do once the database is open.
        /// </summary>
        private void Load_Offline_Video_Status_Data()
        {
            App.localDatabase?.Get_Offline_Video_Count_By_User_ID(App.User_ID);
        }
    }
}
