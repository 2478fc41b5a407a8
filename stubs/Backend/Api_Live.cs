// Stand-in for the platform's live-class API (part of the servers' stand-in, see Program.cs): the
// lists of live, upcoming and completed classes and the feedback after a class. Tests are in
// Api_Live.Tests.cs, a video's polls, bookmarks and leaderboards in Api_Live.Polls.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public static partial class Api_Live
    {
        /// <summary>
        /// When the stand-in started. Times in data.live.json (start_offset, valid_offset, ...) are
        /// seconds from it, so a class stays live and a poll stays open for the same span each run.
        /// </summary>
        public static readonly DateTimeOffset Started = DateTimeOffset.UtcNow;

        /// <summary>Items per page of the class and test lists; sent as the reply's limit.</summary>
        private const int Page_Size = 10;

        /// <summary>Ratings and messages sent after classes, as received.</summary>
        private static readonly List<JObject> Feedbacks = new List<JObject>();

        /// <summary>
        /// Registers the live-class, test and video calls.
        /// </summary>
        public static void Map(WebApplication app)
        {
            Api.Signed_In(app, "get_live_videos", Get_Live_Videos);
            Api.Signed_In(app, "feedback_method_api", Feedback_Method_Api);
            Map_Tests(app);
            Map_Polls(app);
        }

        /// <summary>
        /// Unix seconds of an offset (seconds) from Started.
        /// </summary>
        public static long At(JToken offset)
        {
            return Started.AddSeconds((double?)offset ?? 0).ToUnixTimeSeconds();
        }

        /// <summary>
        /// The current time in Unix seconds.
        /// </summary>
        public static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// The live class with this id from "live_classes", or null.
        /// </summary>
        public static JObject Find_Live_Class(string id)
        {
            return (Store.Data["live_classes"] as JArray ?? new JArray()).OfType<JObject>().FirstOrDefault(item => (string)item["id"] == id);
        }

        /// <summary>
        /// A live class as Live_Video_Data_New: its start and end from start_offset and
        /// video_length, live_status "0" before the start, "1" until the end, "2" after it.
        /// </summary>
        private static JObject Live_Class_Data(JObject item)
        {
            long start = At(item["start_offset"]);
            long end = start + (long.TryParse((string)item["video_length"], out long length) ? length : 0);
            long now = Now();
            string status = now < start ? "0" : now < end ? "1" : "2";
            JObject data = (JObject)item.DeepClone();
            data.Remove("start_offset");
            data["start_date"] = start.ToString();
            data["end_date"] = end.ToString();
            data["live_on"] = start.ToString();
            data["live_status"] = status;
            data["is_live"] = status == "1" ? "1" : "0";
            return data;
        }

        /// <summary>
        /// One page (page 1 first) of the live (type 0), upcoming (1) or completed (2) classes.
        /// data: List of Live_Video_Data_New; limit is the page size.
        /// </summary>
        private static JObject Get_Live_Videos(Api_Request request)
        {
            int type = request.Int("type");
            string status = type == 0 ? "1" : type == 1 ? "0" : "2";
            IEnumerable<JToken> classes = (Store.Data["live_classes"] as JArray ?? new JArray()).OfType<JObject>()
                .Select(Live_Class_Data)
                .Where(item => (string)item["live_status"] == status);
            return Api.Ok(Api.Page(classes, request.Int("page") - 1, Page_Size), "", Page_Size);
        }

        /// <summary>
        /// Keeps the rating (1 to 5) and message sent after a class. status and message only.
        /// </summary>
        private static JObject Feedback_Method_Api(Api_Request request)
        {
            int rating = request.Int("rating");
            if (rating < 1 || rating > 5)
            {
                return Api.Fail("Please select a rating from 1 to 5.");
            }
            Feedbacks.Add(new JObject
            {
                ["user_id"] = request.User["id"],
                ["video_id"] = request.Str("video_id"),
                ["rating"] = rating,
                ["message"] = request.Str("message"),
                ["type"] = request.Str("type"),
                ["time"] = Now()
            });
            return Api.Ok(null, "Thank you for your feedback.");
        }
    }
}
