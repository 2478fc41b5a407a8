/*
 * Holds app configuration and branding values as strings with no defaults, so each stays null
 * until set. These include logo, domain, contact details, theme, primary and secondary column
 * values, the Firebase key and URL, and policy links.
 */
namespace WelneNia.Models
{
   public partial class Local_filedata
    {
        public string logo { get; set; }
        public string domain { get; set; }
        public string app_icon { get; set; }
        public string email_id { get; set; }
        public string mobile_no { get; set; }
        public string description { get; set; }
        public string choose_theme { get; set; }
        public string company_name { get; set; }
        public string firebase_key { get; set; }
        public string firebase_url { get; set; }
        public string primary_column { get; set; }
        public string secondary_column { get; set; }
        public string privacy_policy_url { get; set; }
        public string term_condition_url { get; set; }
        public string app_id { get; set; }
    }
}
