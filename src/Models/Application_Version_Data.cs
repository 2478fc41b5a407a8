/*
 * Holds one record describing an app release and its feature switches. Release fields such as
 * version, min_version and force_update sit on the outer class, and a nested Permissions object
 * carries the per-app toggles, links and limits. Every member is a settable auto-property with no
 * logic, so values are stored exactly as assigned and nothing is validated or converted here.
 * Almost all values are strings, including ones that read as numbers or yes/no flags, so any
 * comparison or arithmetic has to parse them where they are used.
 */
namespace WelneNia.Models
{
    /// <summary>
    /// A new instance has every string member null, hide_tabs at 0 and permissions null until they
    /// are set, so readers must handle the unset case.
    /// </summary>
    public class Application_Version_Data
    {
        public string id { get; set; }
        public string platform { get; set; }
        public string version { get; set; }
        /// <summary>
        /// version and min_version are both text, so ordering them needs real version parsing.
        /// Compared as strings, "10.0" sorts before "9.0" because '1' comes before '9'.
        /// </summary>
        public string min_version { get; set; }
        public string force_update { get; set; }
        public string app_url { get; set; }
        public string app_id { get; set; }
        public string free_v { get; set; }
        /// <summary>
        /// This is null unless a value is assigned, so code reaching into permissions must check it
        /// first or it throws NullReferenceException.
        /// </summary>
        public Permissions permissions { get; set; }
        public string break_to { get; set; }
        public string break_from { get; set; }
        /// <summary>
        /// This is the only int on the outer class. An unset value reads as 0, which cannot be told
        /// apart from an explicit 0.
        /// </summary>
        public int hide_tabs { get; set; }
        public string app_url_86 { get; set; }
        public string is_security { get; set; }


        /// <summary>
        /// Nested in Application_Version_Data and named from outside as
        /// Application_Version_Data.Permissions. Many of its member names also appear on LeftMenu,
        /// but the two are unrelated types, so values must be copied across one by one.
        /// </summary>
        public class Permissions
        {
            /// <summary>
            /// Heights, limits and other counts are held as strings. For example, "120" has to go
            /// through int.Parse or int.TryParse before it can size anything, and TryParse is the
            /// one that returns false instead of throwing on an empty or null value.
            /// </summary>
            public string banner_height { get; set; }
            public string banner_height_bottom { get; set; }
            public string disable_pdf_download { get; set; }
            public string book_store_link { get; set; }
            public string youtube_link_data { get; set; }
            public string instagram_link_data { get; set; }
            public string facebook_link_data { get; set; }
            public string linkedin_link_data { get; set; }
            public string twitter_link_data { get; set; }
            public string telegram_link_data { get; set; }
            public string whatsapp_channel_data { get; set; }
            public string website_url { get; set; }
            public string book_store { get; set; }
            public string master_category_style { get; set; }
            public string mobile_number { get; set; }
            public string custom_course { get; set; }
            public string coupon { get; set; }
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
            public string course_delete { get; set; }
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
            public string gridview_subject { get; set; }
            public string audio_listen { get; set; }
            public string video_autoplay { get; set; }
            public string recent_watch { get; set; }
            public string paylater { get; set; }
            public string youtube_download { get; set; }
            public string same_content_view { get; set; }
            public string daily_poll { get; set; }
            public string test_submit_to_s3 { get; set; }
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
            public string PdfView_On_VideoList { get; set; }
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
            public string enable_screenshot { get; set; }
            public string show_app_review_list { get; set; }
            public string home_social { get; set; }
            /// <summary>
            /// There is a separate device limit for each platform, each one a string. Nothing in
            /// this class ties them to allow_multiple_device_login or single_device, or to each
            /// other.
            /// </summary>
            public string android_device_limit { get; set; }
            public string ios_device_limit { get; set; }
            public string windows_device_limit { get; set; }
            public string my_downloads_tab { get; set; }
            public string courses_validity_on_registration { get; set; }
            public string youtube_player_control { get; set; }
            public string app_language { get; set; }
            /// <summary>
            /// Keep every member name spelled as it stands. Renaming one changes the public name
            /// that every user of it compiles against.
            /// </summary>
            public string course_price_chang_time { get; set; }
        }


    }
}
