/*
 * Describes a subjective test result together with its discussion video, top rankers and the video
 * payload types. Subjective_test_Model links to one DiscussionVideo and a list of TopRanker
 * entries. subjective_video_data holds a Video_data, which in turn holds an ExtraParams_video.
 * Most fields are strings, flags such as is_download and is_drm_protected included.
 */
using System;
using System.Collections.Generic;

namespace WelneNia.Models
{
    public class Subjective_test_Model
    {
        public string test_series_name { get; set; }
        public string total_marks { get; set; }
        /// <summary>
        /// Typed Object, so it may hold a number, a string or null, and readers must check the
        /// runtime type before use.
        /// </summary>
        public Object marks { get; set; }
        public Object result_id { get; set; }
        public string solutions { get; set; }
        public string daily_assigment { get; set; }
        public DiscussionVideo discussion_video { get; set; }
        public string rank { get; set; }
        public string remarks { get; set; }
        /// <summary>
        /// Null until assigned, like the other reference-typed fields.
        /// </summary>
        public List<TopRanker> top_rankers { get; set; }
    }
    public class DiscussionVideo
    {
        public string id { get; set; }
        public string file_url { get; set; }
        public string bitrate_urls { get; set; }
        public string title { get; set; }
        public string thumbnail_url { get; set; }
        public string file_type { get; set; }
        public string video_type { get; set; }
        public string is_download { get; set; }
        public string vdc_id { get; set; }
        public string is_drm_protected { get; set; }
        public string multiplayer { get; set; }
        public string extra_params { get; set; }
    }
    public class TopRanker
    {
        public string id { get; set; }
        public string name { get; set; }
        public string profile_picture { get; set; }
        public string marks { get; set; }
    }
    public class subjective_video_data
    {
        /// <summary>
        /// Each list is of object, so its elements have no declared shape and must be cast or
        /// inspected by readers.
        /// </summary>
        public List<object> pdf { get; set; }
        public List<object> poll { get; set; }
        public List<object> index { get; set; }
        public List<object> bookmark { get; set; }
        public Video_data video { get; set; }
        public List<object> advertise_video { get; set; }
    }
    public class ExtraParams_video
    {
        public string demo_percent { get; set; }
        public string videotoken { get; set; }
        public string feedback_video { get; set; }
        public string floating_number { get; set; }
        public string vod_chat { get; set; }
        public string is_limited { get; set; }
        public string public_chat { get; set; }
    }

    /// <summary>
    /// video_length and remaining_time are strings, so any time arithmetic needs parsing first.
    /// </summary>
    public class Video_data
    {
        public ExtraParams_video extra_params { get; set; }
        public string video_length { get; set; }
        public string multiplayer { get; set; }
        public string remaining_time { get; set; }
    }
}
