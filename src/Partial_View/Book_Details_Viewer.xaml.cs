/*
 * Shows one course's header (title, MRP, price with its tax label, validity, course id, type and a
 * cached header image) and, below it, one content list. The caller picks the list by setting a
 * property: resources, PDFs, combo courses, folders and files, an HTML overview or FAQs. Each list
 * setter switches Content_ScrollBar, Content_ScrollBar1 and OverView_Holder, wraps every item in a
 * Grid holding a Shop_Resource_Viewer or FAQ_Control, and sizes it by App.isSubjectLayoutGrid, the
 * data's layer and the purchase state. Clicks on rows check the internet connection and then raise
 * public events for the host. Reaching the bottom of the scroll view either appends more rows from
 * Course_Master_Data or raises a Load_More event; isLoadingMore tells the next Combo_Course_List
 * assignment whether to append or replace. All list setters read Course_Details.course_detail,
 * which the constructor stores.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WelneNia.Controls;
using WelneNia.Models;

namespace WelneNia.Partial_View
{
    /// <summary>
    /// Interaction logic for Book_Details_Viewer.xaml
    /// </summary>
    public partial class Book_Details_Viewer : UserControl
    {
        /// <summary>
        /// _Book_Title backs Title. Photo_Saving_URL is the local file path of the header image:
        /// the constructor sets it, Item_Image_URL downloads into it, and
        /// Client_DownloadFileCompleted loads Book_Image from it.
        /// </summary>
        private string _Book_Title, Photo_Saving_URL = "";

        /// <summary>
        /// Prefix for the MRP and Price text. The constructor switches it to "Rs. " for appid "183"
        /// before MRP and Price are assigned, so both texts use the new prefix.
        /// </summary>
        private string currency = "₹ ";

        /// <summary>
        /// Backing values for MRP and Price. btn_add_to_library_Click compares _Price with 0 to
        /// choose between the library event and the purchase event.
        /// </summary>
        private double _MRP, _Price;

        private string _Item_Image_URL;

        private string _Book_Id;

        public List<Shop_Course_Content> newlist_Master_Data;
        /// <summary>
        /// Holds the resource list that addDataToUI and LoadNextBatchOfUserControls index into. Its
        /// layer value ("1", "2" or "3") selects both the paging mode and the row layout.
        /// </summary>
        private Course_Master_Data _Course_Master_Data;
        /// <summary>
        /// Block size for LoadNextBatchOfUserControls. With currentBatch at 2 it takes indices 10
        /// to 14, and currentBatch counts the blocks already rendered.
        /// </summary>
        private int batchSize = 5;
        public int currentPage = 0;
        private int currentBatch = 0;
        /// <summary>
        /// Copy of the layer string, written each time Course_Master_Data is assigned.
        /// </summary>
        public string current_layer1;
        private List<NewPdfData> _pdfListData;
        private List<Course_Data> _Combo_Course_List;
        private Course_Overview_Data _Course_OverView;
        private Folder_data _Folder_Data_List;
        /// <summary>
        /// Becomes true once a folder list with at least one folder is shown, and is passed to
        /// every folder row's Shop_Resource_Viewer. Nothing in this control sets it back to false.
        /// </summary>
        public Boolean is_Folder = false;
        private List<Course_FAQ_Data> _Course_FAQ;

        public string Title
        {
            get { return _Book_Title; }
            // The setter writes the backing field and the Book_Title text block together, so the
            // visible title follows every assignment.
            set { this._Book_Title = value; this.Book_Title.Text = value; }
        }

        public double MRP
        {
            get { return _MRP; }
            // A value of 0 or below leaves the MRP text empty instead of showing a zero amount;
            // 499 shows as the currency prefix followed by 499.
            set { this._MRP = value; Item_MRP.Text = value > 0 ? currency + value.ToString() : ""; }
        }

        public double Price
        {
            get { return _Price; }

            // A positive price shows the amount and labels the button "BUY NOW". A price of 0 or
            // below shows "FREE", relabels the button "ADD TO MY LIBRARY" and hides
            // Price_Text_Area. Nothing here makes that area visible again if a positive price is
            // set later.
            set
            {
                this._Price = value; Item_Price.Text = value > 0 ? currency + value.ToString() : "FREE";
                btn_add_to_library.Content = value > 0 ? "BUY NOW" : "ADD TO MY LIBRARY";
                if (value <= 0)
                {
                    Price_Text_Area.Visibility = System.Windows.Visibility.Hidden;
                }

            }
        }

        /// <summary>
        /// The URL is only used when the local cache file is absent or empty. Otherwise the image
        /// comes from Photo_Saving_URL, so the constructor must set that path before assigning this
        /// property.
        /// </summary>
        public string Item_Image_URL
        {
            get { return _Item_Image_URL; }
            set
            {
                this._Item_Image_URL = value;

                if (!String.IsNullOrWhiteSpace(value))
                {
                    try
                    {
                        // Creates the folder of the cache path first so DownloadFileAsync has
                        // somewhere to write. An empty or invalid Photo_Saving_URL makes FileInfo
                        // throw; the outer catch swallows that and leaves Book_Image unchanged.
                        if (!new FileInfo(Photo_Saving_URL).Directory.Exists)
                        {
                            new FileInfo(Photo_Saving_URL).Directory.Create();
                        }
                        // A zero-length file counts as missing and is fetched again, so an empty
                        // file left by an earlier write is never shown as the image.
                        if (!File.Exists(Photo_Saving_URL) || new FileInfo(Photo_Saving_URL).Length == 0)
                        {
                            try
                            {
                                // DownloadFileAsync returns at once and
                                // Client_DownloadFileCompleted sets Book_Image later. A malformed
                                // URL makes the Uri constructor throw, and the empty catch leaves
                                // the image blank.
                                using (WebClient Client = new WebClient())
                                {
                                    Client.DownloadFileCompleted += Client_DownloadFileCompleted;
                                    Client.DownloadFileAsync(new Uri(Item_Image_URL), Photo_Saving_URL);
                                }
                            }
                            catch (Exception)
                            {

                            }
                        }
                        else
                        {
                            // The file is already cached, so it is loaded straight from disk with
                            // no network call.
                            BitmapImage image = new BitmapImage(new Uri(Photo_Saving_URL));
                            Book_Image.Source = image;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        public string Book_Id { get => _Book_Id; set => _Book_Id = value; }
        /// <summary>
        /// Assigning a list switches the view to the scrolling content area and hides the overview.
        /// The value must be non-null, because its layer is read before the null check below.
        /// </summary>
        public Course_Master_Data Course_Master_Data
        {
            get
            {
                return _Course_Master_Data;
            }
            set
            {
                _Course_Master_Data = value;
                this.current_layer1 = _Course_Master_Data.layer;
                Content_ScrollBar.Visibility = System.Windows.Visibility.Visible;
                Content_ScrollBar1.Visibility = System.Windows.Visibility.Visible;
                OverView_Holder.Visibility = System.Windows.Visibility.Hidden;
                if (value != null && value.list != null)
                {
                    if (value.list.Count > 0)
                    {
                        // Layer "3" renders only the first 10 rows;
                        // Content_ScrollBar_ScrollChanged appends more through AddData at the
                        // bottom of the scroll view. Other layers render the whole list at once.
                        // An empty list skips both branches and leaves the previous rows on
                        // screen.
                        if (_Course_Master_Data.layer == "3")
                        {
                            this.Content_Holder.Children.Clear();

                            addDataToUI(0, 10);
                        }
                        else
                        {

                            this.Content_Holder.Children.Clear();
                            int len = _Course_Master_Data.list.Count;
                            addDataToUI(0, len);
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Builds rows for list indices from startIndex up to the clamped end. Lists shorter than
        /// 10 render entirely whatever endIndex is. For a 25-item list, addDataToUI(10, 20) adds
        /// items 10 to 19, and addDataToUI(20, 30) clamps to 25 and adds items 20 to 24.
        /// </summary>
        private void addDataToUI(int startIndex, int endIndex)
        {
            int end = 0;
            if (_Course_Master_Data.list.Count < 10)
            {
                end = _Course_Master_Data.list.Count;
            }
            else
            {
                end = Math.Min(endIndex, _Course_Master_Data.list.Count);
            }

            for (int i = startIndex; i < end; i++)
            {
                var item = _Course_Master_Data.list[i];
                Grid grid;
                // In grid layout, layer "1" items become cards with a 10-unit margin on every side
                // and go to Content_Holder1. Every other case stacks rows with only a bottom gap,
                // in Content_Holder.
                if (App.isSubjectLayoutGrid == "1" && Course_Master_Data.layer == "1")
                {
                    grid = new Grid() { Margin = new Thickness(10) };
                }
                else
                {
                    grid = new Grid() { Margin = new Thickness(0, 0, 0, 10) };
                }
                grid.Style = FindResource("SubjectMouseOver") as Style;
                // The grid's Tag holds only the item id. _chapter_downloadsuccesstobook matches
                // rows against it, while the full item goes on the viewer's Tag further down.
                grid.Tag = item.id;

                // Cache file path for the row image, of the form CacheData\<course id>_<item
                // id>.png under the local application data folder.
                string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\CacheData\" + Course_Details.course_detail.id + "_" + item.id + ".png";
                // Uses the first non-blank of image_icon, thumbnail_url and image, and otherwise
                // cover_image, which may itself be blank.
                String Cache = string.IsNullOrWhiteSpace(item.image_icon) ? string.IsNullOrWhiteSpace(item.thumbnail_url) ? string.IsNullOrWhiteSpace(item.image) ? item.cover_image : item.image : item.thumbnail_url : item.image_icon;

                // With no image source at all, the third constructor argument carries
                // item.file_type instead of a cache path, and null is passed as the image.
                if (String.IsNullOrWhiteSpace(Cache))
                {
                    path = item.file_type;
                }

                // The title falls back to test_series_name. The row is marked live when either
                // is_live or live_status is "1", and locked when is_locked is "1".
                Shop_Resource_Viewer ucrv = new Shop_Resource_Viewer(string.IsNullOrWhiteSpace(item.title) ? item.test_series_name : item.title, string.IsNullOrWhiteSpace(Cache) ? null : Cache, path, (item.is_live == "1" || item.live_status == "1"), item.is_locked == "1", "", item, this.Course_Master_Data.layer, this.Course_Details);
                // The PDF button inside the row is forwarded to the host through pdfResourceClick.
                ucrv.PdfButtonClick += _chapter_PdfButtonClick;
                if (App.isSubjectLayoutGrid == "1")
                {
                    // In grid layout, layers "2" and "3" still use full-width 110-high rows in the
                    // stack panel. Any other layer gets 275 by 300 cards with a rounded grey
                    // border and shows the wrap panel instead.
                    if (Course_Master_Data.layer == "2" || Course_Master_Data.layer == "3")
                    {
                        // Not purchased gives rows 780 to 1000 wide; purchased gives 1235 to 1450.
                        // The wider range matches the space left when Description_Display_Area is
                        // collapsed, which Change_Book_Purchase_Status and Clone do for purchased
                        // courses.
                        if (Course_Details.course_detail.is_purchased == "0")
                        {
                            ucrv.subjectGrid.MaxHeight = 110;
                            ucrv.subjectGrid.MinWidth = 780;
                            ucrv.subjectGrid.MaxWidth = 1000;
                            ucrv.Main_Body.MinWidth = 780;
                            ucrv.Main_Body.MaxWidth = 1000;
                            ucrv.MaxHeight = 110;
                            ucrv.MinHeight = 110;
                        }
                        else
                        {
                            ucrv.subjectGrid.MaxHeight = 110;
                            ucrv.subjectGrid.MinWidth = 1235;
                            ucrv.subjectGrid.MaxWidth = 1450;
                            ucrv.Main_Body.MinWidth = 1235;
                            ucrv.Main_Body.MaxWidth = 1450;
                            ucrv.MaxHeight = 110;
                            ucrv.MinHeight = 110;
                        }
                        // Wrap and stack visibility are set again for every item. All items of one
                        // list take the same branch, so the final state matches the list's layer.
                        wrap.Visibility = System.Windows.Visibility.Hidden;
                        stack.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        ucrv.Height = 300;
                        ucrv.Width = 275;
                        ucrv.column1.Width = new GridLength(280);
                        ucrv.row1.Height = new GridLength(240);
                        ucrv.row2.Height = new GridLength(0);
                        ucrv.Grid_Border.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#F5F5F5"));
                        ucrv.Grid_Border.BorderBrush = System.Windows.Media.Brushes.DarkGray;
                        ucrv.Grid_Border.BorderThickness = new Thickness(0.2);
                        ucrv.Grid_Border.CornerRadius = new CornerRadius(15);
                        ucrv.name_txt.VerticalAlignment = VerticalAlignment.Bottom;
                        ucrv.name_txt.HorizontalAlignment = HorizontalAlignment.Left;
                        wrap.Visibility = System.Windows.Visibility.Visible;
                        stack.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
                // Only null and "0" select the list style here. A value such as "2" matches
                // neither block, so rows keep their default size and the panel visibility is left
                // as it was.
                if (App.isSubjectLayoutGrid == null || App.isSubjectLayoutGrid == "0")
                {
                    if (Course_Details.course_detail.is_purchased == "0")
                    {
                        ucrv.subjectGrid.MaxHeight = 110;
                        ucrv.subjectGrid.MinWidth = 780;
                        ucrv.subjectGrid.MaxWidth = 1000;
                        ucrv.Main_Body.MinWidth = 780;
                        ucrv.Main_Body.MaxWidth = 1000;
                        ucrv.MaxHeight = 110;
                        ucrv.MinHeight = 110;
                    }
                    else
                    {
                        ucrv.subjectGrid.MaxHeight = 110;
                        ucrv.subjectGrid.MinWidth = 1235;
                        ucrv.subjectGrid.MaxWidth = 1450;
                        ucrv.Main_Body.MinWidth = 1235;
                        ucrv.Main_Body.MaxWidth = 1450;
                        ucrv.MaxHeight = 110;
                        ucrv.MinHeight = 110;
                    }
                    wrap.Visibility = System.Windows.Visibility.Hidden;
                    stack.Visibility = System.Windows.Visibility.Visible;
                }
                ucrv.Tag = item;
                // When a download in this row finishes, _chapter_downloadsuccesstobook switches
                // the row's icons to the success state.
                ucrv.downloadsuccesstobook += _chapter_downloadsuccesstobook;
                grid.Children.Add(ucrv);
                // The handler is attached to the grid rather than the viewer, so Resource_Click
                // receives the Grid as sender, whose Tag is the item id.
                grid.MouseDown += Resource_Mouse_Down;
                if (App.isSubjectLayoutGrid == "1" && Course_Master_Data.layer == "1")
                {
                    Content_Holder1.Children.Add(grid);
                }
                else
                {
                    Content_Holder.Children.Add(grid);
                }
            }
        }
        public event EventHandler pdfResourceClick;
        /// <summary>
        /// Relays the row's PDF button to the host. The sender is cast to Button, so a sender of
        /// any other type reaches subscribers as null; the event args are always null.
        /// </summary>
        private void _chapter_PdfButtonClick(object sender, EventArgs e)
        {
            Button a = sender as Button;
            pdfResourceClick?.Invoke(a, null);
        }
        /// <summary>
        /// Builds rows in blocks of batchSize using the same row logic as addDataToUI. With 12
        /// items, three calls add items 0 to 4, 5 to 9 and 10 to 11. A fourth call does nothing
        /// because 3 × 5 = 15 is not below 12, and currentBatch then stays at 3.
        /// </summary>
        private void LoadNextBatchOfUserControls()
        {
            if (currentBatch * batchSize < Course_Master_Data.list.Count)
            {
                for (int i = currentBatch * batchSize; i < (currentBatch + 1) * batchSize && i < Course_Master_Data.list.Count; i++)
                {
                    var item = this.Course_Master_Data.list[i];
                    Grid grid;
                    if (App.isSubjectLayoutGrid == "1" && Course_Master_Data.layer == "1")
                    {
                        grid = new Grid() { Margin = new Thickness(10) };
                    }
                    else
                    {
                        grid = new Grid() { Margin = new Thickness(0, 0, 0, 10) };
                    }
                    grid.Style = FindResource("SubjectMouseOver") as Style;
                    grid.Tag = item.id;

                    string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\CacheData\" + Course_Details.course_detail.id + "_" + item.id + ".png";
                    String Cache = string.IsNullOrWhiteSpace(item.image_icon) ? string.IsNullOrWhiteSpace(item.thumbnail_url) ? string.IsNullOrWhiteSpace(item.image) ? item.cover_image : item.image : item.thumbnail_url : item.image_icon;

                    if (string.IsNullOrWhiteSpace(Cache))
                    {
                        path = item.file_type;
                    }

                    Shop_Resource_Viewer ucrv = new Shop_Resource_Viewer(string.IsNullOrWhiteSpace(item.title) ? item.test_series_name : item.title, string.IsNullOrWhiteSpace(Cache) ? null : Cache, path, (item.is_live == "1" || item.live_status == "1"), item.is_locked == "1", "", item, this.Course_Master_Data.layer, this.Course_Details);
                    ucrv.PdfButtonClick += _chapter_PdfButtonClick;
                    if (App.isSubjectLayoutGrid == "1")
                    {
                        if (Course_Master_Data.layer == "2" || Course_Master_Data.layer == "3")
                        {
                            if (Course_Details.course_detail.is_purchased == "0")
                            {
                                ucrv.subjectGrid.MaxHeight = 110;
                                ucrv.subjectGrid.MinWidth = 780;
                                ucrv.subjectGrid.MaxWidth = 1000;
                                ucrv.Main_Body.MinWidth = 780;
                                ucrv.Main_Body.MaxWidth = 1000;
                                ucrv.MaxHeight = 110;
                                ucrv.MinHeight = 110;
                            }
                            else
                            {
                                ucrv.subjectGrid.MaxHeight = 110;
                                ucrv.subjectGrid.MinWidth = 1235;
                                ucrv.subjectGrid.MaxWidth = 1450;
                                ucrv.Main_Body.MinWidth = 1235;
                                ucrv.Main_Body.MaxWidth = 1450;
                                ucrv.MaxHeight = 110;
                                ucrv.MinHeight = 110;
                            }
                            wrap.Visibility = System.Windows.Visibility.Hidden;
                            stack.Visibility = System.Windows.Visibility.Visible;
                        }
                        else
                        {
                            ucrv.Height = 300;
                            ucrv.Width = 275;
                            ucrv.column1.Width = new GridLength(280);
                            ucrv.row1.Height = new GridLength(240);
                            ucrv.row2.Height = new GridLength(0);
                            ucrv.Grid_Border.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#F5F5F5"));
                            ucrv.Grid_Border.BorderBrush = System.Windows.Media.Brushes.DarkGray;
                            ucrv.Grid_Border.BorderThickness = new Thickness(0.2);
                            ucrv.Grid_Border.CornerRadius = new CornerRadius(15);
                            ucrv.name_txt.VerticalAlignment = VerticalAlignment.Bottom;
                            ucrv.name_txt.HorizontalAlignment = HorizontalAlignment.Left;
                            wrap.Visibility = System.Windows.Visibility.Visible;
                            stack.Visibility = System.Windows.Visibility.Hidden;
                        }
                    }
                    if (App.isSubjectLayoutGrid == null || App.isSubjectLayoutGrid == "0")
                    {
                        if (Course_Details.course_detail.is_purchased == "0")
                        {
                            ucrv.subjectGrid.MaxHeight = 110;
                            ucrv.subjectGrid.MinWidth = 780;
                            ucrv.subjectGrid.MaxWidth = 1000;
                            ucrv.Main_Body.MinWidth = 780;
                            ucrv.Main_Body.MaxWidth = 1000;
                            ucrv.MaxHeight = 110;
                            ucrv.MinHeight = 110;
                        }
                        else
                        {
                            ucrv.subjectGrid.MaxHeight = 110;
                            ucrv.subjectGrid.MinWidth = 1235;
                            ucrv.subjectGrid.MaxWidth = 1450;
                            ucrv.Main_Body.MinWidth = 1235;
                            ucrv.Main_Body.MaxWidth = 1450;
                            ucrv.MaxHeight = 110;
                            ucrv.MinHeight = 110;
                        }
                        wrap.Visibility = System.Windows.Visibility.Hidden;
                        stack.Visibility = System.Windows.Visibility.Visible;
                    }
                    ucrv.Tag = item;
                    ucrv.downloadsuccesstobook += _chapter_downloadsuccesstobook;
                    grid.Children.Add(ucrv);
                    grid.MouseDown += Resource_Mouse_Down;
                    if (App.isSubjectLayoutGrid == "1" && Course_Master_Data.layer == "1")
                    {
                        Content_Holder1.Children.Add(grid);
                    }
                    else
                    {
                        Content_Holder.Children.Add(grid);
                    }
                }

                currentBatch++;
            }
        }
        /// <summary>
        /// Finds the row in Content_Holder whose grid Tag equals the sender's vid_id, switches its
        /// download icons to the success image, and stops at the first match. Rows in
        /// Content_Holder1 are not searched.
        /// </summary>
        private void _chapter_downloadsuccesstobook(object sender, EventArgs e)
        {
            // The foreach casts each child to Grid, so Content_Holder must contain only Grid
            // children when this runs; a FAQ_Control there would throw InvalidCastException.
            foreach (Grid grid in Content_Holder.Children)
            {
                Shop_Resource_Viewer child = (grid).Children[0] as Shop_Resource_Viewer;
                Shop_Resource_Viewer ucrv = sender as Shop_Resource_Viewer;
                var tag = ucrv.Tag;
                if (ucrv != null && ((Grid)grid).Tag == (object)ucrv.vid_id)
                {
                    child.downloadButton.Visibility = Visibility.Collapsed;
                    child.Download_Grid.Visibility = Visibility.Collapsed;
                    child.loading.Visibility = Visibility.Collapsed;
                    child.successImage.Visibility = Visibility.Visible;
                    break;
                }
            }
        }
        /// <summary>
        /// Adds PDF rows to whatever Content_Holder already shows; only the empty case clears it.
        /// The value must be non-null because Count is read directly. In grid layout this reads
        /// Course_Master_Data.layer, so Course_Master_Data must be set before this list.
        /// </summary>
        public List<NewPdfData> pdfListData
        {
            get
            {
                return _pdfListData;
            }
            set
            {
                this._pdfListData = value;
                Content_ScrollBar.Visibility = System.Windows.Visibility.Visible;
                Content_ScrollBar1.Visibility = System.Windows.Visibility.Visible;
                OverView_Holder.Visibility = System.Windows.Visibility.Hidden;
                if (_pdfListData.Count > 0)
                {
                    // Removes duplicate ids and keeps the first entry of each: ids 7, 7, 9 produce
                    // two rows, for the first 7 and for 9.
                    var uniquePdflist = _pdfListData.GroupBy(x => x.id).Select(group => group.FirstOrDefault()).ToList();
                    foreach (var item in uniquePdflist)
                    {
                        Grid grid;
                        if (App.isSubjectLayoutGrid == "1" && Course_Master_Data.layer == "1")
                        {
                            grid = new Grid() { Margin = new Thickness(10) };
                        }
                        else
                        {
                            grid = new Grid() { Margin = new Thickness(0, 0, 0, 10) };

                        }
                        grid.Style = FindResource("SubjectMouseOver") as Style;
                        string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\CacheData\" + Course_Details.course_detail.id + "_" + item.id + ".png";
                        // PDF rows use the five-argument Shop_Resource_Viewer constructor, and no
                        // PdfButtonClick or download handler is attached to them.
                        Shop_Resource_Viewer ucrv = new Shop_Resource_Viewer(string.IsNullOrWhiteSpace(item.pdf_title) ? null : item.pdf_title, String.IsNullOrWhiteSpace(item.pdf_thumbnail) ? null : item.pdf_thumbnail, path, true, item);
                        if (App.isSubjectLayoutGrid == "1")
                        {
                            if (Course_Master_Data.layer == "2" || Course_Master_Data.layer == "3")
                            {
                                if (Course_Details.course_detail.is_purchased == "0")
                                {
                                    ucrv.subjectGrid.MaxHeight = 110;
                                    ucrv.subjectGrid.MinWidth = 780;
                                    ucrv.subjectGrid.MaxWidth = 1000;
                                    ucrv.Main_Body.MinWidth = 780;
                                    ucrv.Main_Body.MaxWidth = 1000;
                                    ucrv.MaxHeight = 110;
                                    ucrv.MinHeight = 110;
                                }
                                else
                                {
                                    ucrv.subjectGrid.MaxHeight = 110;
                                    ucrv.subjectGrid.MinWidth = 1235;
                                    ucrv.subjectGrid.MaxWidth = 1450;
                                    ucrv.Main_Body.MinWidth = 1235;
                                    ucrv.Main_Body.MaxWidth = 1450;
                                    ucrv.MaxHeight = 110;
                                    ucrv.MinHeight = 110;
                                }
                                wrap.Visibility = System.Windows.Visibility.Hidden;
                                stack.Visibility = System.Windows.Visibility.Visible;
                            }
                            else
                            {
                                ucrv.Height = 300;
                                ucrv.Width = 275;
                                ucrv.column1.Width = new GridLength(280);
                                ucrv.row1.Height = new GridLength(240);
                                ucrv.row2.Height = new GridLength(0);
                                ucrv.Grid_Border.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#F5F5F5"));
                                ucrv.Grid_Border.BorderBrush = System.Windows.Media.Brushes.DarkGray;
                                ucrv.Grid_Border.BorderThickness = new Thickness(0.2);
                                ucrv.Grid_Border.CornerRadius = new CornerRadius(15);
                                ucrv.name_txt.VerticalAlignment = VerticalAlignment.Bottom;
                                ucrv.name_txt.HorizontalAlignment = HorizontalAlignment.Left;
                                wrap.Visibility = System.Windows.Visibility.Visible;
                                stack.Visibility = System.Windows.Visibility.Hidden;
                            }
                        }
                        if (App.isSubjectLayoutGrid == null || App.isSubjectLayoutGrid == "0")
                        {
                            if (Course_Details.course_detail.is_purchased == "0")
                            {
                                ucrv.subjectGrid.MaxHeight = 110;
                                ucrv.subjectGrid.MinWidth = 780;
                                ucrv.subjectGrid.MaxWidth = 1000;
                                ucrv.Main_Body.MinWidth = 780;
                                ucrv.Main_Body.MaxWidth = 1000;
                                ucrv.MaxHeight = 110;
                                ucrv.MinHeight = 110;
                            }
                            else
                            {
                                ucrv.subjectGrid.MaxHeight = 110;
                                ucrv.subjectGrid.MinWidth = 1235;
                                ucrv.subjectGrid.MaxWidth = 1450;
                                ucrv.Main_Body.MinWidth = 1235;
                                ucrv.Main_Body.MaxWidth = 1450;
                                ucrv.MaxHeight = 110;
                                ucrv.MinHeight = 110;
                            }
                            wrap.Visibility = System.Windows.Visibility.Hidden;
                            stack.Visibility = System.Windows.Visibility.Visible;
                        }
                        ucrv.Tag = item;
                        // Both the grid and the viewer carry the NewPdfData object, because
                        // pdfResourceClickgrid reads it back from the grid that raised MouseDown.
                        grid.Tag = item;
                        grid.Children.Add(ucrv);
                        grid.MouseDown += pdfResourceClickgrid;
                        if (App.isSubjectLayoutGrid == "1" && Course_Master_Data.layer == "1")
                        {
                            Content_Holder1.Children.Add(grid);
                        }
                        else
                        {
                            Content_Holder.Children.Add(grid);
                        }
                    }
                }
                else
                {
                    // An empty list clears the holder and shows a placeholder grid with a 200 by
                    // 200 image and "No Data Found.". Neither child sets Grid.Row, so both go in
                    // the first row, and the text's top margin of 203 pushes it below the image.
                    this.Content_Holder.Children.Clear();
                    Grid No_Data_View = new Grid() { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
                    No_Data_View.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(400) });
                    No_Data_View.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(100) });
                    Image image = new Image() { Width = 200, Height = 200, Source = Helper.GetImageFromResource(@"Images/No_Data.png"), VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
                    RenderOptions.SetBitmapScalingMode(image, BitmapScalingMode.HighQuality);
                    image.VerticalAlignment = VerticalAlignment.Center;
                    image.HorizontalAlignment = HorizontalAlignment.Center;

                    TextBlock textblock = new TextBlock()
                    {
                        Text = "No Data Found.",
                        Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#222")),
                        FontSize = 20,
                        FontWeight = FontWeights.Bold,
                        VerticalAlignment = VerticalAlignment.Center,
                        HorizontalAlignment = HorizontalAlignment.Center,
                        Margin = new Thickness(0, 203, 0, 0)
                    };
                    No_Data_View.Children.Add(image);
                    No_Data_View.Children.Add(textblock);
                    Content_Holder.Children.Add(No_Data_View);
                }
            }
        }
        /// <summary>
        /// Opens the clicked PDF in a modal, topmost window. ShowDialog blocks until that window
        /// closes. Rows whose Tag is not NewPdfData are ignored.
        /// </summary>
        private void pdfResourceClickgrid(object sender, MouseButtonEventArgs e)
        {
            NewPdfData pdfinfo = (sender as Grid).Tag as NewPdfData;
            if (pdfinfo != null)
            {
                // For appid "655" the PDF opens in NewPdf_Viwer with pdf_url. Other apps use
                // Web_Link_Viewer and prefer pdf_view_url whenever it is not the empty string.
                if (App.clientdetails.appid == "655")
                {
                    NewPdf_Viwer web = new NewPdf_Viwer(pdfinfo.pdf_title, pdfinfo.pdf_url);
                    web.Topmost = true;
                    web.ShowDialog();
                }
                else
                {
                    if (pdfinfo.pdf_view_url != "")
                    {
                        // "#toolbar=0" is the PDF open parameter that asks browser PDF viewers to
                        // hide their toolbar.
                        Web_Link_Viewer web = new Web_Link_Viewer(pdfinfo.pdf_title, pdfinfo.pdf_view_url + "#toolbar=0", false);
                        web.Topmost = true;
                        web.ShowDialog();
                    }
                    else
                    {
                        Web_Link_Viewer web = new Web_Link_Viewer(pdfinfo.pdf_title, pdfinfo.pdf_url + "#toolbar=0", false);
                        web.Topmost = true;
                        web.ShowDialog();
                    }
                }
            }
        }
        /// <summary>
        /// Size of the first combo course page. The scroll handler asks for more only while the
        /// list holds at least this many entries. For example, with a first page of 10, a list of
        /// 10 or more may request another page.
        /// </summary>
        private int ComboCourseLimit;
        /// <summary>
        /// Set by Content_ScrollBar_ScrollChanged just before it raises a Load_More event. It makes
        /// the next Combo_Course_List assignment append instead of replace, and the setter clears
        /// it after appending.
        /// </summary>
        private bool isLoadingMore = false;
        public List<Course_Data> Combo_Course_List
        {
            get
            {
                return _Combo_Course_List;
            }

            set
            {
                // Append path, used for a page requested by scrolling: the page goes to the end of
                // _Combo_Course_List and its rows go below the existing ones, with no Clear.
                if (isLoadingMore)
                {
                    if (_Combo_Course_List == null)
                    {
                        _Combo_Course_List = new List<Course_Data>();
                    }

                    // A page made of only the current course ends the append with isLoadingMore
                    // still true. Because the combo branch of the scroll handler requires it to be
                    // false, no further pages are requested after that.
                    if (value.Count == 1)
                    {
                        if (value[0].id == Course_Details.course_detail.id)
                        {
                            return;
                        }
                    }
                    // The stored list receives the whole page, duplicates included, while the rows
                    // below drop duplicate ids within this page only.
                    _Combo_Course_List.AddRange(value);
                    isLoadingMore = false;
                    var uniqueMoreCourselist = value.GroupBy(x => x.id).Select(group => group.FirstOrDefault()).ToList();
                    foreach (var item in uniqueMoreCourselist)
                    {
                        Grid grid = new Grid();
                        grid.Style = FindResource("SubjectMouseOver") as Style;

                        String path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\CacheData\" + Course_Details.course_detail.id + "_" + item.id + ".png";
                        // Adds every course of the page to the local library store for App.User_ID
                        // unless IfLibraryDataExist already finds it. This loop runs again for
                        // each rendered row.
                        foreach (Course_Data cd in value)
                        {
                            if (!App.localDatabase.IfLibraryDataExist(App.User_ID, cd.id))
                            {
                                App.localDatabase.Insert_Course_Data(App.User_ID, cd.id, cd.expiry_date, cd.purchase_date, cd.validity, cd.is_purchased, cd.title);
                            }
                        }
                        // Rows are marked locked whenever the current course's is_purchased is not
                        // "1", and get the course's desc_header_image as their picture.
                        Shop_Resource_Viewer ucrv = new Shop_Resource_Viewer(item.title, item.desc_header_image, path, false, Course_Details.course_detail.is_purchased != "1", item.segment_information, false);

                        if (Course_Details.course_detail.is_purchased == "0")
                        {
                            ucrv.subjectGrid.MaxHeight = 110;
                            ucrv.subjectGrid.MaxWidth = 1000;
                            ucrv.subjectGrid.MinWidth = 780;
                            ucrv.Main_Body.MinWidth = 780;
                            ucrv.Main_Body.MaxWidth = 1000;
                            ucrv.MaxHeight = 110;
                            ucrv.MinHeight = 110;
                        }
                        else
                        {
                            ucrv.subjectGrid.MaxHeight = 110;
                            ucrv.subjectGrid.MaxWidth = 1450;
                            ucrv.subjectGrid.MinWidth = 1235;
                            ucrv.Main_Body.MinWidth = 1235;
                            ucrv.Main_Body.MaxWidth = 1450;
                            ucrv.MaxHeight = 110;
                            ucrv.MinHeight = 110;
                        }
                        ucrv.Tag = item;

                        grid.Children.Add(ucrv);
                        grid.MouseDown += Combo_Course_Mouse_Down;
                        grid.Margin = new Thickness(0, 0, 0, 10);
                        Content_Holder.Children.Add(grid);
                    }
                }
                else
                {
                    // Replace path: the first page sets ComboCourseLimit, replaces the stored
                    // list, rebuilds the rows and scrolls back to the top. Count is read before
                    // the null check, so the value must be non-null here.
                    ComboCourseLimit = value.Count;
                    _Combo_Course_List = value;
                    Content_ScrollBar.Visibility = System.Windows.Visibility.Visible;
                    Content_ScrollBar1.Visibility = System.Windows.Visibility.Visible;
                    OverView_Holder.Visibility = System.Windows.Visibility.Hidden;
                    if (value != null && value != null)
                    {
                        if (value.Count > 0)
                        {
                            // Only a non-empty list clears the holder. An empty first page leaves
                            // the previous content in place and still scrolls to the top.
                            this.Content_Holder.Children.Clear();
                            var uniqueCourseCombolist = _Combo_Course_List.GroupBy(x => x.id).Select(group => group.FirstOrDefault()).ToList();
                            foreach (var item in uniqueCourseCombolist)
                            {
                                foreach (Course_Data cd in _Combo_Course_List)
                                {
                                    if (!App.localDatabase.IfLibraryDataExist(App.User_ID, cd.id))
                                    {
                                        App.localDatabase.Insert_Course_Data(App.User_ID, cd.id, cd.expiry_date, cd.purchase_date, cd.validity, cd.is_purchased, cd.title);
                                    }
                                }
                                Grid grid = new Grid() { Margin = new Thickness(0, 0, 0, 10) };
                                grid.Style = FindResource("SubjectMouseOver") as Style;

                                String path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\CacheData\" + Course_Details.course_detail.id + "_" + item.id + ".png";
                                // Combo rows open through Combo_Course_Mouse_Down, which raises
                                // Combo_Click with the clicked Grid as sender.
                                Shop_Resource_Viewer ucrv = new Shop_Resource_Viewer(item.title, item.desc_header_image, path, false, Course_Details.course_detail.is_purchased != "1", item.segment_information, false);

                                if (Course_Details.course_detail.is_purchased == "0")
                                {
                                    ucrv.subjectGrid.MaxHeight = 110;
                                    ucrv.subjectGrid.MaxWidth = 1000;
                                    ucrv.subjectGrid.MinWidth = 780;
                                    ucrv.Main_Body.MinWidth = 780;
                                    ucrv.Main_Body.MaxWidth = 1000;
                                    ucrv.MaxHeight = 110;
                                    ucrv.MinHeight = 110;
                                }
                                else
                                {
                                    ucrv.subjectGrid.MaxHeight = 110;
                                    ucrv.subjectGrid.MaxWidth = 1450;
                                    ucrv.subjectGrid.MinWidth = 1235;
                                    ucrv.Main_Body.MinWidth = 1235;
                                    ucrv.Main_Body.MaxWidth = 1450;
                                    ucrv.MaxHeight = 110;
                                    ucrv.MinHeight = 110;
                                }
                                ucrv.Tag = item;

                                grid.Children.Add(ucrv);
                                grid.MouseDown += Combo_Course_Mouse_Down;
                                grid.Margin = new Thickness(0, 0, 0, 10);
                                Content_Holder.Children.Add(grid);

                            }
                        }
                        this.Content_ScrollBar.ScrollToTop();
                    }
                }
            }
        }

        
        /// <summary>
        /// Switches the view to the overview: OverView_Holder becomes visible and Content_ScrollBar
        /// is hidden. The value and both its description and description_2 objects must be
        /// non-null.
        /// </summary>
        public Course_Overview_Data Course_OverView
        {
            get
            {
                return _Course_OverView;
            }
            set
            {
                this._Course_OverView = value;
                // Missing headings or data become empty strings, so each HTML fragment keeps its
                // shape. Heading "About" with data "Text" gives "<b>About</b>\nText".
                string heading = !string.IsNullOrEmpty(_Course_OverView.description.heading) ? _Course_OverView.description.heading : "";
                string data = !string.IsNullOrEmpty(_Course_OverView.description.data) ? _Course_OverView.description.data : "";
                string heading_2 = !string.IsNullOrEmpty(_Course_OverView.description_2.heading) ? _Course_OverView.description_2.heading : "";
                string data_2 = !string.IsNullOrEmpty(_Course_OverView.description_2.data) ? _Course_OverView.description_2.data : "";
                Content_ScrollBar.Visibility = System.Windows.Visibility.Hidden;
                Content_ScrollBar1.Visibility = System.Windows.Visibility.Visible;
                OverView_Holder.Visibility = System.Windows.Visibility.Visible;
                // A blank visibility defaults to 1. A non-numeric value makes Int32.Parse throw
                // FormatException, which is not caught here.
                html_Content_Viewer_Control ucrv = new html_Content_Viewer_Control(Int32.Parse(String.IsNullOrWhiteSpace(value.visibility) ? "1" : value.visibility), Course_Details.course_detail.id, "<b>" + heading + "</b>\n" + data, "<b>" + heading_2 + "</b>\n" + data_2);
                // The holder is cleared first, so only the latest overview is shown.
                this.OverView_Holder.Children.Clear();
                this.OverView_Holder.Children.Add(ucrv);

            }
        }

        /// <summary>
        /// Shows folders first and then files. The whole setter runs inside a try, so any failure,
        /// including a null folder_result or file_result, appears as a message box instead of
        /// propagating.
        /// </summary>
        public Folder_data Folder_Data_Details
        {
            get
            {
                return _Folder_Data_List;
            }
            set
            {
                try
                {
                    this._Folder_Data_List = value;
                    // Every folder row uses this one fixed remote icon address instead of a
                    // per-folder image.
                    string imageurl = "https://png.pngtree.com/png-vector/20190916/ourmid/pngtree-folder-icon-for-your-project-png-image_1731079.jpg";
                    Content_ScrollBar.Visibility = System.Windows.Visibility.Visible;
                    Content_ScrollBar1.Visibility = System.Windows.Visibility.Visible;
                    OverView_Holder.Visibility = System.Windows.Visibility.Hidden;
                    // A null value still switches the panels but leaves the current rows in place.
                    if (value != null)
                    {
                        if (value.folder_result.Count > 0)
                        {
                            // The flag is set before the rows are built because each folder viewer
                            // receives it as its last argument.
                            is_Folder = true;
                            this.Content_Holder.Children.Clear();
                            // Duplicate folder ids keep their first entry; the same rule applies
                            // to files below.
                            var uniqueFolderResult = _Folder_Data_List.folder_result.GroupBy(x => x.id).Select(group => group.FirstOrDefault()).ToList();
                            foreach (var item in uniqueFolderResult)
                            {
                                Grid grid = new Grid() { Margin = new Thickness(0, 0, 0, 10) };
                                grid.Style = FindResource("SubjectMouseOver") as Style;
                                grid.Tag = item.id;
                                string cacheLoction = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\CacheData\" + Course_Details.course_detail.id + "_" + item.id + ".png";
                                Shop_Resource_Viewer ucrv = new Shop_Resource_Viewer(item.title, imageurl, cacheLoction, false, false, "", is_Folder);
                                if (Course_Details.course_detail.is_purchased == "0")
                                {
                                    ucrv.subjectGrid.MaxHeight = 110;
                                    ucrv.subjectGrid.MinWidth = 780;
                                    ucrv.subjectGrid.MaxWidth = 1000;
                                    ucrv.Main_Body.MinWidth = 780;
                                    ucrv.Main_Body.MaxWidth = 1000;
                                    ucrv.MaxHeight = 110;
                                    ucrv.MinHeight = 110;
                                }
                                else
                                {
                                    ucrv.subjectGrid.MaxHeight = 110;
                                    ucrv.subjectGrid.MinWidth = 1235;
                                    ucrv.subjectGrid.MaxWidth = 1450;
                                    ucrv.Main_Body.MinWidth = 1235;
                                    ucrv.Main_Body.MaxWidth = 1450;
                                    ucrv.MaxHeight = 110;
                                    ucrv.MinHeight = 110;
                                }
                                ucrv.Tag = item;
                                ucrv.downloadsuccesstobook += _chapter_downloadsuccesstobook;

                                grid.Children.Add(ucrv);
                                grid.Margin = new Thickness(0, 0, 0, 10);
                                grid.MouseDown += folder_Mouse_Down;
                                Content_Holder.Children.Add(grid);
                            }
                        }
                        if (value.file_result.Count > 0)
                        {
                            // Files clear the holder only when there were no folders; otherwise
                            // they are added after the folder rows.
                            if (value.folder_result.Count == 0)
                            {
                                Content_Holder.Children.Clear();
                            }
                            var uniqueFileResult = _Folder_Data_List.file_result.GroupBy(x => x.id).Select(group => group.FirstOrDefault()).ToList();
                            foreach (var item in uniqueFileResult)
                            {
                                Grid grid = new Grid() { Margin = new Thickness(0, 0, 0, 10) };
                                grid.Style = FindResource("SubjectMouseOver") as Style;
                                grid.Tag = item.id;
                                string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\CacheData\" + Course_Details.course_detail.id + "_" + item.id + ".png";
                                // File rows are always built with layer "3", whatever layer the
                                // course list had.
                                Shop_Resource_Viewer ucrv = new Shop_Resource_Viewer(item.title, item.thumbnail_url, path, (item.is_live == "1" || item.live_status == "1"), item.is_locked == "1", "", item, "3", this.Course_Details);
                                if (Course_Details.course_detail.is_purchased == "0")
                                {
                                    ucrv.subjectGrid.MaxHeight = 110;
                                    ucrv.subjectGrid.MinWidth = 780;
                                    ucrv.subjectGrid.MaxWidth = 1000;
                                    ucrv.Main_Body.MinWidth = 780;
                                    ucrv.Main_Body.MaxWidth = 1000;
                                    ucrv.MaxHeight = 110;
                                    ucrv.MinHeight = 110;
                                }
                                else
                                {
                                    ucrv.subjectGrid.MaxHeight = 110;
                                    ucrv.subjectGrid.MinWidth = 1235;
                                    ucrv.subjectGrid.MaxWidth = 1450;
                                    ucrv.Main_Body.MinWidth = 1235;
                                    ucrv.Main_Body.MaxWidth = 1450;
                                    ucrv.MaxHeight = 110;
                                    ucrv.MinHeight = 110;
                                }
                                ucrv.Tag = item;
                                ucrv.downloadsuccesstobook += _chapter_downloadsuccesstobook;
                                grid.Children.Add(ucrv);
                                grid.Margin = new Thickness(0, 0, 0, 10);
                                // Folder rows raise folder_Click and file rows raise
                                // folder_Resource_Click, so the host can tell the two apart.
                                grid.MouseDown += Folder_Resource_Mouse_Down;
                                Content_Holder.Children.Add(grid);
                            }
                        }
                        // When both lists are empty, the same "No Data Found." placeholder as the
                        // PDF list replaces the content.
                        if (value.file_result.Count == 0 && value.folder_result.Count == 0)
                        {
                            Content_Holder.Children.Clear();
                            Grid No_Data_View = new Grid() { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
                            No_Data_View.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(400) });
                            No_Data_View.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(100) });
                            Image image = new Image() { Width = 200, Height = 200, Source = Helper.GetImageFromResource(@"Images/No_Data.png"), VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
                            RenderOptions.SetBitmapScalingMode(image, BitmapScalingMode.HighQuality);
                            image.VerticalAlignment = VerticalAlignment.Center;
                            image.HorizontalAlignment = HorizontalAlignment.Center;
                            TextBlock textblock = new TextBlock()
                            {
                                Text = "No Data Found.",
                                Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#222")),
                                FontSize = 20,
                                FontWeight = FontWeights.Bold,
                                VerticalAlignment = VerticalAlignment.Center,
                                HorizontalAlignment = HorizontalAlignment.Center,
                                Margin = new Thickness(0, 203, 0, 0)
                            };
                            No_Data_View.Children.Add(image);
                            No_Data_View.Children.Add(textblock);
                            Content_Holder.Children.Add(No_Data_View);
                        }
                    }
                }
                catch(Exception e)
                {
                    MessageBox.Show(e.Message, "", MessageBoxButton.OK);
                }
            }
        }
        private bool isUserScrolling = false;
        /// <summary>
        /// A lost connection shows a message and cancels the click. If the connection check itself
        /// throws, the empty catch lets the click through to folder_Resource_Click.
        /// </summary>
        private void Folder_Resource_Mouse_Down(object sender, MouseButtonEventArgs e)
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
            folder_Resource_Click?.Invoke(sender, e);
        }

        /// <summary>
        /// Same connection gate as the file rows; a successful check raises folder_Click with the
        /// clicked Grid.
        /// </summary>
        private void folder_Mouse_Down(object sender, MouseButtonEventArgs e)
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
            folder_Click?.Invoke(sender, e);
        }

        /// <summary>
        /// FAQ rows are FAQ_Control instances added straight to Content_Holder without a wrapping
        /// Grid, all 110 high. A null or empty list leaves the previous content in place.
        /// </summary>
        public List<Course_FAQ_Data> Course_FAQ
        {
            get
            {
                return _Course_FAQ;
            }
            set
            {
                this._Course_FAQ = value;
                Content_ScrollBar.Visibility = System.Windows.Visibility.Visible;
                Content_ScrollBar1.Visibility = System.Windows.Visibility.Visible;
                OverView_Holder.Visibility = System.Windows.Visibility.Hidden;
                if (value != null)
                {
                    if (value.Count > 0)
                    {
                        this.Content_Holder.Children.Clear();
                        // The loop reads the property getter, which returns the value stored just
                        // above.
                        foreach (var item in Course_FAQ)
                        {
                            FAQ_Control ucrv = new FAQ_Control(item.question, item.description);
                            // Width ranges follow the purchase state, using the same 780 to 1000
                            // and 1235 to 1450 ranges as the resource rows.
                            if (Course_Details.course_detail.is_purchased == "0")
                            {
                                ucrv.Height = 110;
                                ucrv.MinWidth = 780;
                                ucrv.MaxWidth = 1000;
                            }
                            else
                            {
                                ucrv.Height = 110;
                                ucrv.MinWidth = 1235;
                                ucrv.MaxWidth = 1450;
                            }
                            this.Content_Holder.Children.Add(ucrv);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Course record shared with every list builder. Clone hands the same object to the copy,
        /// so Change_Book_Purchase_Status on either control changes what both see.
        /// </summary>
        public Course_Details_Data Course_Details;
        public int Page_Loaded_Type = 0;
        public Tile Loaded_With_Tile;
        private bool isPayLater;

        /// <summary>
        /// Fills the header from Course_Details.course_detail. course_sp, tax_rate and mrp must
        /// parse as numbers, and tax must parse too whenever tax_rate is above 0 or skip_payment is
        /// "1"; validity must be non-null. Local_Image_Path must be stored before Item_Image_URL is
        /// assigned.
        /// </summary>
        public Book_Details_Viewer(Course_Details_Data Course_Details, string Local_Image_Path, bool Hide_Buy_Button, bool Hide_Description_Area, string image_url)
        {
            // InitializeComponent must run first, because every later line writes to named
            // elements from the XAML.
            InitializeComponent();
            currentPage = 1;
            // For appid "183" the currency prefix changes before MRP and Price are set, so their
            // texts use "Rs. ".
            if (App.clientdetails.appid == "183")
            {
                currency = "Rs. ";
                Gst_name.Text = " (VAT Included) ";
            }
            // Bindings get a new Client_details holding only the colours, logo path and version
            // copied from App.clientdetails.
            Client_details clientdetails = new Client_details
            {
                secondarycolor = App.clientdetails.secondarycolor,
                primarycolor = App.clientdetails.primarycolor,
                logopath = App.clientdetails.logopath,
                version = App.clientdetails.version,
                foreground_color_1 = App.clientdetails.foreground_color_1,
                foreground_color_2 = App.clientdetails.foreground_color_2
            };
            this.DataContext = clientdetails;
            // skip_payment "1" collapses the buy button and frees its space. Hide_Buy_Button below
            // only hides it and keeps the space.
            if (Course_Details.course_detail.skip_payment == "1")
            {
                btn_add_to_library.Visibility = Visibility.Collapsed;
            }
            Company_name.Text = "By " + App.clientdetails.Companyname;
            this.Photo_Saving_URL = Local_Image_Path;

            if (Hide_Buy_Button)
            {
                btn_add_to_library.Visibility = Visibility.Hidden;
            }

            // Collapsing the description and separator columns leaves more room for the content
            // area, which matches the wider purchased row sizes.
            if (Hide_Description_Area)
            {
                Description_Display_Area.Width = new GridLength(0);
                Saperator.Width = new GridLength(0);
            }

            this.Course_Details = Course_Details;

            this.Title = Course_Details.course_detail.title;


            // MRP comes from course_sp, while the selling price below comes from mrp.
            this.MRP = double.Parse(Course_Details.course_detail.course_sp);
            // With tax_rate above 0: if is_gst is "1", Price is mrp alone, labelled exclusive.
            // Otherwise Price is mrp plus tax, so 1000 + 180 = 1180, labelled inclusive. Both are
            // rounded to two places, so 1180.456 becomes 1180.46.
            if (double.Parse(Course_Details.course_detail.tax_rate) > 0)
            {
                if (Course_Details.course_detail.is_gst == "1")
                {
                    this.Price = double.Parse(Course_Details.course_detail.mrp);
                    this.Price = Math.Round(this.Price, 2);
                    Gst_name.Text = " (Exclusive of GST)";
                }
                else
                {
                    this.Price = double.Parse(Course_Details.course_detail.mrp) + double.Parse(Course_Details.course_detail.tax);
                    this.Price = Math.Round(this.Price, 2);
                    Gst_name.Text = " (Inclusive of GST)";
                }
            }
            else
            {
                // With no tax rate, Price is mrp unrounded and the GST label is blanked.
                this.Price = double.Parse(Course_Details.course_detail.mrp);

                Gst_name.Text = " ";
            }
            if (Course_Details.course_detail.skip_payment == "1")
            {
                // With skip_payment "1", the buy button is collapsed and the displayed amount is
                // course_sp + tax, for example 500 + 90 = 590. It is set after Price, whose setter
                // would overwrite it.
                double price = double.Parse(Course_Details.course_detail.course_sp) + double.Parse(Course_Details.course_detail.tax);
                Item_Price.Text = price > 0 ? currency + price.ToString() : "";
            }
            // Assigned after Photo_Saving_URL is set, because the Item_Image_URL setter reads or
            // downloads that file.
            this.Item_Image_URL = Course_Details.course_detail.desc_header_image;
            this.Book_Id = Course_Details.course_detail.id;
            // Validity text is hidden for the exact strings "0 Days" and "-1 Days"; any other
            // value is shown after the "Validity : " prefix.
            if (Course_Details.course_detail.validity.Equals("0 Days") || Course_Details.course_detail.validity.Equals("-1 Days"))
            {
                Validity.Text = "";
            }
            else
            {
                Validity.Text = "Validity : " + Course_Details.course_detail.validity;
            }
            Course_ID.Text = Course_Details.course_detail.id;
            // view_type "0" shows Online and "1" shows Offline; any other value, including null,
            // shows Package.
            Course_Type.Text = Course_Details.course_detail.view_type == "0" ? "Online" : (Course_Details.course_detail.view_type == "1" ? "Offline" : "Package");
        }

        /// <summary>
        /// Runs when the header image download ends. A failed or cancelled download deletes the
        /// partial file, so the zero-length or missing-file check in Item_Image_URL downloads again
        /// next time.
        /// </summary>
        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null || e.Cancelled)
            {
                try { File.Delete(Photo_Saving_URL); } catch { }
                return;
            }
            // On success the image is loaded one second later through Delay_Executer. The work
            // goes through Dispatcher.Invoke because Book_Image can only be changed on its owning
            // UI thread.
            Delay_Executer executer = new Delay_Executer();
            executer.Intervel = TimeSpan.FromSeconds(1);
            executer.Delayed_Worker += (object s, EventArgs ea) =>
            {
                base.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        // The existence check and the empty catch keep a missing or unreadable
                        // file from breaking the UI; the image then simply stays unchanged.
                        if (File.Exists(this.Photo_Saving_URL))
                        {
                            BitmapImage image = new BitmapImage(new Uri(this.Photo_Saving_URL));
                            Book_Image.Source = image;
                        }
                    }
                    catch
                    {
                    }
                });
            };
            executer.Start();
        }

        public event EventHandler Force_Log_Out;
        public event EventHandler Add_To_Library_Click;
        public event EventHandler Purchase_Course_Click;
        public event EventHandler Resource_Click;
        public event EventHandler Combo_Click;
        public event EventHandler folder_Click;
        public event EventHandler folder_Resource_Click;
        /// <summary>
        /// Checks the connection before raising either event. If the check throws, the click still
        /// goes ahead.
        /// </summary>
        private void btn_add_to_library_Click(object sender, RoutedEventArgs e)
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
            // A Price of exactly 0 adds the course to the library; any other value raises
            // Purchase_Course_Click.
            if (this.Price == 0)
            {
                Add_To_Library_Click?.Invoke(this, null);
            }
            else
            {
                Purchase_Course_Click?.Invoke(this, null);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
        
        
        
        /// <summary>
        /// Opens a resource row for the host through Resource_Click, after the connection check.
        /// </summary>
        private void Resource_Mouse_Down(object sender, MouseButtonEventArgs e)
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
            
            // While App.Download_click is set, row clicks are ignored entirely.
            if (!App.Download_click)
            {
                // App.pdf_click consumes exactly one row click and is cleared here, so a click
                // already handled as a PDF press does not also open the resource.
                if (App.pdf_click)
                {
                    App.pdf_click = false;
                    return;
                }
                Resource_Click?.Invoke(sender, e);
            }
        }

        private void Combo_Course_Mouse_Down(object sender, MouseButtonEventArgs e)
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
            Combo_Click?.Invoke(sender, e);
        }

        /// <summary>
        /// Marks the shared course record as purchased, so rows built later get the wider purchased
        /// widths. It also hides the buy button and collapses the description and separator
        /// columns.
        /// </summary>
        internal void Change_Book_Purchase_Status()
        {
            Course_Details.course_detail.is_purchased = "1";
            btn_add_to_library.Visibility = Visibility.Hidden;
            Description_Display_Area.Width = new GridLength(0);
            Saperator.Width = new GridLength(0);
        }

        private void Border_Loaded(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// The image border gets a fixed 400 by 240 size once it loads.
        /// </summary>
        private void Course_Image_Border_Loaded(object sender, RoutedEventArgs e)
        {
            int height = 240;
            Course_Image_Border.Height = height;
            Course_Image_Border.Width = 400;
        }

        /// <summary>
        /// Creates a fresh control for the same course and cache path; a purchased course gets both
        /// the buy button and the description area hidden. The content lists are not copied, so the
        /// copy shows no rows until the caller assigns one.
        /// </summary>
        public Book_Details_Viewer Clone()
        {
            // image_url is passed as null; the header image still comes from Photo_Saving_URL
            // through the constructor's Item_Image_URL assignment.
            Book_Details_Viewer bookDetails = new Book_Details_Viewer(this.Course_Details, this.Photo_Saving_URL, this.Course_Details.course_detail.is_purchased == "1", this.Course_Details.course_detail.is_purchased == "1", null);
            if (!string.IsNullOrEmpty(this.Course_Details.course_detail.desc_header_image))
            {
                bookDetails.Book_Image.Margin = new Thickness(5);
                bookDetails.Book_Image.Height = 220;
                bookDetails.Book_Image.Width = 390;
                bookDetails.Book_Image.MinWidth = 0;
                bookDetails.Book_Image.MaxHeight = 230;
            }
            // Field-like events can be assigned directly inside their declaring class. This copies
            // the current subscriber lists, so handlers added to either control afterwards do not
            // reach the other.
            bookDetails.Add_To_Library_Click = this.Add_To_Library_Click;
            bookDetails.Combo_Click = this.Combo_Click;
            bookDetails.Purchase_Course_Click = this.Purchase_Course_Click;
            bookDetails.Resource_Click = this.Resource_Click;
            bookDetails.Load_More_Data = this.Load_More_Data;
            bookDetails.Load_More_Course_Combo_Data = this.Load_More_Course_Combo_Data;
            bookDetails.folder_Click = this.folder_Click;
            bookDetails.folder_Resource_Click = this.folder_Resource_Click;
            bookDetails.pdfResourceClick = this.pdfResourceClick;
            return bookDetails;
        }

        public event EventHandler Load_More_Data;
        public event EventHandler Load_More_Course_Combo_Data;
        /// <summary>
        /// Paging on scroll: layer "3" appends from the in-memory list through AddData, while other
        /// layers ask the host through Load_More_Data. Combo course lists ask through
        /// Load_More_Course_Combo_Data. Exceptions are swallowed so a scroll never fails.
        /// </summary>
        private void Content_ScrollBar_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                if (Course_Master_Data != null)
                {
                    // The bottom is detected only when VerticalOffset equals ScrollableHeight
                    // exactly. A ScrollableHeight of 0 means the content fits without scrolling,
                    // so nothing is loaded.
                    if (Course_Master_Data.layer == "3")
                    {
                        var verticalOffset = Content_ScrollBar.VerticalOffset;
                        var maxVerticalOffset = Content_ScrollBar.ScrollableHeight;

                        if (maxVerticalOffset != 0)
                        {
                            if (maxVerticalOffset < 0 || verticalOffset == maxVerticalOffset)
                            {
                                // End of the Vertical scroll bar reached
                                AddData();
                            }
                        }
                    }
                    else
                    {
                        // Setting isLoadingMore before raising the event makes the host's next
                        // Combo_Course_List assignment append. When both lists are set, it also
                        // blocks the combo branch below during this same scroll event.
                        var verticalOffset = Content_ScrollBar.VerticalOffset;
                        var maxVerticalOffset = Content_ScrollBar.ScrollableHeight;
                        if (maxVerticalOffset != 0)
                        {
                            if (maxVerticalOffset < 0 || verticalOffset == maxVerticalOffset)
                            {
                                // End of the Vertical scroll bar reached                     
                                isLoadingMore = true;
                                Load_More_Data?.Invoke(this, e);
                            }
                        }
                    }
                }
                // Only one combo page is requested at a time, because isLoadingMore stays true
                // until the append path resets it. Requests stop when a short first page left the
                // list below ComboCourseLimit.
                if (Combo_Course_List != null)
                {
                    var verticalOffset = Content_ScrollBar.VerticalOffset;
                    var maxVerticalOffset = Content_ScrollBar.ScrollableHeight;

                    if (maxVerticalOffset != 0)
                    {
                        if (verticalOffset == maxVerticalOffset && !isLoadingMore)
                        {
                            if (Combo_Course_List.Count >= ComboCourseLimit)
                            {
                                // End of the Vertical scroll bar reached                     
                                isLoadingMore = true;
                                Load_More_Course_Combo_Data?.Invoke(this, e);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Appends up to 10 more layer "3" rows. Content_Holder's child count is used as the next
        /// index because layer "3" rows all go there; with 10 rows shown, this calls
        /// addDataToUI(10, 20).
        /// </summary>
        public void AddData()
        {
            int batchSize = 10;
            int startIndex = Content_Holder.Children.Count;
            int end = startIndex + batchSize;
            addDataToUI(startIndex, end);
        }
    }
}
