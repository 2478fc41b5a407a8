/*
 * Holds one poll: a question with four fixed option slots, four matching attempt fields, the
 * correct answer and the user's answer, and validity data.
 */
namespace WelneNia.Models
{
    public class Poll_Data
    {
        public string id { get; set; }
        /// <summary>
        /// The only field here that is not a string; it is a long and defaults to 0 when unset.
        /// </summary>
        public long delay { get; set; }
        public string answer { get; set; }
        public string attempt_1 { get; set; }
        public string attempt_2 { get; set; }
        public string attempt_3 { get; set; }
        public string attempt_4 { get; set; }
        public string option_1 { get; set; }
        public string option_2 { get; set; }
        public string option_3 { get; set; }
        public string option_4 { get; set; }
        public string question { get; set; }
        public string valid_till { get; set; }
        /// <summary>
        /// A string rather than a bool, so callers must compare the flag's text.
        /// </summary>
        public string disable_result { get; set; }
        public string video_id { get; set; }
        public string created { get; set; }
        public string status { get; set; }
        public string my_answer { get; set; }
        public string firebase_key { get; set; }

        public string app_id { get; set; }
    }
}
