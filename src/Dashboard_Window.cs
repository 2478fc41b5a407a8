/*
 * Handles the course dashboard's tile bar, the content lists shown under it, and opening
 * downloaded notes and test answers in modal windows. Clicking a tile either filters the
 * already-loaded Course_Master_Data in place or starts a LoadingBackgroundWorker whose DoWork
 * calls the API. The worker then sorts the response into one of several typed fields and pushes
 * the result to the UI through the Dispatcher. Shared fields carry state between these steps:
 * Current_Layer, Selected_Tile, isSubjectTopicSkip, firsttime, page, Is_Loading_More_Data and
 * Is_New_Window.
 */
using BoxedAppSDK;
using Emoji.Wpf;
using Microsoft.Win32;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using WelneNia;
using WelneNia.Models;
using WelneNia.Partial_View;
using WinForms = global::System.Windows.Forms;

namespace WelneNia
{
    public partial class Dashboard_Window : Window, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Opens the answer view for the selected test folder: it builds a parameter table,
        /// serializes it to JSON, encrypts it into the data query string and shows the result
        /// window as a modal dialog.
        /// </summary>
        private void Test_Series_Folder_Controls_View_Answers(object sender, EventArgs e)
        {
            FileResult currentdata = this.Current_Selected_folder;
            string state = "0";

            // first_attempt is "1" only when the folder's state is exactly an empty string. All
            // three other outcomes, including falling through every test, leave it "0". When state
            // is non-empty, end_date must parse as a long, and is_reattempt must too unless the
            // end date has already passed.
            if (currentdata.state == "")
            {
                state = "1";
            }
            else if (App.Server_Time.ToUnixTimeSeconds() > long.Parse(currentdata.end_date))
            {
                state = "0";
            }
            else if (long.Parse(currentdata.is_reattempt) > 0)
            {
                state = "0";
            }

            // Blank lang falls back to "1" and blank state to "0". first_attempt carries the value
            // computed above, not the raw state.
            Hashtable data = new Hashtable()
            {
                { "jwt" , Properties.Settings.Default.CST_ID },
                { "user_id" , User_Profile_Details.id },
                { "course_id" , Course_Details.course_detail.id },
                { "test_id" , this.Current_Selected_folder.id },
                { "lang" , string.IsNullOrWhiteSpace(this.Current_Selected_folder.lang_used) ? "1" : this.Current_Selected_folder.lang_used },
                { "state" , string.IsNullOrWhiteSpace(this.Current_Selected_folder.state) ? "0" : this.Current_Selected_folder.state },
                { "test_type" , this.Current_Selected_folder.test_type },
                { "first_attempt", state },
            };
            Create_Test_Window win = new Create_Test_Window(API_Manager.BASE_WEB_URL + "web/LiveTest/learn_result_window?data=" + Crypto.AES_ENCRYPT_FOR_PAYMENT(JsonConvert.SerializeObject(data)))
            {
                Topmost = true,
            };
            // The dashboard gives up Topmost while the dialog is open so the dialog stays in
            // front. It takes Topmost back after ShowDialog returns.
            this.Topmost = false;
            win.Owner = this;
            win.ShowDialog();
            this.Topmost = true;
        }

        /// <summary>
        /// Runs on a background worker thread, so every change to UI elements below is marshalled
        /// through Dispatcher.Invoke.
        /// </summary>
        private void Change_Layer_Data_From_API_DoWork(object sender, DoWorkEventArgs e)
        {
            // Load_pdf_data_after_getting later copies this value into the new viewer's
            // Page_Loaded_Type.
            API_Calling_Place = 2;
            Hit_Get_Course_Master_Data_API(this.Current_Layer, this.Selected_Topic_ID, this.Selected_Subject_ID);
            // The tile bar is emptied and collapsed on every layer except 3, which is the layer
            // where tiles filter content in place.
            if (this.Current_Layer != 3)
            {
                this.Dispatcher.Invoke(() =>
                {
                    this.Tiles_Area.Children.Clear();
                    this.Grid_Row_Tiles_Area.Height = new GridLength(0);
                });
            }
            this.Load_Data_To_UI_After_Getting_Shop_Courses();
        }
        /// <summary>
        /// Fills NewPdfDataList from the response. A payload that doesn't fit the list type is
        /// swallowed and leaves the previous list untouched.
        /// </summary>
        private void Convert_pdf_data(API_Response res)
        {
            try
            {
                NewPdfDataList = JsonConvert.DeserializeObject<List<NewPdfData>>(res.data.ToString());
            }
            catch { }
        }
        /// <summary>
        /// Guesses the shape of res.data by trying five target types in a fixed order. Each try
        /// round-trips the data through JSON and then checks marker fields, so an object that
        /// deserializes without error but lacks those fields is still rejected. Each successful
        /// branch nulls the other four fields so later code can tell the shape from which field is
        /// non-null.
        /// </summary>
        private void Convert_Course_Master_Sub_Data_To_Respective_Type(API_Response res)
        {
            try
            {
                //Convert it to Master data, if not convert it to any other object
                Course_Master_Data = JsonConvert.DeserializeObject<Course_Master_Data>(JsonConvert.SerializeObject(res.data));
                // A master response must carry both layer and list. Anything else falls through to
                // the FAQ attempt.
                if (Course_Master_Data.layer == null || Course_Master_Data.list == null)
                {
                    throw new Exception("Other Object");
                }
                Course_FAQ_List = null;
                Course_Overview_Data = null;
                Batch_Course_List = null;
                Folder_Data_List = null;

            }
            catch
            {
                try
                {
                    Course_FAQ_List = JsonConvert.DeserializeObject<List<Course_FAQ_Data>>(JsonConvert.SerializeObject(res.data));
                    if (Course_FAQ_List != null)
                    {
                        // Only the first element is checked. For example, an array whose first
                        // item has title and id but no question fails here and is then accepted as
                        // a batch course list.
                        if (Course_FAQ_List.Count <= 0 || Course_FAQ_List[0].question == null || Course_FAQ_List[0].description == null)
                        {
                            throw new Exception("Other Object");
                        }
                    }
                    else { throw new Exception("Other Object"); }
                    Course_Master_Data = null;
                    Course_Overview_Data = null;
                    Batch_Course_List = null;
                    Folder_Data_List = null;
                }
                catch
                {
                    try
                    {
                        Batch_Course_List = JsonConvert.DeserializeObject<List<Course_Data>>(JsonConvert.SerializeObject(res.data));
                        if (Batch_Course_List != null)
                        {
                            if (Batch_Course_List.Count <= 0 || string.IsNullOrWhiteSpace(Batch_Course_List[0].title) || string.IsNullOrWhiteSpace(Batch_Course_List[0].id))
                            {
                                throw new Exception("Other Object");
                            }
                        }
                        else
                        {
                            throw new Exception("Other Object");
                        }
                        Course_Master_Data = null;
                        Course_FAQ_List = null;
                        Course_Overview_Data = null;
                        Folder_Data_List = null;
                    }
                    catch
                    {
                        try
                        {
                            // Only the description field marks an overview. An object without it
                            // goes on to the folder attempt.
                            Course_Overview_Data = JsonConvert.DeserializeObject<Course_Overview_Data>(JsonConvert.SerializeObject(res.data));
                            if (Course_Overview_Data.description == null)
                            {
                                throw new Exception("Other Object");
                            }
                            Course_Master_Data = null;
                            Course_FAQ_List = null;
                            Batch_Course_List = null;
                            Folder_Data_List = null;
                        }
                        catch
                        {
                            try
                            {
                                // Last fallback with no marker check: any payload that
                                // deserializes as Folder_data is accepted here.
                                Folder_Data_List = JsonConvert.DeserializeObject<Folder_data>(JsonConvert.SerializeObject(res.data));
                                Course_Master_Data = null;
                                Course_FAQ_List = null;
                                Batch_Course_List = null;
                                Course_Overview_Data = null;
                            }
                            catch
                            {
                                // Reached only when every shape fails. Course_Master_Data may
                                // still hold the object built in the first attempt, so its list is
                                // dropped to keep stale content from showing.
                                if (Course_Master_Data != null)
                                {
                                    Course_Master_Data.list = null;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Hands the content viewer a new master object with the current layer and the given
        /// filtered list. Course_Master_Data must be non-null when this runs.
        /// </summary>
        private void Display_Layer_User_Control(List<Shop_Course_Content> shop_Course_Contents)
        {
            this.Dispatcher.Invoke(() =>
            {
                book_Displayer.Course_Master_Data = new Course_Master_Data()
                {
                    layer = Course_Master_Data.layer,
                    list = shop_Course_Contents,
                };
            });
        }

        /// <summary>
        /// Completion handler for the notes/PDF download. It closes the progress window and picks a
        /// viewer by looking at the link. The viewer then runs modally on the UI thread, and
        /// Temp_PDF_File_Path is deleted afterwards.
        /// </summary>
        async void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            this.Dispatcher.Invoke(() =>
            {
                // Captured before any dialog opens, because the content-type-0 branch below needs
                // the stream that was selected when the download started.
                var CurrentData = this.Current_Selected_Stream;
                PDF_Downloader_And_Displayer.Close();
                // On a cancelled or failed download, the partial temp file is removed and nothing
                // is shown.
                if (e.Cancelled || e.Error != null)
                {
                    try { File.Delete(Temp_PDF_File_Path); } catch { }
                    return;
                }
                // The file is read as text on every successful path, but only the non-PDF branch
                // uses the text.
                string html = File.ReadAllText(Temp_PDF_File_Path);
                // A link containing ".pdf" opens in the web viewer with "#toolbar=0" appended. Any
                // other link is treated as HTML notes, and the file's text is passed straight to
                // Html_Notes_Viewer.
                if (PDF_Downloading_Link.Contains(".pdf"))
                {
                    if (chat_Save_PDF)
                    {
                        // A PDF opened from chat is never downloadable, and it has no course item
                        // (a live class opened from the Live Classes tab has none selected).
                        // Otherwise the flag comes from the selected stream when content_type is
                        // "0" and from the selected folder for other content types.
                        Web_Link_Viewer _Viewer = new Web_Link_Viewer(this.Recent_Resource_Name, PDF_Downloading_Link + "#toolbar=0", false);

                        _Viewer.Topmost = true;
                        _Viewer.Owner = this;
                        // Current_Open_Window points at the modal viewer for as long as it is open
                        // and is cleared when ShowDialog returns.
                        Current_Open_Window = _Viewer;
                        _Viewer.ShowDialog();
                        Current_Open_Window = null;
                    }
                    else
                    {
                        // For content_type "0" the download flag and item come from the captured
                        // stream; for other content types they come from the selected folder.
                        if (this.Course_Details.course_detail.content_type == "0")
                        {
                            Web_Link_Viewer _Viewer = new Web_Link_Viewer(this.Recent_Resource_Name, PDF_Downloading_Link + "#toolbar=0", CurrentData.is_download == "1" ? true : false, CurrentData, this.Course_Details);

                            _Viewer.Topmost = true;
                            _Viewer.Owner = this;
                            Current_Open_Window = _Viewer;
                            Current_Open_Window = _Viewer;
                            _Viewer.ShowDialog();
                            Current_Open_Window = null;
                        }
                        else
                        {
                            Web_Link_Viewer _Viewer = new Web_Link_Viewer(this.Recent_Resource_Name, PDF_Downloading_Link + "#toolbar=0", this.Current_Selected_folder.is_download == "1" ? true : false, this.Current_Selected_folder, this.Course_Details);

                            _Viewer.Topmost = true;
                            _Viewer.Owner = this;
                            Current_Open_Window = _Viewer;
                            _Viewer.ShowDialog();
                            Current_Open_Window = null;
                        }
                    }
                }
                else
                {
                    Html_Notes_Viewer _Viewer = new Html_Notes_Viewer(this.Recent_Resource_Name, html);
                    _Viewer.Topmost = true;
                    _Viewer.Owner = this;
                    Current_Open_Window = _Viewer;
                    _Viewer.ShowDialog();
                    Current_Open_Window = null;
                }
                // Runs only after the viewer has closed, so the viewer has finished with the file
                // before it is deleted.
                try { File.Delete(Temp_PDF_File_Path); } catch { }
            });
        }
        /// <summary>
        /// Forwards download progress to the progress window on the UI thread. Zero percent updates
        /// are ignored, and nothing happens once the window reference is null.
        /// </summary>
        void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (PDF_Downloader_And_Displayer != null)
            {
                if (e.ProgressPercentage > 0)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        PDF_Downloader_And_Displayer.Progress = e.ProgressPercentage;
                    });
                }
            }
        }

        /// <summary>
        /// Rebuilds the tile bar from Course_Details.tiles, deciding for each tile whether to show
        /// it based on purchase state, layer, content type and the first tile's revert_api. It also
        /// resets isSubjectTopicSkip and firsttime, which the click handler reads.
        /// </summary>
        private void Display_Shop_Course_Tiles()
        {
            isSubjectTopicSkip = false;
            firsttime = 0;
            this.Tiles_Area.Children.Clear();
            // The extra "All" button has no Tag. In the click handler it fails the Tile type check
            // and so shows the whole unfiltered list.
            if (App.clientdetails.appid != "110")
            {
                if (this.Course_Details.course_detail.is_purchased == "1" && this.Current_Layer == 3)
                {
                    var AllBTN = new Button()
                    {
                        Content = "All",
                        Style = this.FindResource("Tile_Button_Style") as Style,
                        BorderThickness = new Thickness(1)
                    };
                    AllBTN.Click += this.Shop_Course_Tile_Button_Click;
                    AllBTN.Cursor = Cursors.Hand;
                    this.Tiles_Area.Children.Add(AllBTN);
                }
            }
            foreach (WelneNia.Models.Tile tile in Course_Details.tiles)
            {
                if (Course_Details.course_detail.is_purchased == "1")
                {
                    if (this.Current_Layer != 3)
                    {
                        if (Course_Details.course_detail.content_type == "0")
                        {
                            // Reads the part after the first '#' in the first tile's revert_api.
                            // That string must contain a '#' followed by an integer. For example,
                            // "x#3" with no line break leaves only tiles whose type contains
                            // "course_combo".
                            if (int.Parse(Course_Details.tiles[0].revert_api.Split('#')[1]) == 3 && !Course_Details.tiles[0].revert_api.Contains("\r\n"))
                            {
                                if (!tile.type.ToLower().Contains("course_combo"))
                                    continue;
                            }
                            else if (int.Parse(Course_Details.tiles[0].revert_api.Split('#')[1]) == 3 && Course_Details.tiles[0].revert_api.Contains("\r\n"))
                            {
                                // When the layer marker is 3 and revert_api spans lines, the flag
                                // tells the click handler to switch to layer 3 and filter in
                                // place. Overview tiles are hidden in this case.
                                isSubjectTopicSkip = true;
                                if (tile.type.ToLower().Contains("overview"))
                                    continue;

                            }
                            else if (App.same_content_view == "1")
                            {
                                // With same_content_view set to "1", content tiles are hidden but
                                // every other tile type stays.
                                if (tile.type.ToLower().Contains("content"))
                                    continue;
                            }
                            else
                            if (!(tile.type.ToLower().Contains("content")
                                || tile.type.ToLower().Contains("overview")
                                || tile.type.ToLower().Contains("chat")
                                || tile.type.ToLower().Contains("faq")
                                || tile.type.ToLower().Contains("folder")
                                || (Course_Details.course_detail.content_type == "0" ? tile.type.ToLower().Contains("course_combo") : tile.type.ToLower().Contains("dd"))
                                ))
                                continue;
                        }
                        else
                        {
                            if (!((Course_Details.course_detail.content_type == "0"
                                  ? tile.type.ToLower().Contains("combo")
                                  : tile.type.ToLower().Contains("combo"))
                                  || tile.type.ToLower().Contains("overview")
                                  || tile.type.ToLower().Contains("faq")
                                  || tile.type.ToLower().Contains("folder")
                                  || tile.type.ToLower().Contains("video")
                                  || tile.type.ToLower().Contains("pdf")
                                  || tile.type.ToLower().Contains("chat")))
                                continue;
                        }
                    }
                    else
                    {
                        // At layer 3, for a purchased course, content, overview, combo, FAQ and
                        // folder tiles are hidden, so only the content-type tiles that filter the
                        // loaded list remain.
                        if (tile.type.ToLower().Contains("content")
                            || tile.type.ToLower().Contains("overview")
                            || tile.type.ToLower().Contains("combo")
                            || tile.type.ToLower().Contains("faq"))
                            continue;

                        if (tile.type.ToLower().Contains("folder"))
                            continue;
                    }
                }
                else
                {
                    // Non-purchased courses use the same rules as purchased ones outside layer 3,
                    // whatever the current layer.
                    if (Course_Details.course_detail.content_type == "0")
                    {
                        if (int.Parse(Course_Details.tiles[0].revert_api.Split('#')[1]) == 3 && !Course_Details.tiles[0].revert_api.Contains("\r\n"))
                        {
                            if (!tile.type.ToLower().Contains("course_combo"))
                                continue;
                        }
                        else if (int.Parse(Course_Details.tiles[0].revert_api.Split('#')[1]) == 3 && Course_Details.tiles[0].revert_api.Contains("\r\n"))
                        {
                            isSubjectTopicSkip = true;
                            if (tile.type.ToLower().Contains("overview"))
                                continue;

                        }
                        else if (App.same_content_view == "1")
                        {
                            if (tile.type.ToLower().Contains("content"))
                                continue;
                        }
                        else
                        if (!(tile.type.ToLower().Contains("content")
                            || tile.type.ToLower().Contains("overview")
                            || tile.type.ToLower().Contains("chat")
                            || tile.type.ToLower().Contains("faq")
                            || tile.type.ToLower().Contains("folder")
                            || (Course_Details.course_detail.content_type == "0" ? tile.type.ToLower().Contains("course_combo") : tile.type.ToLower().Contains("dd"))
                            ))
                            continue;
                    }
                    else
                    {
                        if (!((Course_Details.course_detail.content_type == "0"
                                  ? tile.type.ToLower().Contains("combo")
                                  : tile.type.ToLower().Contains("combo"))
                                  || tile.type.ToLower().Contains("overview")
                                  || tile.type.ToLower().Contains("faq")
                                  || tile.type.ToLower().Contains("folder")
                                  || tile.type.ToLower().Contains("video")
                                  || tile.type.ToLower().Contains("pdf")
                                  || tile.type.ToLower().Contains("chat")))
                            continue;
                    }
                }

                // The Tile itself is kept in Tag. The click handler compares it by reference to
                // tell a repeat click from a new one.
                Button b = new Button()
                {
                    Tag = tile,
                    Content = tile.tile_name,
                    Cursor = Cursors.Hand,
                    Style = this.FindResource("Tile_Button_Style") as Style,
                };
                b.Click += this.Shop_Course_Tile_Button_Click;


                this.Tiles_Area.Children.Add(b);
            }

            // Set height to the Area accordingly
            this.Grid_Row_Tiles_Area.Height = this.Tiles_Area.Children.Count > 0 ? new GridLength(40) : new GridLength(0);
            // When same_content_view is on, the row for a purchased course at layer 3 is collapsed
            // even if buttons were added.
            if (App.same_content_view == "1" && this.Course_Details.course_detail.is_purchased == "1" && this.Current_Layer == 3)
            {
                this.Grid_Row_Tiles_Area.Height = new GridLength(0);
            }
        }
        /// <summary>
        /// Handles clicks on every tile button, including "All". A tile that is new, or any click
        /// after Book_Refreshed, either filters the loaded list in place or starts a loading
        /// worker. A repeat click only restores the combo search bar.
        /// </summary>
        private void Shop_Course_Tile_Button_Click(object sender, RoutedEventArgs e)
        {
            this.back_button = false;
            Shop_ComboCourse_Search.Visibility = Visibility.Collapsed;
            if (sender is Button)
            {
                // Tag is compared by reference, so clicking the highlighted tile again does
                // nothing unless Book_Refreshed is set.
                if (!ReferenceEquals(this.Selected_Tile, (sender as Button).Tag) || this.Book_Refreshed)
                {
                    this.Reset_Tile();
                    var SelectedButton = sender as Button;
                    // Every button is first reset to a border of 1, then the chosen one gets 0,
                    // which marks it as selected.
                    SelectedButton.BorderThickness = new Thickness(0);
                    this.Selected_Tile = SelectedButton.Tag as WelneNia.Models.Tile;
                    // In-place filtering happens at layer 3, or in subject/topic skip mode when
                    // the tile's own marker isn't 3, or when it is 3 and a load has already
                    // happened (firsttime not 0). For "All", Selected_Tile is null, but the
                    // layer-3 test short-circuits before revert_api is read.
                    if (this.Current_Layer == 3 || ((isSubjectTopicSkip && int.Parse(Selected_Tile.revert_api.Split('#')[1]) != 3) || ((isSubjectTopicSkip && int.Parse(Selected_Tile.revert_api.Split('#')[1]) == 3 && firsttime != 0))))
                    {
                        if (isSubjectTopicSkip)
                        {
                            this.Current_Layer = 3;
                        }
                        if (SelectedButton.Tag is WelneNia.Models.Tile)
                        {
                            WelneNia.Models.Tile tile_button_tag = SelectedButton.Tag as WelneNia.Models.Tile;
                            switch (tile_button_tag.type.ToLower())
                            {
                                case "pdf":

                                    // Each case keeps the list items whose file_type equals the
                                    // code paired with that tile type. A tile type not listed here
                                    // leaves the display unchanged.
                                    this.Display_Layer_User_Control(Course_Master_Data.list.Where(x => x.file_type == "1").ToList<Shop_Course_Content>());
                                    break;

                                case "video":
                                    // Video items must also belong to this tile: the item's
                                    // payload.tile_id has to match the tile id.
                                    this.Display_Layer_User_Control(Course_Master_Data.list.Where(x => (x.file_type == "3" || x.file_type == "10") && x.payload.tile_id == tile_button_tag.id).ToList<Shop_Course_Content>());
                                    break;

                                case "test":
                                    this.Display_Layer_User_Control(Course_Master_Data.list.Where(x => x.file_type == "t").ToList<Shop_Course_Content>());
                                    break;

                                case "subjective":
                                    this.Display_Layer_User_Control(Course_Master_Data.list.Where(x => x.file_type == "st").ToList<Shop_Course_Content>());
                                    break;

                                case "image":
                                    this.Display_Layer_User_Control(Course_Master_Data.list.Where(x => x.file_type == "6").ToList<Shop_Course_Content>());
                                    break;

                                case "concept":
                                    this.Display_Layer_User_Control(Course_Master_Data.list.Where(x => x.file_type == "7").ToList<Shop_Course_Content>());
                                    break;

                                case "audio":
                                    this.Display_Layer_User_Control(Course_Master_Data.list.Where(x => x.file_type == "13").ToList<Shop_Course_Content>());
                                    break;

                                case "link":
                                    // Link tiles split on the tile's display name: a name
                                    // containing "web" keeps file_type "11" and any other name
                                    // keeps "8".
                                    if (tile_button_tag.tile_name.ToLower().Contains("web"))
                                    {
                                        this.Display_Layer_User_Control(Course_Master_Data.list.Where(x => x.file_type == "11").ToList<Shop_Course_Content>());
                                    }
                                    else
                                    {
                                        this.Display_Layer_User_Control(Course_Master_Data.list.Where(x => x.file_type == "8").ToList<Shop_Course_Content>());
                                    }
                                    break;

                                case "content":
                                    this.Display_Layer_User_Control(Course_Master_Data.list);
                                    break;

                                default:
                                    break;
                            }
                        }
                        else
                        {
                            this.Display_Layer_User_Control(Course_Master_Data.list);
                        }
                        return;
                    }
                    // Marks that one API load has happened, so in skip mode a later click on a
                    // layer-3 tile filters in place instead of loading again.
                    firsttime = 1;
                    // Display_Windows must hold at least one entry, or First() throws.
                    Display_Windows.First().Selected_Tile = Selected_Tile;
                    //Check for chat click

                    if (this.Selected_Tile.type.ToLower().Contains("chat"))
                    {

                        this.Back_Button.Visibility = Visibility.Visible;
                        this.Display_Area.Children.Clear();
                        Chat_section chat_section = new Chat_section(
                            User_Profile_Details.name
                            , User_Profile_Details.mobile
                            , this.Course_Details.course_detail.id
                            , App.User_ID
                            , this.Selected_Tile);
                        this.Display_Area.Children.Add(chat_section);

                    }
                    else if (this.Selected_Tile.type.ToLower().Contains("course_combo"))
                    {
                        // A combo tile restarts the search at page one with an empty query and a
                        // cloned displayer before loading in the background.
                        Shop_ComboCourse_Search.Visibility = Visibility.Visible;
                        Course_Cobmo_Search_Composer.Text = "";
                        App.combocourse_PageNo = 1;
                        this.Shop_CourseCombo_Search_String = "";
                        this.book_Displayer = this.book_Displayer.Clone();
                        page = 1;
                        is_Folder_Click = false;
                        LoadingBackgroundWorker loading_Form = new LoadingBackgroundWorker()
                        {
                            Owner = Window.GetWindow(this)
                        };
                        loading_Form.DoWork += this.Get_Course_Combo_Worker_DoWork;
                        loading_Form.RunWorkerComplete += this.Get_Course_Combo_Worker_RunWorkerComplete;
                        loading_Form.Show();
                    }
                    else
                    {
                        if (this.Selected_Tile.type.ToLower().Contains("folder"))
                        {
                            is_Folder_Click = true;
                        }
                        // Any other tile loads from the top: subject, topic and layer are reset to
                        // 0 before the content worker runs.
                        this.Selected_Subject_ID = 0;
                        this.Selected_Topic_ID = 0;
                        this.Current_Layer = 0;

                        LoadingBackgroundWorker loading_Form = new LoadingBackgroundWorker()
                        {
                            Owner = Window.GetWindow(this)
                        };
                        loading_Form.DoWork += this.Get_Shop_Coruse_Content_Worker_DoWork;
                        loading_Form.RunWorkerComplete += this.Get_Shop_Coruse_Content_Worker_RunWorkerComplete;
                        loading_Form.Show();
                    }
                }
                else
                {
                    // Repeat click on the same tile: only the combo search bar visibility and its
                    // text are restored.
                    if (this.Selected_Tile != null && this.Selected_Tile.type.ToLower().Contains("course_combo"))
                    {
                        Shop_ComboCourse_Search.Visibility = Visibility.Visible;
                    }
                    Course_Cobmo_Search_Composer.Text = "";

                }
            }
        }

        private void Get_Course_Combo_Worker_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        /// <summary>
        /// Background step for combo lists. It requests page `page` of the combo courses for
        /// Recent_Book filtered by Shop_CourseCombo_Search_String, sorts the response into the
        /// typed fields and refreshes the UI. The response or the thrown exception is stored in
        /// e.Result.
        /// </summary>
        private void Get_Course_Combo_Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                API_Response res = new API_Response()
                {
                    status = false,
                };
                res = API_Manager.Get_Combo_Course_List(Recent_Book.id, page, Shop_CourseCombo_Search_String);
                // A null response leaves every typed field and the UI as they were.
                if (res != null)
                {
                    Convert_Course_Master_Sub_Data_To_Respective_Type(res);
                    this.Load_Data_To_UI_After_Getting_Shop_Courses();
                }
                e.Result = res;
            }
            catch (Exception ex)
            {


                e.Result = ex;
            }
        }

        /// <summary>
        /// Loads the next combo page. Both page counters move together, and Is_Loading_More_Data
        /// stops Load_pdf_data_after_getting from replacing the viewer.
        /// </summary>
        private void Book_Displayer_Load_More_Course_Combo_Data(object sender, EventArgs e)
        {
            try
            {
                App.combocourse_PageNo++;
                page++;
                // The next page is added to the list on screen; an empty last page clears nothing.
                Is_Loading_More_Data = true;
                LoadingBackgroundWorker loading_Form = new LoadingBackgroundWorker()
                {
                    Owner = Window.GetWindow(this)
                };
                loading_Form.DoWork += this.Get_Course_Combo_Worker_DoWork;
                loading_Form.RunWorkerComplete += this.Get_Course_Combo_Worker_RunWorkerComplete;
                loading_Form.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message, "", MessageBoxButton.OK);
            }
        }
        /// <summary>
        /// Enter in the search box runs the search; other keys are passed through.
        /// </summary>
        void Course_Cobmo_Search_Composer_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.Search_Combo_Course();
            }
        }

        /// <summary>
        /// Shows the clear button while the box holds text.
        /// </summary>
        void Course_Cobmo_Search_Composer_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!String.IsNullOrWhiteSpace(Course_Cobmo_Search_Composer.Text))
            {
                clear_Btn.Visibility = Visibility.Visible;
            }
            else
            {
                clear_Btn.Visibility = Visibility.Collapsed;
                // Emptying the box reloads the unfiltered combo list from page one, just as the
                // clear button does.
                clear_Btn_MouseDown(null, null);
            }
        }

        void Combo_Search_Btn_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        void Combo_Search_Btn_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        void Combo_Search_Btn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Search_Combo_Course();
        }

        /// <summary>
        /// Resets the combo search to an empty query at page one with a cloned displayer, then
        /// reloads in the background. Any failure while starting is swallowed.
        /// </summary>
        void clear_Btn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Shop_ComboCourse_Search.Visibility = Visibility.Visible;
                Course_Cobmo_Search_Composer.Text = "";
                App.combocourse_PageNo = 1;
                this.Shop_CourseCombo_Search_String = "";
                this.book_Displayer = this.book_Displayer.Clone();
                page = 1;
                is_Folder_Click = false;
                LoadingBackgroundWorker loading_Form = new LoadingBackgroundWorker()
                {
                    Owner = Window.GetWindow(this)
                };
                loading_Form.DoWork += this.Get_Course_Combo_Worker_DoWork;
                loading_Form.RunWorkerComplete += this.Get_Course_Combo_Worker_RunWorkerComplete;
                loading_Form.Show();
            }
            catch
            { }


        }
        /// <summary>
        /// Starts a combo search with the box's text from page one. A blank query returns early,
        /// and the worker window is shown modally, unlike the other loads here.
        /// </summary>
        private void Search_Combo_Course()
        {
            if (String.IsNullOrWhiteSpace(Course_Cobmo_Search_Composer.Text)) return;
            Shop_ComboCourse_Search.Visibility = Visibility.Visible;
            App.combocourse_PageNo = 1;
            this.book_Displayer = this.book_Displayer.Clone();
            page = 1;
            is_Folder_Click = false;
            Shop_CourseCombo_Search_String = Course_Cobmo_Search_Composer.Text;
            this.Page_Heading.Text = this.Recent_Book.title;
            LoadingBackgroundWorker loading_Form = new LoadingBackgroundWorker()
            {

                Owner = this
            };
            loading_Form.DoWork += this.Get_Course_Combo_Worker_DoWork;
            loading_Form.RunWorkerComplete += this.Get_Course_Combo_Worker_RunWorkerComplete;
            loading_Form.ShowDialog();
        }
        /// <summary>
        /// Gives every button in the tile bar a border of 1, which clears the selection mark.
        /// </summary>
        private void Reset_Tile()
        {

            foreach (var Child_Button in this.Tiles_Area.Children)
            {
                if (Child_Button is Button)
                {
                    (Child_Button as Button).BorderThickness = new Thickness(1);
                }
            }
        }

        private void Get_Shop_Coruse_Content_Worker_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {

        }
        /// <summary>
        /// Places the PDF list viewer on screen on the UI thread. A clone of book_Displayer1
        /// receives NewPdfDataList when it is non-null, but it is kept only for a first load, not
        /// for a load-more.
        /// </summary>
        void Load_pdf_data_after_getting()
        {
            this.Dispatcher.Invoke(() =>
            {
                Book_Details_Viewer newWindo = this.book_Displayer1.Clone();
                if (NewPdfDataList != null)
                {
                    newWindo.pdfListData = NewPdfDataList;
                }
                if (!Is_Loading_More_Data)
                {
                    // Is_New_Window is cleared after one use, so only the first completed load
                    // after it is set swaps in the new viewer.
                    if (Is_New_Window)
                    {
                        newWindo.Loaded_With_Tile = this.Selected_Tile;
                        newWindo.Page_Loaded_Type = this.API_Calling_Place;
                        newWindo.Tag = this.Page_Heading.Text;
                        this.book_Displayer1 = newWindo;
                        Is_New_Window = false;

                        // For content_type "0" the PDF area is shown only when App.pdf_click is
                        // set. Other content types always switch from the normal grid to the PDF
                        // area.
                        if (Course_Details.course_detail.content_type == "0")
                        {
                            if (App.pdf_click)
                            {
                                Normal_grid.Visibility = Visibility.Collapsed;
                                Page_Heading_pdf.Text = "PDFs";
                                Display_Area_pdf.Visibility = Visibility.Visible;
                                Display_Area_pdf_border.Children.Clear();
                                Display_Area_pdf_border.Children.Add(newWindo);
                            }
                        }
                        else
                        {
                            Normal_grid.Visibility = Visibility.Collapsed;
                            Page_Heading_pdf.Text = "PDFs";
                            Display_Area_pdf.Visibility = Visibility.Visible;
                            Display_Area_pdf_border.Children.Clear();
                            Display_Area_pdf_border.Children.Add(newWindo);
                        }
                        // Filters and the course search bar are hidden whenever a new viewer is
                        // installed, even when the PDF area itself was not shown.
                        this.Hide_Top_Filters();
                        this.Shop_Course_Search.Visibility = Visibility.Hidden;

                    }
                }
            });
        }
    }
}
