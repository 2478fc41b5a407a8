/*
 * Holds one user's profile as strings, including the id, contact fields and device_id, each null
 * until assigned. Numeric-looking values such as mobile and c_code stay text, so leading zeros are
 * kept.
 */
namespace WelneNia.Models
{
    public class User_Data
    {
        public string id { get; set; }
        public string name { get; set; }
        public string profile_picture { get; set; }
        public string email { get; set; }
        public string username { get; set; }
        public string c_code { get; set; }
        public string mobile { get; set; }
        public string gender { get; set; }
        public string device_id { get; set; }
        public string creation_time { get; set; }
        public string status { get; set; }
        public string state { get; set; }
        public string city { get; set; }
        public string lang { get; set; }
    }
}
