/*
 * Describes a list reply for PDF items. PdfRoot wraps a status, a message and a list of
 * NewPdfData, plus the same four counters as CourseData, except that cd_time is a long here.
 */
using System.Collections.Generic;

namespace WelneNia.Models
{
    public class NewPdfData
    {
        public string id { get; set; }
        public string video_id { get; set; }
        public string pdf_title { get; set; }
        public string is_downloadable { get; set; }
        public string pdf_url { get; set; }
        public string pdf_thumbnail { get; set; }
        public string page_count { get; set; }
        public string created_by { get; set; }
        public string creation_time { get; set; }
        public string status { get; set; }
        public string app_id { get; set; }
        public string course_names { get; set; }
        public string modified { get; set; }
        public string extra_json { get; set; }
        public string is_encrypted { get; set; }
        /// <summary>
        /// encryption_key is typed object, so it holds whatever was assigned. Read it with a type
        /// check rather than a cast to string, which throws InvalidCastException for any other
        /// type.
        /// </summary>
        public object encryption_key { get; set; }
        public string pdf_view_url { get; set; }
    }

    public class PdfRoot
    {
        public bool status { get; set; }
        public string message { get; set; }
        public List<NewPdfData> data { get; set; }
        public int time { get; set; }
        public int interval { get; set; }
        public int limit { get; set; }
        public long cd_time { get; set; }
    }

}
