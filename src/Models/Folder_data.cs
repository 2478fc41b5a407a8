/*
 * Holds a folder listing. Folder_data carries a status flag and separate lists of sub-folders
 * (FolderResult) and files (FileResult). FileResult is a flat record close to Shop_Course_Content,
 * with fields for tests, videos, live sessions and documents, and most of them are strings.
 */
using System.Collections.Generic;
namespace WelneNia.Models
{
    /// <summary>
    /// Both lists stay null until assigned, so readers check them before enumerating.
    /// </summary>
    public class Folder_data
    {
        public bool status { get; set; }
        public List<FileResult> file_result { get; set; }
        public List<FolderResult> folder_result { get; set; }
    }

    /// <summary>
    /// Holds id, title, image_icon and is_live, all strings. Get_folder_data nests a type with the
    /// same name and shape, which is a distinct type.
    /// </summary>
    public class FolderResult
    {
        public string id { get; set; }
        public string title { get; set; }
        public string image_icon { get; set; }
        public string is_live { get; set; }
    }


    /// <summary>
    /// Flags such as is_locked, is_live and is_reattempt, and counts such as total_marks,
    /// attempt_limit and correct_count, are strings and need parsing before numeric or boolean use.
    /// </summary>
    public class FileResult
    {
        public string id { get; set; }
        public string attempt_limit { get; set; }
        public string result_date { get; set; }
        public string image { get; set; }
        public string test_code { get; set; }
        public string test_type { get; set; }
        public string set_type { get; set; }
        public string total_marks { get; set; }
        public string start_date { get; set; }
        public string end_date { get; set; }
        public string lang_id { get; set; }
        public string total_questions { get; set; }
        public string time_in_mins { get; set; }
        public string is_reattempt { get; set; }
        public string report_id { get; set; }
        public string marks { get; set; }
        public string state { get; set; }
        public string correct_count { get; set; }
        public string incorrect_count { get; set; }
        public string lang_used { get; set; }
        public string is_chat_locked { get; set; }
        public string submission_type { get; set; }
        public string result_status { get; set; }
        public string description { get; set; }
        public string solutions { get; set; }
        public string question { get; set; }
        public string answers { get; set; }
        public string attempt { get; set; }
        public string answers_by_student { get; set; }
        public string upload_allowed { get; set; }
        public string is_locked { get; set; }
        public string title { get; set; }
        public string file_type { get; set; }
        /// <summary>
        /// payload and extra_params reuse the shared Payload and ExtraParams types.
        /// </summary>
        public Payload payload { get; set; }
        public string day_wise { get; set; }
        /// <summary>
        /// Both zoom fields here are typed object, while Shop_Course_Content types them as string,
        /// so copying between the two types needs a conversion such as ToString.
        /// </summary>
        public object zoom_meeting_id { get; set; }
        public object zoom_meeting_passcode { get; set; }
        public string vdc_id { get; set; }
        public string is_drm { get; set; }
        /// <summary>
        /// Entries are BitrateUrl, whose ToString returns the title.
        /// </summary>
        public List<BitrateUrl> bitrate_urls { get; set; }
        public string video_type { get; set; }
        public string file_url { get; set; }
        public string is_download { get; set; }
        public string thumbnail_url { get; set; }
        public string video_length { get; set; }
        public string chat_node { get; set; }
        /// <summary>
        /// Typed object, so it holds a value of any type, including null.
        /// </summary>
        public object FROM_UNIXTIMEchat_userlive_from { get; set; }
        public string live_status { get; set; }
        public string open_in_app { get; set; }
        public string multiplayer { get; set; }
        public string remaining_time { get; set; }
        public ExtraParams extra_params { get; set; }
        public string is_bookmarked { get; set; }
        public string video_duration { get; set; }
        public string is_live { get; set; }
        public string live_on { get; set; }
        /// <summary>
        /// The only int field in FileResult.
        /// </summary>
        public int with_validity { get; set; }
        public string validity_start_date { get; set; }
        public string validity_end_date { get; set; }
        public string with_validity_message { get; set; }
        public string isDayWiseValidate { get; set; }
        public string isValidDateForVideo { get; set; }
        public string join_url { get; set; }
        public string p_chat_user { get; set; }
        public string had_pdf { get; set; }
        public string is_encrypted { get; set; }
        public string pdf_view_url { get; set; }
        public string zoom_sdk_token { get; set; }
    }
}
