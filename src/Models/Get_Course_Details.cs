/*
 * Describes one course. CourseDetail holds its id, text, pricing, validity, tax and purchase
 * flags, plus an Author object with a single title.
 */
namespace WelneNia.Models
{
    public class Author
    {
        public string title { get; set; }
    }

    /// <summary>
    /// Price and flag fields such as mrp, course_sp, tax_rate, is_purchased and is_gst are strings,
    /// so callers parse them before use.
    /// </summary>
    public class CourseDetail
    {
        public string id { get; set; }
        public string payment_mode { get; set; }
        public string content_type { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public string skip_topic { get; set; }
        /// <summary>
        /// course_syallbus_pdf and token_id are typed object, so they can hold any value, including
        /// null; check the runtime type before casting.
        /// </summary>
        public object course_syallbus_pdf { get; set; }
        public string cover_image { get; set; }
        public string desc_header_image { get; set; }
        public string mrp { get; set; }
        public string course_sp { get; set; }
        public string validity { get; set; }
        public string is_purchased { get; set; }
        public string view_type { get; set; }
        public string course_code { get; set; }
        public string valid_to { get; set; }
        public object token_id { get; set; }
        public string skip_payment { get; set; }
        public string cat_type { get; set; }
        public string token_activation { get; set; }
        public string delivery_charge { get; set; }
        public string is_gst { get; set; }
        public string display_locked { get; set; }
        public string tax_rate { get; set; }
        public Author author { get; set; }
        public string is_activated { get; set; }
        public string tax { get; set; }
        public string combo_course_ids { get; set; }
    }
}
