/*
 * Describes a test-series or course content item in one flat record close to Shop_Course_Content.
 * It has test fields, video and live fields, price fields and a shared Payload object. Almost all
 * fields are strings, so callers parse counts, marks, dates and flags.
 */
using System;
using System.Collections.Generic;
namespace WelneNia.Models
{
    /// <summary>
    /// Unlike FileResult and Shop_Course_Content, it has no with_validity field, and it adds
    /// course_name.
    /// </summary>
    public class Test_Series_Data
    {
        public string id { get; set; }
        public string result_date { get; set; }
        public string image { get; set; }
        public string test_series_name { get; set; }
        public string test_code { get; set; }
        public string test_type { get; set; }
        public string set_type { get; set; }
        public string start_date { get; set; }
        public string end_date { get; set; }
        public string is_locked { get; set; }
        public string is_reattempt { get; set; }
        public string attempt { get; set; }
        public string answers_by_student { get; set; }
        public string upload_allowed { get; set; }
        public string report_id { get; set; }
        public string marks { get; set; }
        public string state { get; set; }
        public string lang_used { get; set; }
        /// <summary>
        /// course_id also appears inside payload; the two are separate fields, and nothing here
        /// keeps them equal.
        /// </summary>
        public string course_id { get; set; }
        public Payload payload { get; set; }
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
        public string submission_type { get; set; }
        public string video_type { get; set; }
        public string is_chat_locked { get; set; }
        public string live_on { get; set; }
        public string video_length { get; set; }
        public string chat_node { get; set; }
        public string live_status { get; set; }
        public string open_in_app { get; set; }
        public string playtime { get; set; }
        public string lang_id { get; set; }
        public string total_questions { get; set; }
        public string time_in_mins { get; set; }
        public string correct_count { get; set; }
        public string incorrect_count { get; set; }
        public string cover_image { get; set; }
        public string mrp { get; set; }
        public string course_sp { get; set; }
        public string validity { get; set; }
        public string tax { get; set; }
        public string course_name { get; set; }
        public string question { get; set; }
        public string answers { get; set; }
        /// <summary>
        /// zoom_meeting_id and zoom_meeting_passcode are strings here, though FileResult types them
        /// as object.
        /// </summary>
        public string zoom_meeting_id { get; set; }
        public string zoom_meeting_passcode { get; set; }
        public string join_url { get; set; }
        /// <summary>
        /// Elements are plain objects, not BitrateUrl. They get neither the title display from
        /// BitrateUrl.ToString nor typed access to title and url. The using System directive
        /// supplies Object.
        /// </summary>
        public List<Object> bitrate_urls { get; set; }
        public string multiplayer { get; set; }
    }
}
