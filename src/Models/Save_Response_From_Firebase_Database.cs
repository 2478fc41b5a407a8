/*
 * Declares a notification shape that carries only a user ID, and a received chat message whose
 * fields partly mirror MessageToSend, including a long date.
 */
namespace WelneNia.Models
{
    public class FirbaseNotification
    {
        public string userId { get; set; }

    }

    public class MessageReceivedEMQX
    {
        public long date { get; set; }
        public string is_active { get; set; }
        public string name { get; set; }
        public string profile_picture { get; set; }
        public string pin { get; set; }
        public string id { get; set; }
        public string platform { get; set; }
        public string type { get; set; }
        public string message { get; set; }
        public string locked_user_id { get; set; }
        public string course_id { get; set; }
    }
}
