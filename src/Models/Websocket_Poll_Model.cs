/*
 * Gathers the message shapes for polls, poll leaderboards and question upvotes as classes nested
 * in websocket_Poll_Model. A poll arrives either wrapped or flat. In the wrapped form,
 * websocket_Poll_Data has a data field holding a Data, which holds a Message. In the flat form,
 * websocket_Poll_DataNew puts the Data fields at the top and adds poll_id and validity in place of
 * _id and __v. Leaderboard entries come as a list of Datum inside websocket_Poll_Data_Leader, and
 * upvote lists as Datum1 inside websocket_Qns_Upvotes_Data. UpvotesPositiveResponseFromServer
 * wraps a single UpvotesData.
 */
using System;
using System.Collections.Generic;

namespace WelneNia.Models
{
    public class websocket_Poll_Model
    {
        public class Data
        {
            public string type { get; set; }
            /// <summary>
            /// An int here, so it holds at most 2,147,483,647, whereas the chat models use long for
            /// their date field.
            /// </summary>
            public int date { get; set; }
            public int is_active { get; set; }
            public string name { get; set; }
            public string profile_picture { get; set; }
            public string pin { get; set; }
            public string id { get; set; }
            /// <summary>
            /// Holds the poll itself and is null until assigned.
            /// </summary>
            public Message message { get; set; }
            public string course_id { get; set; }
            public string video_id { get; set; }
            public string _id { get; set; }
            public string __v { get; set; }
        }

        public class Message
        {
            public string id { get; set; }
            public string question { get; set; }
            public string option_1 { get; set; }
            public string option_2 { get; set; }
            public string option_3 { get; set; }
            public string option_4 { get; set; }
            public string answer { get; set; }
            public string my_answer { get; set; }
            /// <summary>
            /// Typed object, unlike the string valid_till in Poll_Data, so it may hold a number or
            /// text and needs a type check before use.
            /// </summary>
            public object valid_till { get; set; }
            public string disable_result { get; set; }
            public string attempt_1 { get; set; }
            public string attempt_2 { get; set; }
            public string attempt_3 { get; set; }
            public string attempt_4 { get; set; }
            /// <summary>
            /// A long defaulting to 0, matching Poll_Data.delay, so the value can be copied across
            /// directly.
            /// </summary>
            public long delay { get; set; }
            public string status { get; set; }
            public string video_id { get; set; }
            public string validity { get; set; }
        }

        public class websocket_Poll_Data
        {
            public string type { get; set; }
            public string message { get; set; }
            public Data data { get; set; }
            public string status_code { get; set; }
        }



        public class websocket_Poll_DataNew
        {
            public string type { get; set; }
            public int date { get; set; }
            public int is_active { get; set; }
            public string name { get; set; }
            public string profile_picture { get; set; }
            public string pin { get; set; }
            public string id { get; set; }
            public Message message { get; set; }
            public string course_id { get; set; }
            public string video_id { get; set; }
            public string poll_id { get; set; }
            public string validity { get; set; }
        }

        public class websocket_Poll_Data_Leader
        {
            public string type { get; set; }
            public string message { get; set; }
            public List<Datum> data { get; set; }
            public string status_code { get; set; }
            public string poll_id { get; set; }
        }
        public class Datum
        {
            public string _id { get; set; }
            public string poll_id { get; set; }
            public string name { get; set; }
            /// <summary>
            /// Text, while rank and timetaken are ints, so ordering by correct_count needs parsing;
            /// compared as text, "10" sorts before "9".
            /// </summary>
            public string correct_count { get; set; }
            public int user_id { get; set; }
            public int rank { get; set; }
            public int timetaken { get; set; }
            public int __v { get; set; }
        }
        public class UpvotesData
        {
            /// <summary>
            /// Several fields are Object and accept any value, while user_id, video_id and the two
            /// key fields are strings.
            /// </summary>
            public Object type { get; set; }
            public Object poll_id { get; set; }
            public Object attempted { get; set; }
            public string user_id { get; set; }
            public Object timeleft { get; set; }
            public Object name { get; set; }
            public string video_id { get; set; }
            public string upvoted_key { get; set; }
            public string key { get; set; }
        }

        public class UpvotesPositiveResponseFromServer
        {
            public string type { get; set; }
            public string message { get; set; }
            public UpvotesData data { get; set; }
        }






        public class websocket_Qns_Upvotes_Data
        {
            public string type { get; set; }
            public string message { get; set; }
            public List<Datum1> data { get; set; }
            public string state { get; set; }
        }

        public class Datum1
        {
            public string video_id { get; set; }
            public string app_id { get; set; }
            public string position { get; set; }
            /// <summary>
            /// upvotes and is_upVoted are strings, so readers must parse the counts and flags.
            /// </summary>
            public string upvotes { get; set; }
            public string image { get; set; }
            public string is_upVoted { get; set; }
        }
    }
}
