/*
 * Gathers everything attached to one video: its PDFs, polls, index marks, bookmarks, live chat
 * settings and the video's own parameters. Get_Video_Data is the container, and Video nests
 * ExtraParamss for the per-video switches. Every leaf value is a string, including times, ports
 * and flags.
 */
using System.Collections.Generic;

namespace WelneNia.Models
{
    public class Get_Video_Data
    {
        public List<Poll_Pdf> pdf { get; set; }
        public List<Poll_Data> poll { get; set; }
        /// <summary>
        /// Poll_Index and Bookmark have identical members but are separate types, so a list of one
        /// cannot be assigned to the other's property.
        /// </summary>
        public List<Poll_Index> index { get; set; }
        public List<Bookmark> bookmark { get; set; }
        public Live_Chat live_chat { get; set; }
        public Video video { get; set; }
    }

    public class ExtraParamss
    {
        public string demo_percent { get; set; }
        public string videotoken { get; set; }
        public string feedback_video { get; set; }
        public string floating_number { get; set; }
        public string vod_chat { get; set; }
        public string is_limited { get; set; }
        public string public_chat { get; set; }
    }

    public class Video
    {
        public ExtraParamss extra_params { get; set; }
        public string video_length { get; set; }
        public string multiplayer { get; set; }
        /// <summary>
        /// remaining_time and video_length are text. Compared as strings, values of different
        /// lengths come out in the wrong order ("90" sorts after "120"), so parse them first.
        /// </summary>
        public string remaining_time { get; set; }
        public string p_chat_user { get; set; }
    }

    public class Poll_Pdf
    {
        public string id { get; set; }
        public string video_id { get; set; }
        public string pdf_title { get; set; }
        public string course_ids { get; set; }
        public string course_names { get; set; }
        public string is_downloadable { get; set; }
        public string pdf_url { get; set; }
        public string pdf_thumbnail { get; set; }
        public string page_count { get; set; }
        public string created_by { get; set; }
        public string creation_time { get; set; }
        public string status { get; set; }
    }

    public class Poll_Index
    {
        public string id { get; set; }
        public string user_id { get; set; }
        public string v_fk { get; set; }
        /// <summary>
        /// time is text here as well, and nothing fixes its unit or format.
        /// </summary>
        public string time { get; set; }
        public string info { get; set; }
    }

    public class Bookmark
    {
        public string id { get; set; }
        public string user_id { get; set; }
        public string v_fk { get; set; }
        public string time { get; set; }
        public string info { get; set; }
    }

    public class Live_Chat
    {
        public string PublishUrl { get; set; }
        public string SubscribeUrl { get; set; }
        public string listenUrl { get; set; }
        /// <summary>
        /// port is a string. Building a socket address from it needs int parsing, and a null port
        /// makes int.Parse throw, while int.TryParse returns false.
        /// </summary>
        public string port { get; set; }
        public string type { get; set; }
        public string emoji_type { get; set; }
        public string chat_node { get; set; }
        public string setting_node { get; set; }
        public string poll_node { get; set; }
        public string is_firebase { get; set; }
        public string pollSocketUrl { get; set; }
        public string video_status { get; set; }
        public string video_wise_leaderboard { get; set; }
    }
}
