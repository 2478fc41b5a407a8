/*
 * Models the app-settings record. Settings holds a theme string and two sections, LeftMenu and
 * Bottom, each a flat list of switches, links and texts. LeftMenu repeats most member names from
 * Application_Version_Data.Permissions and adds menu, dashboard and social entries, while Bottom
 * covers tab and screen toggles. Every leaf is a string; zoom_detail is an object holding two more
 * strings. Flags must therefore be compared as text and counts parsed before use, and any entry
 * never assigned reads as null.
 */
namespace WelneNia.Models
{
    /// <summary>
    /// LeftMenu and Bottom share several names, such as home, library, courses and top_banner.
    /// These are separate properties on separate types, so setting one leaves the other untouched.
    /// </summary>
    public class LeftMenu
    {
        /// <summary>
        /// banner_height and banner_height_bottom are text. A value such as "150" must be parsed to
        /// a number before it can size anything, and int.TryParse returns false for null or empty
        /// values instead of throwing.
        /// </summary>
        public string banner_height { get; set; }
        public string in_app_downloads { get; set; }
        public string home { get; set; }
        public string library { get; set; }
        public string live_class { get; set; }
        public string live_test { get; set; }
        public string create_test { get; set; }
        public string disable_pdf_download { get; set; }
        public string notification { get; set; }
        public string downloads { get; set; }
        public string top_layout { get; set; }
        public string top_banner { get; set; }
        public string batch_course { get; set; }

        public string courses { get; set; }
        public string floatingActionButtonLayer3 { get; set; }

        /// <summary>
        /// is_paid_course and is_free_course are independent strings, and nothing here stops both
        /// from holding the same value.
        /// </summary>
        public string is_paid_course { get; set; }
        public string is_free_course { get; set; }
        public string is_purchase_toolbar { get; set; }


        public string course_delete { get; set; }
        public string coupon { get; set; }
        public string book_store { get; set; }
        public string book_store_link { get; set; }
        public string coursetransfer { get; set; }

        public string usagehistory { get; set; }
        public string purchasehistory { get; set; }
        public string invitefriends { get; set; }
        public string contactus { get; set; }
        public string settings { get; set; }
        public string logout { get; set; }
        public string chat_pin_unpin { get; set; }

        public string paylater { get; set; }
        public string gridview_subject { get; set; }
        public string banner_height_bottom { get; set; }
        /// <summary>
        /// Both *_link_data names and plain *_link names exist for the same networks; the plain
        /// ones come further down. They are independent properties, and nothing keeps them in step.
        /// </summary>
        public string youtube_link_data { get; set; }
        public string instagram_link_data { get; set; }
        public string facebook_link_data { get; set; }
        public string linkedin_link_data { get; set; }
        public string twitter_link_data { get; set; }
        public string telegram_link_data { get; set; }
        public string whatsapp_channel_data { get; set; }

        public string website_url { get; set; }
        public string master_category_style { get; set; }
        public string mobile_number { get; set; }
        public string custom_course { get; set; }

        public string google_login { get; set; }
        public string contactus_email { get; set; }

        public string contactus_mobile1 { get; set; }
        public string contactus_mobile2 { get; set; }
        public string libmedia_key { get; set; }
        public string drm_access_key { get; set; }
        public string drm_secret_key { get; set; }
        public string welnenia_account_id { get; set; }
        public string main_category_image { get; set; }
        public string email_show { get; set; }

        public string greeting { get; set; }

        public string country { get; set; }
        public string date_of_birth { get; set; }
        public string is_expert { get; set; }
        public string share_content { get; set; }
        public string disable_name_edit { get; set; }
        public string payment_privacy { get; set; }
        public string contact_us_query { get; set; }
        public string kyc_form { get; set; }
        public string single_device { get; set; }
        public string is_cart { get; set; }
        public string is_rating { get; set; }
        public string course_certificate { get; set; }
        public string reward { get; set; }
        public string exoPlayer { get; set; }
        public string resume_test { get; set; }
        public string doubt_topic { get; set; }
        public string is_state_validate { get; set; }
        public string is_gstin { get; set; }

        public string WhatsApp_Notification { get; set; }
        public string doubt_isbn_error_report { get; set; }
        public string neet_based_test { get; set; }
        public string father_name { get; set; }
        public string alt_mobile { get; set; }
        public string caste_category { get; set; }
        public string proof_marksheet { get; set; }
        public string profile_picture { get; set; }
        public string gender { get; set; }
        public string address { get; set; }
        public string pin_code { get; set; }
        public string language { get; set; }
        public string audio_listen { get; set; }
        public string video_autoplay { get; set; }
        public string recent_watch { get; set; }
        public string youtube_download { get; set; }
        public string same_content_view { get; set; }
        public string daily_poll { get; set; }
        public string test_submit_to_s3 { get; set; }

        /// <summary>
        /// allow_multiple_device_login, single_device and the three per-platform limits further
        /// down are separate strings. This class does not check that they agree.
        /// </summary>
        public string allow_multiple_device_login { get; set; }
        public string Website_Enquery { get; set; }
        public string is_daily_question { get; set; }
        public string is_home_gride { get; set; }
        public string is_live_class_pdf { get; set; }
        public string preference_selection_type { get; set; }
        public string only_wrong_question { get; set; }
        public string otp_login { get; set; }
        public string custom_youtube_player { get; set; }

        public string enroll_now { get; set; }
        public string show_student_class { get; set; }
        public string show_scholarship_applied { get; set; }
        public string hide_signup { get; set; }



        public string delete_account { get; set; }
        public string doubt_firebase_chat { get; set; }
        public string hide_price_on_purchase { get; set; }
        public string government_id { get; set; }
        public string hide_FIB { get; set; }

        public string redirect_link { get; set; }
        public string floating_mobile_number { get; set; }
        public string horizontal_course { get; set; }
        public string melroren_maths_flavour { get; set; }

        /// <summary>
        /// The dashboard_* entries are separate strings. A test such as value == "1" is false for
        /// null, "" and "0" alike, so that test alone cannot tell those cases apart.
        /// </summary>
        public string dashboard_liveclass { get; set; }

        public string dashboard_trendingcourses { get; set; }
        public string dashboard_educatorsection { get; set; }
        public string dashboard_testimonials { get; set; }
        public string dashboard_whatsApp_banner { get; set; }
        public string dashboard_socialmedia_icons { get; set; }
        public string show_all_tile { get; set; }
        public string enable_clevertap { get; set; }
        public string enable_screenshot { get; set; }

        /// <summary>
        /// There is one limit per platform, held as text. A value such as "2" needs parsing before
        /// it can be compared with a device count, and an unset limit is null, not zero.
        /// </summary>
        public string android_device_limit { get; set; }
        public string ios_device_limit { get; set; }
        public string windows_device_limit { get; set; }
        public string my_downloads_tab { get; set; }
        public string courses_validity_on_registration { get; set; }
        public string youtube_player_control { get; set; }
        public string app_language { get; set; }
        public string course_price_chang_time { get; set; }

        public string is_practice_enabled { get; set; }
        public string is_resume_enabled { get; set; }
        public string hide_offer_price { get; set; }
        public string custom_payment { get; set; }

        public string book_quantity { get; set; }
        public string book_stock { get; set; }

        public string feedback { get; set; }
        public string user_support { get; set; }

        public string current_affair { get; set; }
        public string youtube_link { get; set; }
        public string instagram_link { get; set; }
        public string facebook_link { get; set; }
        public string linkedin_link { get; set; }
        public string twitter_link { get; set; }
        public string telegram_link { get; set; }

        public string website { get; set; }
        /// <summary>
        /// book_mark and bookmark are two distinct properties that differ only by the underscore,
        /// so assigning one does not set the other.
        /// </summary>
        public string book_mark { get; set; }
        public string faq { get; set; }
        public string suggestion { get; set; }
        public string complaint { get; set; }
        public string bookmark { get; set; }
        /// <summary>
        /// pdfDownload here and disable_pdf_download above are separate strings, and nothing here
        /// makes them consistent.
        /// </summary>
        public string pdfDownload { get; set; }
        public string user_preference { get; set; }
        public string user_wallet { get; set; }
        public string test_report { get; set; }
        public string Events { get; set; }
        public string new_event { get; set; }
        public string my_event { get; set; }
        public string attendance_report { get; set; }
        public string course_group_chat { get; set; }
        public string whatsapp_channel { get; set; }
        public string cumulative_test_report { get; set; }
        public string notice_board { get; set; }
        public string book_functionality { get; set; }
        public string watermark_on_pdf { get; set; }
        public string search_on_top { get; set; }
        public string hide_feed_category { get; set; }

        /// <summary>
        /// live_class_feedback and test_feedback are the last string entries; zoom_detail after
        /// them is the only member of LeftMenu that is not a string.
        /// </summary>
        public string live_class_feedback { get; set; }
        public string test_feedback { get; set; }

        /// <summary>
        /// This is null unless assigned. Its two keys are read through zoom_detail.access_key and
        /// zoom_detail.secret_key, so check zoom_detail first.
        /// </summary>
        public ZoomDetail zoom_detail { get; set; }

    }

    /// <summary>
    /// Two-string holder reached from LeftMenu through zoom_detail. One instance is shared only if
    /// the same object is assigned to more than one LeftMenu.
    /// </summary>
    public class ZoomDetail
    {
        public string access_key { get; set; }
        public string secret_key { get; set; }
    }

    /// <summary>
    /// The first fifteen members share names with LeftMenu, from home through is_purchase_toolbar.
    /// The members from filter through doubt appear only here.
    /// </summary>
    public class Bottom
    {
        public string home { get; set; }
        public string library { get; set; }
        public string live_class { get; set; }
        public string live_test { get; set; }
        public string courses { get; set; }
        public string batch_course { get; set; }
        public string top_banner { get; set; }
        public string top_layout { get; set; }
        public string downloads { get; set; }
        public string create_test { get; set; }
        public string notification { get; set; }
        public string floatingActionButtonLayer3 { get; set; }

        public string is_paid_course { get; set; }
        public string is_free_course { get; set; }
        public string is_purchase_toolbar { get; set; }
        public string filter { get; set; }
        /// <summary>
        /// layout_type is free text, and nothing limits it to a fixed set of values.
        /// </summary>
        public string layout_type { get; set; }
        public string bottom_banner { get; set; }
        public string invoice_tnc { get; set; }
        public string contact_us { get; set; }
        public string poll_management { get; set; }
        public string attachment { get; set; }
        public string seek_bar { get; set; }
        public string audio { get; set; }
        public string doubt { get; set; }



    }

    /// <summary>
    /// left_menu and bottom are null until assigned, so a reader must check each section before
    /// using its members.
    /// </summary>
    public class Settings
    {
        public string theme { get; set; }
        public LeftMenu left_menu { get; set; }
        public Bottom bottom { get; set; }
    }
}
