/*
 * Groups the records for offline downloads as nested classes: per-user video and PDF entries,
 * download info records that add a source URL and a Process field, and a per-user course list with
 * purchase and expiry data. Every field is a string, including times, validity, totals and dates.
 * Any parsing or comparison of these values therefore happens in calling code, and a bad value
 * fails there rather than on assignment.
 */
namespace WelneNia.Models
{
    /// <summary>
    /// Has no members of its own; it only scopes the nested types, for example
    /// Offline_Download.Offline_Data.
    /// </summary>
    public class Offline_Download
    {
        public class Offline_Data
        {
            public string User_Id { get; set; }
            public string Course_Id { get; set; }
            public string viewtime { get; set; }
            public string starttime { get; set; }
            public string Video_Id { get; set; }
            public string endtime { get; set; }
            public string type { get; set; }
            public string File_Path { get; set; }
            public string File_Name { get; set; }
            public string Validity { get; set; }
            public string total { get; set; }
        }

        public class Offline_pdf_Data
        {
            public string User_Id { get; set; }
            public string Course_Id { get; set; }
            public string Pdf_Id { get; set; }
            public string File_Path { get; set; }
            public string File_Name { get; set; }
        }

        /// <summary>
        /// Keeps the User_Id, Course_Id, Video_Id, file, Validity and total fields of Offline_Data,
        /// and adds the source Url, Vdc_ID, Stream_Id, Quality, Expiry_Date and Process.
        /// </summary>
        public class Offline_Video_Info
        {
            public string User_Id { get; set; }
            public string Url { get; set; }
            public string Course_Id { get; set; }
            public string Video_Id { get; set; }
            public string Vdc_ID { get; set; }
            public string Stream_Id { get; set; }
            public string File_Path { get; set; }
            public string File_Name { get; set; }
            public string Validity { get; set; }
            public string total { get; set; }
            public string Quality { get; set; }
            public string Expiry_Date { get; set; }
            public string Process { get; set; }
        }

        public class Offline_Pdf_Info
        {
            public string User_Id { get; set; }
            public string File_Url { get; set; }
            public string Course_Id { get; set; }
            public string Pdf_Id { get; set; }
            public string File_Path { get; set; }
            public string File_Name { get; set; }
            public string Process { get; set; }
        }

        public class course_data_list
        {
            public string User_Id { get; set; }
            public string Expiry_date { get; set; }
            public string Course_Id { get; set; }
            public string Purchase_date { get; set; }
            public string Validity { get; set; }
            public string Is_purchased { get; set; }
            public string Title { get; set; }
        }
    }
}
