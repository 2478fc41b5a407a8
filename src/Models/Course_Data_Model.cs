/*
 * Models a course listing. CourseData wraps a status flag, a message and a list of Course_Data
 * entries, plus four int counters. Each Course_Data carries its pricing list, its extra flags and
 * an optional search detail. Values are mostly strings; sub_cat_id and the wrapper's counters are
 * the only ints.
 */
using System.Collections.Generic;

namespace WelneNia.Models
{
    public class Price
    {
        public string id { get; set; }
        public string price { get; set; }
        public string attribute { get; set; }
        public string validity { get; set; }
        public string course_id { get; set; }
    }

    public class Course_Data
    {
        public string id { get; set; }
        public string title { get; set; }
        public string cover_image { get; set; }
        public string batch_id { get; set; }
        /// <summary>
        /// sub_cat_id is an int while every other id here is a string, so matching it against them
        /// needs a conversion, for example "12" against 12.
        /// </summary>
        public int sub_cat_id { get; set; }
        public string expiry_date { get; set; }
        public string purchase_date { get; set; }

        public string mrp { get; set; }
        public string txn_id { get; set; }

        /// <summary>
        /// Each Price carries its own course_id, validity and price, all as text. Nothing enforces
        /// that its course_id equals this course's id.
        /// </summary>
        public List<Price> prices { get; set; }
        public string course_sp { get; set; }
        public string validity { get; set; }
        public string desc_header_image { get; set; }
        public string is_purchased { get; set; }
        public string is_live { get; set; }
        public string live_status { get; set; }
        public string view_type { get; set; }
        public string tax { get; set; }
        public string segment_information { get; set; }

        public string type_id { get; set; }
        public string subject_id { get; set; }
        public string lang_id { get; set; }
        /// <summary>
        /// This is null when not assigned. home_screen and is_new inside it are strings too.
        /// </summary>
        public ExtraJson extra_json { get; set; }
        public string cat_type { get; set; }
        public string content_type { get; set; }
        public string course_view_type { get; set; }
        public string combo_course_ids { get; set; }
        public string is_activated { get; set; }
        /// <summary>
        /// Set only in search replies, where each course carries its detail block. standard_data
        /// and exam_data are kept as received (any JSON shape) and only shown as text.
        /// </summary>
        public CourseDetail course_detail { get; set; }
        public object standard_data { get; set; }
        public object exam_data { get; set; }
    }

    public class ExtraJson
    {
        public string home_screen { get; set; }
        public string is_new { get; set; }
    }

    /// <summary>
    /// Nothing here ties status to data. An instance can hold status false with a filled list, or
    /// status true with data null.
    /// </summary>
    public class CourseData
    {
        public bool status { get; set; }
        public string message { get; set; }
        public List<Course_Data> data { get; set; }
        public int time { get; set; }
        public int interval { get; set; }
        public int limit { get; set; }
        public int cd_time { get; set; }


    }
}
