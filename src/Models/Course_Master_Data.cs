/*
 * Describes course content. Course_Master_Data pairs a layer string with a list of
 * Shop_Course_Content items. Shop_Course_Content is one flat type with fields for videos, live
 * sessions, tests, documents and prices. It nests a Payload, an ExtraParams and a list of
 * BitrateUrl entries. Course_Overview_Data, Course_FAQ_Data and CeoMessage hold text in
 * heading/data, question/description or English/Hindi form.
 */
using System.Collections.Generic;
namespace WelneNia.Models
{
    /// <summary>
    /// Nearly every field is a string. That includes flags such as is_live and is_locked and
    /// numbers such as total_marks, time_in_mins and video_length, so callers convert them before
    /// comparing or counting.
    /// </summary>
    public class Shop_Course_Content
    {
        public string id { get; set; }
        public string title { get; set; }
        public string image_icon { get; set; }
        public string c_code { get; set; }
        public string is_live { get; set; }
        public string total { get; set; }
        public string file_type { get; set; }
        public string file_url { get; set; }
        public string is_download { get; set; }
        public string thumbnail_url { get; set; }
        public string description { get; set; }
        public string video_type { get; set; }
        public string is_locked { get; set; }
        public string is_chat_locked { get; set; }
        public string is_drm { get; set; }
        public string live_on { get; set; }
        public string video_length { get; set; }
        public string video_duration { get; set; }
        public string chat_node { get; set; }
        public string live_status { get; set; }
        public string open_in_app { get; set; }
        public string playtime { get; set; }
        public string result_date { get; set; }
        public string image { get; set; }
        public string test_series_name { get; set; }
        public string test_code { get; set; }
        public string test_type { get; set; }
        public string set_type { get; set; }
        public string total_marks { get; set; }
        public string start_date { get; set; }
        public string end_date { get; set; }
        public string lang_id { get; set; }
        public string total_questions { get; set; }
        public string time_in_mins { get; set; }
        public string report_id { get; set; }
        public string marks { get; set; }
        public string state { get; set; }
        public string correct_count { get; set; }
        public string incorrect_count { get; set; }
        public string lang_used { get; set; }
        public string cover_image { get; set; }
        public string mrp { get; set; }
        public string course_sp { get; set; }
        public string validity { get; set; }
        public string tax { get; set; }
        public string is_reattempt { get; set; }
        public string answers_by_student { get; set; }
        public string upload_allowed { get; set; }
        public string attempt { get; set; }
        public string vdc_id { get; set; }
        public string submission_type { get; set; }
        public string question { get; set; }
        public string answers { get; set; }
        public string remaining_time { get; set; }
        public Payload payload { get; set; }
        public ExtraParams extra_params { get; set; }
        public string day_wise { get; set; }
        public string isDayWiseValidate { get; set; }
        public string isValidDateForVideo { get; set; }
        /// <summary>
        /// with_validity is an int, unlike its string neighbours validity_start_date,
        /// validity_end_date and with_validity_message.
        /// </summary>
        public int with_validity { get; set; }
        public string validity_start_date { get; set; }
        public string validity_end_date { get; set; }
        public string with_validity_message { get; set; }
        public string zoom_meeting_id { get; set; }
        public string zoom_meeting_passcode { get; set; }
        public string join_url { get; set; }
        /// <summary>
        /// Each BitrateUrl shows as its title through ToString, so this list can be bound straight
        /// to a selector that displays item text.
        /// </summary>
        public List<BitrateUrl> bitrate_urls { get; set; }
        public string multiplayer { get; set; }
        /// <summary>
        /// Typed object, so it can hold a value of any type, such as a number, a string or null;
        /// readers check the runtime type before using it.
        /// </summary>
        public object FROM_UNIXTIMEchat_userlive_from { get; set; }
        public string is_bookmarked { get; set; }
        public string p_chat_user { get; set; }
        public string had_pdf { get; set; }
        public string is_encrypted { get; set; }
        public string pdf_view_url { get; set; }
        public string zoom_sdk_token { get; set; }
    }

    public class BitrateUrl
    {
        public string title { get; set; }
        public string url { get; set; }
        /// <summary>
        /// Returns title, so UI list controls that show an item's ToString label each entry by its
        /// title; a null title shows no text.
        /// </summary>
        public override string ToString()
        {
            return title;
        }
    }

    /// <summary>
    /// Extra settings for a content item; all six fields are strings, including demo_percent and
    /// is_limited.
    /// </summary>
    public class ExtraParams
    {
        public string demo_percent { get; set; }
        public string videotoken { get; set; }
        public string feedback_video { get; set; }
        public string floating_number { get; set; }
        public string vod_chat { get; set; }
        public string is_limited { get; set; }
    }





    /// <summary>
    /// A heading and data text pair; Course_Overview_Data uses it for both description and
    /// description_2.
    /// </summary>
    public class Course_Description
    {
        public string heading { get; set; }
        public string data { get; set; }
    }

    public class Course_Master_Data
    {
        public string layer { get; set; }
        /// <summary>
        /// Starts as an empty list, so a new instance can be enumerated or appended to without a
        /// null check.
        /// </summary>
        public List<Shop_Course_Content> list { get; set; } = new List<Shop_Course_Content>();
    }
    /// <summary>
    /// Holds English and Hindi message text; Meta in Get_Course_Tile.cs refers to this type.
    /// </summary>
    public class CeoMessage
    {
        public string ceo_message_english { get; set; }
        public string ceo_message_hindi { get; set; }
    }

    /// <summary>
    /// visibility is a string, and the two sections share the Course_Description type.
    /// </summary>
    public class Course_Overview_Data
    {
        public string visibility { get; set; }
        public Course_Description description { get; set; }
        public Course_Description description_2 { get; set; }
    }
    public class Course_FAQ_Data
    {
        public string question { get; set; }
        public string description { get; set; }
    }
}
