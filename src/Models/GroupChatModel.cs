/*
 * Groups the chat message shapes under one internal class, so they are reachable only inside this
 * assembly, under names such as GroupChatModel.MessageModel. MessageModel is the loose form used
 * by Root and SendMessage, with object-typed ids. Message is the stricter form inside
 * GroupMessage, with int ids. Groups ties a chat group's settings to its list of GroupMessage
 * entries, and GroupRoot wraps one Groups with a message string.
 */
using System;
using System.Collections.Generic;


namespace WelneNia.Models
{
    internal class GroupChatModel
    {
        public class MessageModel
        {
            /// <summary>
            /// id, pin, userId and group_id are typed object, so each accepts a number or a string
            /// alike. Comparing two of them with == compares references, so two boxed 5s are not
            /// equal that way; use Equals or convert them first.
            /// </summary>
            public object id { get; set; }
            public object pin { get; set; }

            /// <summary>
            /// date is a long, and nothing here fixes whether it counts seconds or milliseconds.
            /// </summary>
            public long date { get; set; }
            public string name { get; set; }
            public string type { get; set; }
            public object userId { get; set; }
            public string platform { get; set; }
            public string message { get; set; }
            public object group_id { get; set; }
            public string is_active { get; set; }
            public string is_edited { get; set; }
            public string viewType { get; set; }
            public string course_id { get; set; }
            public bool isplaying { get; set; }
            public string profile_picture { get; set; }
            /// <summary>
            /// Set on a reply: the answered message's id, text, image URL and time, as in MessageDisplayerInfo.
            /// </summary>
            public string reply_Id { get; set; }
            public string reply_Content { get; set; }
            public string reply_Image { get; set; }
            public string reply_Time { get; set; }

        }

        /// <summary>
        /// This nested Root is distinct from the namespace-level Root in State_List. Inside
        /// GroupChatModel, the bare name Root means this one.
        /// </summary>
        public class Root
        {
            public int id { get; set; }
            public int group_id { get; set; }
            public string created { get; set; }
            public MessageModel message { get; set; }
        }

        public class SendMessage
        {
            public int roomId { get; set; }
            public MessageModel message { get; set; }
            public string chatId { get; set; }
        }




        public class GroupMessage
        {
            public int id { get; set; }
            public Message message { get; set; }
            public int group_id { get; set; }
            /// <summary>
            /// created is a DateTime here but a string on Root, so the same value needs formatting
            /// in one shape and parsing in the other.
            /// </summary>
            public DateTime created { get; set; }
        }

        public class Groups
        {
            public int id { get; set; }
            public int course_id { get; set; }
            public string group_name { get; set; }
            public object group_image { get; set; }
            public int is_active { get; set; }
            public int is_send_message { get; set; }
            public int is_history_enable { get; set; }
            public int is_attachment { get; set; }
            public int is_audio { get; set; }
            public int app_id { get; set; }
            public object created { get; set; }
            public object modified { get; set; }
            public List<GroupMessage> GroupMessage { get; set; }
        }

        public class Message
        {
            public int id { get; set; }
            public int pin { get; set; }
            public long date { get; set; }
            public string name { get; set; }
            public string type { get; set; }
            public object userId { get; set; }
            public string message { get; set; }
            public int group_id { get; set; }
            public string platform { get; set; }
            public string is_active { get; set; }
            public string is_edited { get; set; }
        }

        public class GroupRoot
        {
            public string message { get; set; }
            public Groups groups { get; set; }
        }
    }
}
