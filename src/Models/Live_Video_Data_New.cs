/*
 * Describes a live or recorded video item. Every field is a string except payload, a shared
 * Payload object, and bitrate_urls, a list of BitrateUrl entries that show their titles through
 * ToString. Flags such as is_live, is_locked and is_drm, and times such as live_on and playtime,
 * are parsed by callers.
 */
using System.Collections.Generic;
namespace WelneNia.Models
{
    public class Live_Video_Data_New
    {
        public string id { get; set; }
        public string file_type { get; set; }
        public string video_type { get; set; }
        public string file_url { get; set; }
        public string is_download { get; set; }
        public string thumbnail_url { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public string video_length { get; set; }
        public string chat_node { get; set; }
        public string live_status { get; set; }
        public string open_in_app { get; set; }
        public string playtime { get; set; }
        public string live_on { get; set; }
        public string start_date { get; set; }
        public string end_date { get; set; }
        public string is_live { get; set; }
        public string is_locked { get; set; }
        public string is_chat_locked { get; set; }
        public string course_name { get; set; }
        public string is_drm { get; set; }
        public string vdc_id { get; set; }
        public Payload payload { get; set; }
        public string zoom_meeting_passcode { get; set; }
        public string join_url { get; set; }
        public List<BitrateUrl> bitrate_urls { get; set; }
        public string multiplayer { get; set; }
    }
}
