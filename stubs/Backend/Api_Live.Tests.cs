// Stand-in for the platform's live-test API (part of the servers' stand-in, see Program.cs): the
// lists of live, upcoming and completed tests, answer sheets of subjective tests, their results
// and discussion videos. The test pages themselves are in Web_Pages.cs.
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
        /// Submissions of objective tests (through the result page): test id -> user id -> Unix time.
        /// </summary>
        public static readonly Dictionary<string, Dictionary<string, long>> Test_Attempts = new Dictionary<string, Dictionary<string, long>>();

        /// <summary>
        /// Answer sheets uploaded to subjective tests: test id -> user id -> address of the sheet.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> Answer_Sheets = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Registers the test calls.
        /// </summary>
        private static void Map_Tests(WebApplication app)
        {
            Api.Signed_In(app, "get_live_test", Get_Live_Test);
            Api.Signed_In(app, "subjective_test_api", Subjective_Test_Api);
            Api.Signed_In(app, "subjective_result_api", Subjective_Result_Api);
            Api.Signed_In(app, "subjective_video_api", Subjective_Video_Api);
        }

        /// <summary>
        /// The test with this id from "live_tests", or null.
        /// </summary>
        public static JObject Find_Test(string id)
        {
            return (Store.Data["live_tests"] as JArray ?? new JArray()).OfType<JObject>().FirstOrDefault(item => (string)item["id"] == id);
        }

        /// <summary>
        /// Whether a test is subjective (set_type "3" or "6"); otherwise it is objective.
        /// </summary>
        private static bool Is_Subjective(JObject test)
        {
            return (string)test["set_type"] == "3" || (string)test["set_type"] == "6";
        }

        /// <summary>
        /// The address of the user's answer sheet to a test, or null.
        /// </summary>
        private static string Answer_Sheet_Of(string test_id, string user_id)
        {
            return Answer_Sheets.TryGetValue(test_id, out Dictionary<string, string> sheets) && sheets.TryGetValue(user_id, out string url) ? url : null;
        }

        /// <summary>
        /// A test as Test_Series_Data for the user: dates from the offsets, and state, attempt and
        /// answers_by_student from what the user has submitted.
        /// </summary>
        private static JObject Test_Data(JObject test, string user_id)
        {
            string id = (string)test["id"];
            long start = At(test["start_offset"]);
            long end = At(test["end_offset"]);
            long now = Now();
            JObject data = (JObject)test.DeepClone();
            data.Remove("start_offset");
            data.Remove("end_offset");
            data.Remove("result_offset");
            data.Remove("result");
            data["start_date"] = start.ToString();
            data["end_date"] = end.ToString();
            data["result_date"] = At(test["result_offset"]).ToString();
            data["is_live"] = start <= now && now < end ? "1" : "0";
            bool attempted;
            if (Is_Subjective(test))
            {
                string sheet = Answer_Sheet_Of(id, user_id);
                attempted = sheet != null;
                data["answers_by_student"] = sheet ?? "";
            }
            else
            {
                attempted = Test_Attempts.TryGetValue(id, out Dictionary<string, long> attempts) && attempts.ContainsKey(user_id);
            }
            data["state"] = attempted ? "1" : "";
            data["attempt"] = attempted ? "1" : "0";
            return data;
        }

        /// <summary>
        /// One page (page 1 first) of the live (type 0: started, not ended), upcoming (1) or
        /// completed (2) tests. data: List of Test_Series_Data; limit is the page size.
        /// </summary>
        private static JObject Get_Live_Test(Api_Request request)
        {
            int type = request.Int("type");
            long now = Now();
            string user_id = (string)request.User["id"];
            IEnumerable<JToken> tests = (Store.Data["live_tests"] as JArray ?? new JArray()).OfType<JObject>()
                .Where(test =>
                {
                    long start = At(test["start_offset"]);
                    long end = At(test["end_offset"]);
                    return type == 0 ? start <= now && now < end : type == 1 ? now < start : end <= now;
                })
                .Select(test => Test_Data(test, user_id));
            return Api.Ok(Api.Page(tests, request.Int("page") - 1, Page_Size), "", Page_Size);
        }

        /// <summary>
        /// Takes the address of the answer sheet the user uploaded to a subjective test, until the
        /// test ends; a later upload replaces it. status and message only.
        /// </summary>
        private static JObject Subjective_Test_Api(Api_Request request)
        {
            JObject test = Find_Test(request.Str("test_id"));
            if (test == null || !Is_Subjective(test))
            {
                return Api.Fail("Test not found.");
            }
            if ((string)test["upload_allowed"] != "1" || Now() >= At(test["end_offset"]))
            {
                return Api.Fail("Answer sheets can no longer be uploaded to this test.");
            }
            if (string.IsNullOrWhiteSpace(request.Str("url")))
            {
                return Api.Fail("No answer sheet was received.");
            }
            string id = (string)test["id"];
            if (!Answer_Sheets.ContainsKey(id))
            {
                Answer_Sheets[id] = new Dictionary<string, string>();
            }
            Answer_Sheets[id][(string)request.User["id"]] = request.Str("url");
            return Api.Ok(null, "Your answer sheet has been submitted.");
        }

        /// <summary>
        /// The user's result of a subjective test once its result date has passed. Sheets are not
        /// marked here, so an uploaded sheet is "not checked yet" and is its own checked copy; the
        /// top rankers are the test's, best marks first. data: Subjective_test_Model.
        /// </summary>
        private static JObject Subjective_Result_Api(Api_Request request)
        {
            JObject test = Find_Test(request.Str("test_id"));
            if (test == null || !Is_Subjective(test))
            {
                return Api.Fail("Test not found.");
            }
            if (Now() < At(test["result_offset"]))
            {
                return Api.Fail("The result of this test is not declared yet.");
            }
            JObject result = test["result"] as JObject ?? new JObject();
            string sheet = Answer_Sheet_Of((string)test["id"], (string)request.User["id"]);
            JArray rankers = new JArray((result["top_rankers"] as JArray ?? new JArray())
                .OrderByDescending(ranker => double.TryParse((string)ranker["marks"], out double marks) ? marks : 0)
                .Select(ranker => ranker.DeepClone()));
            JObject model = new JObject
            {
                ["test_series_name"] = test["test_series_name"],
                ["total_marks"] = result["total_marks"] ?? "",
                ["marks"] = sheet != null ? "Not checked yet" : "Not attempted",
                ["result_id"] = sheet != null ? test["id"] + "_" + request.User["id"] : null,
                ["solutions"] = sheet ?? "",
                ["daily_assigment"] = "",
                ["discussion_video"] = result["discussion_video"]?.DeepClone(),
                ["rank"] = "",
                ["remarks"] = sheet != null ? "Your answer sheet is waiting to be checked." : "You did not upload an answer sheet to this test.",
                ["top_rankers"] = rankers
            };
            return Api.Ok(model);
        }

        /// <summary>
        /// The discussion video of a subjective test, found by its id (video_token), once the
        /// result is declared. data: subjective_video_data.
        /// </summary>
        private static JObject Subjective_Video_Api(Api_Request request)
        {
            JObject test = Find_Test(request.Str("test_id"));
            JObject video = test?["result"]?["discussion_video"] as JObject;
            if (video == null || (string)video["id"] != request.Str("video_token") || Now() < At(test["result_offset"]))
            {
                return Api.Fail("Video not found.");
            }
            return Api.Ok(new JObject
            {
                ["pdf"] = new JArray(),
                ["poll"] = new JArray(),
                ["index"] = new JArray(),
                ["bookmark"] = new JArray(),
                ["video"] = new JObject
                {
                    ["extra_params"] = new JObject
                    {
                        ["demo_percent"] = "0",
                        ["videotoken"] = video["id"],
                        ["feedback_video"] = "0",
                        ["floating_number"] = "0",
                        ["vod_chat"] = "0",
                        ["is_limited"] = "0",
                        ["public_chat"] = "0"
                    },
                    ["video_length"] = "0",
                    ["multiplayer"] = video["multiplayer"] ?? "0",
                    ["remaining_time"] = "0"
                },
                ["advertise_video"] = new JArray()
            });
        }
    }
}
