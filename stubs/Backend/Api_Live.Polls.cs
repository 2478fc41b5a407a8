// Stand-in for the platform's video API (part of the servers' stand-in, see Program.cs): a video's
// polls, resources, index, bookmarks and chat settings, bookmarks saved and deleted, and the
// leaderboard of a poll answered over the realtime database.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public static partial class Api_Live
    {
        /// <summary>Bookmarks saved, each with its user (user_id) and video (v_fk).</summary>
        private static readonly List<JObject> Bookmarks = new List<JObject>();

        /// <summary>Id of the last bookmark saved.</summary>
        private static int Last_Bookmark_Id = 0;

        /// <summary>
        /// Registers the calls of a video's polls and bookmarks.
        /// </summary>
        private static void Map_Polls(WebApplication app)
        {
            Api.Signed_In(app, "get_poll", Get_Poll);
            Api.Signed_In(app, "save_bookmark_to_server", Save_Bookmark_To_Server);
            Api.Signed_In(app, "delete_bookmark_from_server", Delete_Bookmark_From_Server);
            Api.Signed_In(app, "getleaderboard", Get_Leaderboard);
        }

        /// <summary>
        /// The entry of a video in "videos" (live class or recorded video), or null.
        /// </summary>
        public static JObject Find_Video(string video_id)
        {
            return Store.Data["videos"]?[video_id] as JObject;
        }

        /// <summary>
        /// A poll of a video, found by its firebase_key (the poll id the chat sends), or null.
        /// </summary>
        public static JObject Find_Poll(string video_id, string poll_key)
        {
            return (Find_Video(video_id)?["poll"] as JArray ?? new JArray()).OfType<JObject>().FirstOrDefault(poll => (string)poll["firebase_key"] == poll_key);
        }

        /// <summary>
        /// The chat node of a video: its live class's, else its own entry's, else its id.
        /// </summary>
        public static string Chat_Node_Of(string video_id)
        {
            return (string)(Find_Live_Class(video_id)?["chat_node"] ?? Find_Video(video_id)?["chat_node"]) ?? video_id;
        }

        /// <summary>
        /// Whether the video's chat and polls go over the realtime database (is_firebase other
        /// than "0") rather than MQTT and the poll service.
        /// </summary>
        private static bool Is_Firebase(string video_id)
        {
            return ((string)Find_Video(video_id)?["live_chat"]?["is_firebase"] ?? "1") != "0";
        }

        /// <summary>
        /// Seconds a poll is open: from its creation to valid_till.
        /// </summary>
        public static long Poll_Duration(JObject poll)
        {
            return At(poll["valid_offset"]) - At(poll["created_offset"]);
        }

        /// <summary>
        /// The node of a poll in the realtime database ({app}/chat_master/{chat node}/Poll/{key}),
        /// under the first of live_chat_app_ids that has it, or null.
        /// </summary>
        private static JToken Read_Poll_Node(string chat_node, string poll_key)
        {
            foreach (string app_id in (Store.Data["live_chat_app_ids"] as JArray ?? new JArray()).Select(id => (string)id))
            {
                JToken node = Realtime_Database.Read(app_id + "/chat_master/" + chat_node + "/Poll/" + poll_key);
                if (node != null)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// A poll as Poll_Data for the user: its times from the offsets, the votes for each option
        /// and the user's answer, from the poll service's answers (MQTT video) or from the poll's
        /// node in the realtime database (attempt_N, and users/{id} written for right answers).
        /// </summary>
        public static JObject Poll_Data(string video_id, JObject poll, string user_id)
        {
            string key = (string)poll["firebase_key"];
            int[] votes = new int[4];
            string my_answer = "";
            if (Is_Firebase(video_id))
            {
                JToken node = Read_Poll_Node(Chat_Node_Of(video_id), key);
                for (int option = 1; option <= 4; option++)
                {
                    int.TryParse((string)node?["attempt_" + option], out votes[option - 1]);
                }
                my_answer = (string)node?["users"]?[user_id]?["Answer"] ?? "";
            }
            else
            {
                foreach (JObject answer in Poll_Service.Answers_Of(video_id).Where(answer => (string)answer["poll_id"] == key))
                {
                    if (int.TryParse((string)answer["attempted"], out int option) && option >= 1 && option <= 4)
                    {
                        votes[option - 1]++;
                    }
                    if ((string)answer["user_id"] == user_id)
                    {
                        my_answer = (string)answer["attempted"];
                    }
                }
            }
            return new JObject
            {
                ["id"] = poll["id"],
                ["delay"] = 0,
                ["answer"] = poll["answer"],
                ["attempt_1"] = votes[0].ToString(),
                ["attempt_2"] = votes[1].ToString(),
                ["attempt_3"] = votes[2].ToString(),
                ["attempt_4"] = votes[3].ToString(),
                ["option_1"] = poll["option_1"],
                ["option_2"] = poll["option_2"],
                ["option_3"] = poll["option_3"],
                ["option_4"] = poll["option_4"],
                ["question"] = poll["question"],
                ["valid_till"] = At(poll["valid_offset"]).ToString(),
                ["disable_result"] = poll["disable_result"] ?? "0",
                ["video_id"] = video_id,
                ["created"] = At(poll["created_offset"]).ToString(),
                ["status"] = "1",
                ["my_answer"] = my_answer,
                ["firebase_key"] = key,
                ["app_id"] = ""
            };
        }

        /// <summary>
        /// Polls, resources, index, the user's bookmarks and the chat settings of a video: MQTT on
        /// 127.0.0.1 and the poll service on this program when is_firebase is "0", else the realtime
        /// database. A video without an entry gets empty lists. data: Get_Video_Data.
        /// </summary>
        private static JObject Get_Poll(Api_Request request)
        {
            string video_id = request.Int("video_id").ToString();
            string user_id = (string)request.User["id"];
            JObject video = Find_Video(video_id) ?? new JObject();
            JObject live_class = Find_Live_Class(video_id);
            JObject settings = video["live_chat"] as JObject ?? new JObject();
            string chat_node = Chat_Node_Of(video_id);
            string video_length = (string)(live_class?["video_length"] ?? video["video_length"]) ?? "0";
            JObject live_chat = new JObject
            {
                ["PublishUrl"] = "127.0.0.1",
                ["SubscribeUrl"] = "127.0.0.1",
                ["listenUrl"] = "127.0.0.1",
                ["port"] = "1883",
                ["type"] = settings["type"] ?? "room_unlock",
                ["emoji_type"] = settings["emoji_type"] ?? "emoji_lock",
                ["chat_node"] = chat_node + "_chat",
                ["setting_node"] = chat_node + "_setting",
                ["poll_node"] = chat_node + "_poll",
                ["is_firebase"] = Is_Firebase(video_id) ? "1" : "0",
                ["pollSocketUrl"] = "http://127.0.0.1:8080",
                ["video_status"] = live_class != null ? Live_Class_Data(live_class)["live_status"] : "0",
                ["video_wise_leaderboard"] = settings["video_wise_leaderboard"] ?? "0"
            };
            JArray pdf = new JArray((video["pdf"] as JArray ?? new JArray()).Select(item =>
            {
                JObject resource = (JObject)item.DeepClone();
                resource["video_id"] = video_id;
                return resource;
            }));
            JArray index = new JArray((video["index"] as JArray ?? new JArray()).Select(item =>
            {
                JObject entry = (JObject)item.DeepClone();
                entry["user_id"] = "";
                entry["v_fk"] = video_id;
                return entry;
            }));
            JArray polls = new JArray((video["poll"] as JArray ?? new JArray()).OfType<JObject>().Select(poll => Poll_Data(video_id, poll, user_id)));
            JArray bookmarks = new JArray(Bookmarks.Where(bookmark => (string)bookmark["user_id"] == user_id && (string)bookmark["v_fk"] == video_id).Select(bookmark => bookmark.DeepClone()));
            return Api.Ok(new JObject
            {
                ["pdf"] = pdf,
                ["poll"] = polls,
                ["index"] = index,
                ["bookmark"] = bookmarks,
                ["live_chat"] = live_chat,
                ["video"] = new JObject
                {
                    ["extra_params"] = video["extra_params"]?.DeepClone() ?? new JObject { ["vod_chat"] = "0", ["is_limited"] = "0", ["public_chat"] = "1" },
                    ["video_length"] = video_length,
                    ["multiplayer"] = "0",
                    ["remaining_time"] = video_length,
                    ["p_chat_user"] = video["p_chat_user"] ?? ""
                }
            });
        }

        /// <summary>
        /// Saves a bookmark of the user at a time (H:MM:SS) of a video. data: the saved Bookmark.
        /// </summary>
        private static JObject Save_Bookmark_To_Server(Api_Request request)
        {
            if (string.IsNullOrWhiteSpace(request.Str("video_id")) || request.Str("time").Split(':').Length != 3)
            {
                return Api.Fail("The bookmark could not be saved.");
            }
            JObject bookmark = new JObject
            {
                ["id"] = (++Last_Bookmark_Id).ToString(),
                ["user_id"] = request.User["id"],
                ["v_fk"] = request.Str("video_id"),
                ["time"] = request.Str("time"),
                ["info"] = request.Str("info")
            };
            Bookmarks.Add(bookmark);
            return Api.Ok(bookmark, "Bookmark saved.");
        }

        /// <summary>
        /// Deletes one of the user's bookmarks by its id. status and message only.
        /// </summary>
        private static JObject Delete_Bookmark_From_Server(Api_Request request)
        {
            int removed = Bookmarks.RemoveAll(bookmark => (string)bookmark["id"] == request.Str("id") && (string)bookmark["user_id"] == (string)request.User["id"]);
            return removed > 0 ? Api.Ok(null, "Bookmark deleted.") : Api.Fail("Bookmark not found.");
        }

        /// <summary>
        /// Leaderboard of a poll answered over the realtime database; key is "{poll key}_{video id}".
        /// The right answers the chat wrote under the poll's users node, most time left first.
        /// data: a List of leadData.
        /// </summary>
        private static JObject Get_Leaderboard(Api_Request request)
        {
            string[] parts = request.Str("key").Split('_');
            JObject poll = parts.Length >= 2 ? Find_Poll(parts[1], parts[0]) : null;
            if (poll == null)
            {
                return Api.Fail("Poll not found.");
            }
            long duration = Poll_Duration(poll);
            JObject users = Read_Poll_Node(Chat_Node_Of(parts[1]), parts[0])?["users"] as JObject ?? new JObject();
            List<JObject> leaders = users.Properties()
                .Select(user => user.Value as JObject)
                .Where(user => user != null && (string)user["Answer"] == (string)poll["answer"])
                .OrderByDescending(user => int.TryParse((string)user["TimeLeft"], out int left) ? left : 0)
                .Select(user =>
                {
                    int.TryParse((string)user["TimeLeft"], out int left);
                    int.TryParse((string)user["Id"], out int id);
                    return new JObject
                    {
                        ["Answer"] = user["Answer"],
                        ["Id"] = user["Id"],
                        ["Name"] = user["Name"],
                        ["TimeLeft"] = user["TimeLeft"],
                        ["timetaken"] = (int)Math.Max(0, duration - left),
                        ["user_id"] = id
                    };
                })
                .ToList();
            return Api.Ok(new JArray(leaders), leaders.Count > 3 ? "" : "The leaderboard appears once more than three students have answered correctly.");
        }
    }
}
