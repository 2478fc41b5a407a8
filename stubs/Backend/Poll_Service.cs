// Stand-in for the live classes' poll service (part of the servers' stand-in, see Program.cs):
// POST /managePoll takes poll answers and gives results and leaderboards, /manageDoubt/getDoubts
// and /manageDoubt/upVotes list a class's doubts and count up-votes. All is kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public static partial class Poll_Service
    {
        /// <summary>
        /// Poll answers by video id {poll_id, user_id, name, attempted, timeleft}, starting with
        /// the video's "answers" in data.live.json (classmates).
        /// </summary>
        private static readonly Dictionary<string, List<JObject>> Answers = new Dictionary<string, List<JObject>>();

        /// <summary>Up-voted doubt positions by video id and user id.</summary>
        private static readonly Dictionary<string, Dictionary<string, HashSet<string>>> Up_Votes = new Dictionary<string, Dictionary<string, HashSet<string>>>();

        /// <summary>status_code that lets the chat keep a reply: the poll (or all of the video's polls) has closed.</summary>
        private const string Final = "10011";

        /// <summary>
        /// Serves the poll service's three calls on the API's port.
        /// </summary>
        public static void Map(WebApplication app)
        {
            app.MapPost("/managePoll", (HttpContext context) => Answer(context, Manage_Poll));
            app.MapPost("/manageDoubt/getDoubts", (HttpContext context) => Answer(context, Get_Doubts));
            app.MapPost("/manageDoubt/upVotes", (HttpContext context) => Answer(context, Up_Vote));
        }

        /// <summary>
        /// Reads the JSON body, runs the handler under Store.Lock and writes its JSON reply.
        /// </summary>
        private static async Task Answer(HttpContext context, Func<JObject, JObject> handler)
        {
            string text = await new StreamReader(context.Request.Body).ReadToEndAsync();
            JObject body = (string.IsNullOrWhiteSpace(text) ? null : JToken.Parse(text) as JObject) ?? new JObject();
            JObject reply;
            lock (Store.Lock)
            {
                reply = handler(body);
            }
            context.Response.ContentType = "application/json";
            await context.Response.WriteAsync(reply.ToString(Formatting.None));
        }

        /// <summary>
        /// The answers to a video's polls received so far.
        /// </summary>
        public static List<JObject> Answers_Of(string video_id)
        {
            if (!Answers.TryGetValue(video_id, out List<JObject> answers))
            {
                answers = (Api_Live.Find_Video(video_id)?["answers"] as JArray ?? new JArray()).OfType<JObject>().Select(answer => (JObject)answer.DeepClone()).ToList();
                Answers[video_id] = answers;
            }
            return answers;
        }

        /// <summary>
        /// UPDATE_POLL (an answer), GET_POLL (result), GET_LEADERBOARD (one poll) and
        /// GET_LEADERBOARD_VIDEOWISE (all of a video's polls), by the request's type.
        /// </summary>
        private static JObject Manage_Poll(JObject body)
        {
            string type = (string)body["type"] ?? "";
            string video_id = (string)body["video_id"] ?? "";
            string poll_id = (string)body["poll_id"] ?? "";
            string user_id = (string)body["user_id"] ?? "";
            if (type == "GET_LEADERBOARD_VIDEOWISE")
            {
                return Video_Leaderboard(video_id);
            }
            JObject poll = Api_Live.Find_Poll(video_id, poll_id);
            if (poll == null)
            {
                return new JObject { ["type"] = type, ["message"] = "Poll not found.", ["status_code"] = "10012" };
            }
            bool closed = Api_Live.Now() >= Api_Live.At(poll["valid_offset"]);
            switch (type)
            {
                case "UPDATE_POLL":
                    if (closed)
                    {
                        return new JObject { ["type"] = type, ["message"] = "This poll has closed.", ["status_code"] = "10012" };
                    }
                    List<JObject> answers = Answers_Of(video_id);
                    answers.RemoveAll(answer => (string)answer["poll_id"] == poll_id && (string)answer["user_id"] == user_id);
                    answers.Add(new JObject
                    {
                        ["poll_id"] = poll_id,
                        ["user_id"] = user_id,
                        ["name"] = body["name"],
                        ["attempted"] = body["attempted"],
                        ["timeleft"] = body["timeleft"]
                    });
                    return new JObject { ["type"] = type, ["message"] = "Your answer has been saved.", ["status_code"] = Final };

                case "GET_POLL":
                    JObject message = Api_Live.Poll_Data(video_id, poll, user_id);
                    message["validity"] = message["valid_till"];
                    return new JObject
                    {
                        ["type"] = type,
                        ["message"] = "",
                        ["data"] = new JObject
                        {
                            ["type"] = "poll",
                            ["date"] = Api_Live.At(poll["created_offset"]),
                            ["is_active"] = closed ? 0 : 1,
                            ["name"] = "",
                            ["profile_picture"] = "",
                            ["pin"] = "0",
                            ["id"] = poll["id"],
                            ["message"] = message,
                            ["course_id"] = (string)Api_Live.Find_Live_Class(video_id)?["payload"]?["course_id"] ?? "",
                            ["video_id"] = video_id,
                            ["_id"] = poll_id,
                            ["__v"] = "0"
                        },
                        ["status_code"] = closed ? Final : "10010"
                    };

                case "GET_LEADERBOARD":
                    long duration = Api_Live.Poll_Duration(poll);
                    List<JObject> right = Answers_Of(video_id)
                        .Where(answer => (string)answer["poll_id"] == poll_id && (string)answer["attempted"] == (string)poll["answer"])
                        .OrderByDescending(answer => Number(answer["timeleft"]))
                        .ToList();
                    JArray leaders = new JArray(right.Select((answer, place) => Leader(poll_id, answer, "1", place + 1, (int)Math.Max(0, duration - Number(answer["timeleft"])))));
                    return new JObject
                    {
                        ["type"] = type,
                        ["message"] = "",
                        ["data"] = leaders,
                        ["status_code"] = closed ? Final : "10010",
                        ["poll_id"] = poll_id
                    };

                default:
                    return new JObject { ["type"] = type, ["message"] = "Unknown request type.", ["status_code"] = "10012" };
            }
        }

        /// <summary>
        /// Leaderboard of all of a video's polls: students by right answers, then by the time they
        /// took over them.
        /// </summary>
        private static JObject Video_Leaderboard(string video_id)
        {
            List<JObject> polls = (Api_Live.Find_Video(video_id)?["poll"] as JArray ?? new JArray()).OfType<JObject>().ToList();
            var students = Answers_Of(video_id)
                .Select(answer => new { Answer = answer, Poll = polls.FirstOrDefault(poll => (string)poll["firebase_key"] == (string)answer["poll_id"]) })
                .Where(item => item.Poll != null && (string)item.Answer["attempted"] == (string)item.Poll["answer"])
                .GroupBy(item => (string)item.Answer["user_id"])
                .Select(group => new
                {
                    First = group.First().Answer,
                    Right = group.Count(),
                    Time = group.Sum(item => (int)Math.Max(0, Api_Live.Poll_Duration(item.Poll) - Number(item.Answer["timeleft"])))
                })
                .OrderByDescending(student => student.Right)
                .ThenBy(student => student.Time)
                .ToList();
            bool all_closed = polls.All(poll => Api_Live.Now() >= Api_Live.At(poll["valid_offset"]));
            return new JObject
            {
                ["type"] = "GET_LEADERBOARD_VIDEOWISE",
                ["message"] = "",
                ["data"] = new JArray(students.Select((student, place) => Leader(video_id, student.First, student.Right.ToString(), place + 1, student.Time))),
                ["status_code"] = all_closed ? Final : "10010",
                ["poll_id"] = video_id
            };
        }

        /// <summary>
        /// One row of a leaderboard (websocket_Poll_Model.Datum).
        /// </summary>
        private static JObject Leader(string poll_id, JObject answer, string correct_count, int rank, int time_taken)
        {
            return new JObject
            {
                ["_id"] = poll_id + "_" + answer["user_id"],
                ["poll_id"] = poll_id,
                ["name"] = answer["name"],
                ["correct_count"] = correct_count,
                ["user_id"] = (int)Number(answer["user_id"]),
                ["rank"] = rank,
                ["timetaken"] = time_taken,
                ["__v"] = 0
            };
        }

        /// <summary>
        /// A whole number from a JSON value (string or number), 0 when it is none.
        /// </summary>
        private static long Number(JToken value)
        {
            return long.TryParse((string)value, out long number) ? number : 0;
        }

        /// <summary>
        /// A video's doubts with their up-votes (the data's count plus those received) and whether
        /// this user up-voted each, and the doubt session's state (doubt_state).
        /// </summary>
        private static JObject Get_Doubts(JObject body)
        {
            string video_id = (string)body["video_id"] ?? "";
            string user_id = (string)body["user_id"] ?? "";
            JObject video = Api_Live.Find_Video(video_id) ?? new JObject();
            Dictionary<string, HashSet<string>> votes = Votes_Of(video_id);
            JArray doubts = new JArray((video["doubts"] as JArray ?? new JArray()).OfType<JObject>().Select(doubt =>
            {
                string position = (string)doubt["position"];
                long count = Number(doubt["upvotes"]) + votes.Values.Count(positions => positions.Contains(position));
                return new JObject
                {
                    ["video_id"] = video_id,
                    ["app_id"] = "",
                    ["position"] = position,
                    ["upvotes"] = count.ToString(),
                    ["image"] = doubt["image"],
                    ["is_upVoted"] = votes.TryGetValue(user_id, out HashSet<string> mine) && mine.Contains(position) ? "1" : "0"
                };
            }));
            return new JObject
            {
                ["type"] = "getDoubts",
                ["message"] = "",
                ["data"] = doubts,
                ["state"] = video["doubt_state"] ?? "unPublishDoubt"
            };
        }

        /// <summary>
        /// Counts the user's up-votes (upvoted_key, positions separated by commas) while the doubt
        /// session is published. message is null when they are not taken.
        /// </summary>
        private static JObject Up_Vote(JObject body)
        {
            string video_id = (string)body["video_id"] ?? "";
            string user_id = (string)body["user_id"] ?? "";
            JObject video = Api_Live.Find_Video(video_id);
            if (video == null || (string)video["doubt_state"] != "publishDoubt" || string.IsNullOrEmpty(user_id))
            {
                return new JObject { ["type"] = "upVotes", ["message"] = JValue.CreateNull(), ["data"] = JValue.CreateNull() };
            }
            HashSet<string> positions = new HashSet<string>((video["doubts"] as JArray ?? new JArray()).Select(doubt => (string)doubt["position"]));
            Dictionary<string, HashSet<string>> votes = Votes_Of(video_id);
            if (!votes.ContainsKey(user_id))
            {
                votes[user_id] = new HashSet<string>();
            }
            foreach (string position in ((string)body["upvoted_key"] ?? "").Split(',').Select(key => key.Trim()).Where(positions.Contains))
            {
                votes[user_id].Add(position);
            }
            return new JObject { ["type"] = "upVotes", ["message"] = "Your up-votes have been counted.", ["data"] = body };
        }

        /// <summary>
        /// The up-votes of a video's doubts, by user id.
        /// </summary>
        private static Dictionary<string, HashSet<string>> Votes_Of(string video_id)
        {
            if (!Up_Votes.TryGetValue(video_id, out Dictionary<string, HashSet<string>> votes))
            {
                votes = new Dictionary<string, HashSet<string>>();
                Up_Votes[video_id] = votes;
            }
            return votes;
        }
    }
}
