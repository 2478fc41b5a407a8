namespace WelneNia.Models
{
    /// <summary>
    /// Body posted to the poll service's managePoll (GET_POLL, UPDATE_POLL, GET_LEADERBOARD,
    /// GET_LEADERBOARD_VIDEOWISE). The names are the JSON keys the service reads, the same keys
    /// it echoes back in websocket_Poll_Model.UpvotesData. Fields left unset are sent as null.
    /// </summary>
    public class PollUpdate
    {
        public string type { get; set; }
        public string poll_id { get; set; }
        public string video_id { get; set; }
        public string user_id { get; set; }
        public string timeleft { get; set; }
        public string attempted { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// An emoji reaction published on the chat topic, e.g. {"type":"emojiReaction","message":"😀"}.
    /// The same shape is read back when a reaction arrives.
    /// </summary>
    public class ReactionMessage
    {
        public string type { get; set; }
        public string message { get; set; }
    }

    /// <summary>
    /// The viewer's presence entry written under the chat's User node. online is "true" while
    /// online; joined_at is epoch milliseconds. interact is "1" once the viewer has sent a message,
    /// else null and left out of the node.
    /// </summary>
    public class Chatting_Status_Update_online
    {
        public string id { get; set; }
        public string name { get; set; }
        public string online { get; set; }
        public string profile_picture { get; set; }
        public string type { get; set; }
        public string mobile { get; set; }
        public string interact { get; set; }
        public long joined_at { get; set; }
    }

    /// <summary>
    /// The same entry when the viewer leaves: online then holds the leaving time in epoch
    /// milliseconds as text.
    /// </summary>
    public class Chatting_Status_Update_Offline : Chatting_Status_Update_online
    {
    }
}
