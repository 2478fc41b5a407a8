/*
 * Defines the plain data shapes for the live chat: a token reply with a registration flag, a
 * logout status, an outgoing message, and the display form of a message. MessageToSend and
 * MessageDisplayerInfo share the reply_* fields and message_id, so a reply reference can be copied
 * across field by field. They differ in how the date is held.
 */
namespace WelneNia.Models
{
    public class JWT_Data
    {
        public string jwt { get; set; }
        public string is_registered { get; set; }
    }

    public class Logout_Response_Params
    {
        public string status { get; set; }
    }

    public class MessageToSend
    {
        public string id { get; set; }
        public string course_id { get; set; }
        public string firebase_id { get; set; }
        public string message { get; set; }
        public string name { get; set; }
        /// <summary>
        /// A whole number held as long, which defaults to 0 when unset.
        /// </summary>
        public long date { get; set; }
        public string is_active { get; set; }
        public string profile_picture { get; set; }
        public string type { get; set; }
        public string platform { get; set; }
        public string pin { get; set; }
        public bool isplaying { get; set; }
        public string reply_Id { get; set; } 
        public string reply_Content { get; set; }
        public string reply_Image { get; set; }
        public string reply_Time { get; set; }
        public string message_id { get; set; }
        public string UserName { get; set; }
        public string locked_user_id { get; set; }
    }

    public class MessageDisplayerInfo
    {
        public string UserID { get; set; }
        public string UserName { get; set; }
        public string message_type { get; set; }
        public string Message { get; set; }
        public string UserImage { get; set; }
        /// <summary>
        /// Text here, while dateAgo below holds a long, so both forms can travel with one message.
        /// </summary>
        public string date { get; set; }
        /// <summary>
        /// Defaults to false when left unset.
        /// </summary>
        public bool Self_Message { get; set; }
        public string Name { get; set; }
        public string pin { get; set; }
        public string type { get; set; }
        public string video_id { get; set; }
        public string MessageUserType { get; set; }
        public string reply_Id { get; set; }
        public string reply_Content { get; set; }
        public string reply_Image { get; set; }
        public string reply_Time { get; set; }
        public string message_id { get; set; }
        public string is_edited { get; set; }
        public long dateAgo { get; set; }
    }

}
