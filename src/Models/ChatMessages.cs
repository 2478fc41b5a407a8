/*
 * Chat message record with every field kept as a string, including ids, sender and recipient
 * names, status, and poll id and duration.
 */
using System.Collections.ObjectModel;

namespace WelneNia.Models
{
    public class ChatMessages
    {
        public string messageId { get; set; }
        public string sender { get; set; }
        public string message { get; set; }

        public string resId { get; set; }
        public string messageType { get; set; }

        public string dateCreated { get; set; }

        public string username { get; set; }

        public string adminUser { get; set; }

        public string chatMessageNo { get; set; }

        public string status { get; set; }
        public string toUser { get; set; }

        public string pollId { get; set; }
        public string pollDuration { get; set; }

        /// <summary>
        /// Nested messages of the same type. ObservableCollection raises change notifications on
        /// add and remove for bound views.
        /// </summary>
        public ObservableCollection<ChatMessages> messagingListInfo { get; set; }
    }
}
