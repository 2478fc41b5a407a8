// Part of the stand-in for the platform's servers (see Program.cs): a course's details and tiles, the
// content of its tiles by layer, its folders, a combo's courses, a video's PDFs and playable links.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public static partial class Api_Course
    {
        /// <summary>
        /// Size of a page of subjects, of topics and of a combo's courses.
        /// </summary>
        private const int Page_Size = 10;

        /// <summary>
        /// Fields of a course's summary (data.json "courses") that its course_detail repeats.
        /// </summary>
        private static readonly string[] Summary_Fields = { "id", "title", "cover_image", "desc_header_image", "mrp", "course_sp", "tax", "validity", "view_type", "content_type" };

        /// <summary>
        /// Registers the course calls and the course pages.
        /// </summary>
        public static void Map(WebApplication app)
        {
            Api.Signed_In(app, "get_cources_details", Get_Cources_Details);
            Api.Signed_In(app, "get_course_master_data", Get_Course_Master_Data);
            Api.Signed_In(app, "get_folder_details", Get_Folder_Details);
            Api.Signed_In(app, "get_combo_course_list", Get_Combo_Course_List);
            Api.Signed_In(app, "get_pdf_list_api", Get_Pdf_List_Api);
            Api.Signed_In(app, "get_resource_meta_info", Get_Resource_Meta_Info);
            Map_Pages(app);
        }

        /// <summary>
        /// A course's page (Course_Details_Data): its course_detail (the summary's fields, the rest
        /// from data.course.json "course_details", is_purchased for this user) and its tiles.
        /// </summary>
        private static JObject Get_Cources_Details(Api_Request request)
        {
            string course_id = request.Str("course_id");
            JObject course = Api_Shop.Find_Course(course_id);
            JObject details = Store.Data["course_details"]?[course_id] as JObject;
            if (course == null || details == null)
            {
                return Api.Fail("This course is not available.");
            }
            JObject detail = new JObject();
            foreach (string field in Summary_Fields.Where(field => course[field] != null))
            {
                detail[field] = course[field].DeepClone();
            }
            foreach (JProperty field in details.Properties().Where(field => field.Name != "tiles"))
            {
                detail[field.Name] = field.Value.DeepClone();
            }
            detail["is_purchased"] = Api_Shop.Is_Purchased(request.User, course) ? "1" : "0";
            return Api.Ok(new JObject { ["course_detail"] = detail, ["tiles"] = details["tiles"].DeepClone() });
        }

        /// <summary>
        /// The content of a tile, by the tile's type: an overview (Course_Overview_Data), a FAQ list
        /// (Course_FAQ_Data), the top folder (Folder_data), or a layer of the content tile
        /// (Course_Master_Data): layer 0 or 1 the subjects, layer 2 the topics of subject_id, layer 3
        /// the content of topic_id (of every topic of subject_id when topic_id is 0). Subjects and
        /// topics come a page at a time (page 1 first, limit the page size); layer 3 comes whole,
        /// with limit 0, since the client pages it itself.
        /// </summary>
        private static JObject Get_Course_Master_Data(Api_Request request)
        {
            string course_id = request.Str("course_id");
            string tile_id = request.Str("tile_id");
            JObject course = Api_Shop.Find_Course(course_id);
            JObject tile = (Store.Data["course_details"]?[course_id]?["tiles"] as JArray)?.OfType<JObject>().FirstOrDefault(item => (string)item["id"] == tile_id);
            JToken content = Store.Data["course_content"]?[course_id]?[tile_id];
            if (course == null || tile == null || content == null)
            {
                return Api.Fail("No content found.");
            }
            bool purchased = Api_Shop.Is_Purchased(request.User, course);
            switch ((string)tile["type"])
            {
                case "overview":
                case "faq":
                    return Api.Ok(content);
                case "folder":
                    return Api.Ok(Folder_Listing(content, purchased));
            }

            int layer = request.Int("layer");
            int page = Math.Max(request.Int("page"), 1);
            JArray subjects = content["subjects"] as JArray ?? new JArray();
            if (layer <= 1)
            {
                IEnumerable<JToken> list = subjects.Select(subject => Without(subject, "topics"));
                return Api.Ok(new JObject { ["layer"] = "1", ["list"] = Api.Page(list, page - 1, Page_Size) }, "", Page_Size);
            }
            JToken chosen_subject = subjects.FirstOrDefault(subject => (string)subject["id"] == request.Str("subject_id"));
            if (layer == 2)
            {
                if (chosen_subject == null)
                {
                    return Api.Fail("No content found.");
                }
                IEnumerable<JToken> list = chosen_subject["topics"].Select(topic => Without(topic, "content"));
                return Api.Ok(new JObject { ["layer"] = "2", ["list"] = Api.Page(list, page - 1, Page_Size) }, "", Page_Size);
            }
            string topic_id = request.Str("topic_id");
            IEnumerable<JToken> topics = topic_id != "" && topic_id != "0"
                ? subjects.SelectMany(subject => subject["topics"]).Where(topic => (string)topic["id"] == topic_id)
                : chosen_subject?["topics"] ?? Enumerable.Empty<JToken>();
            JArray items = new JArray(topics.SelectMany(topic => topic["content"]).Select(item => Lock_For(item, purchased)));
            return Api.Ok(new JObject { ["layer"] = "3", ["list"] = items });
        }

        /// <summary>
        /// A folder of a folder tile (Folder_data): its sub-folders and its files.
        /// </summary>
        private static JObject Get_Folder_Details(Api_Request request)
        {
            string course_id = request.Str("course_id");
            string folder_id = request.Str("folder_id");
            JObject course = Api_Shop.Find_Course(course_id);
            JToken tile_content = Store.Data["course_content"]?[course_id]?[request.Str("tile_id")];
            JObject folder = Objects_Under(tile_content).FirstOrDefault(item => item["files"] != null && (string)item["id"] == folder_id);
            if (course == null || folder == null)
            {
                return Api.Fail("This folder is not available.");
            }
            return Api.Ok(Folder_Listing(folder, Api_Shop.Is_Purchased(request.User, course)));
        }

        /// <summary>
        /// One page (page 1 first) of the courses of a combo (its combo_course_ids), as Course_Data,
        /// those whose title holds the search text when there is one.
        /// </summary>
        private static JObject Get_Combo_Course_List(Api_Request request)
        {
            JObject combo = Api_Shop.Find_Course(request.Str("course_id"));
            string ids = (string)combo?["combo_course_ids"] ?? "";
            if (combo == null || ids.Trim() == "")
            {
                return Api.Fail("This course holds no other courses.");
            }
            string search = request.Str("search").Trim();
            IEnumerable<JToken> courses = ids.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(Api_Shop.Find_Course)
                .Where(course => course != null && ((string)course["title"] ?? "").Contains(search, StringComparison.OrdinalIgnoreCase))
                .Select(course => Summary_For(request.User, course));
            return Api.Ok(Api.Page(courses, Math.Max(request.Int("page"), 1) - 1, Page_Size), "", Page_Size);
        }

        /// <summary>
        /// The PDFs that go with a video (a JSON array of NewPdfData): those of data.course.json
        /// "video_pdfs" whose video_id is the given id.
        /// </summary>
        private static JObject Get_Pdf_List_Api(Api_Request request)
        {
            string video_id = request.Str("id");
            JArray pdfs = Store.Data["video_pdfs"] as JArray ?? new JArray();
            return Api.Ok(new JArray(pdfs.Where(pdf => (string)pdf["video_id"] == video_id).Select(pdf => pdf.DeepClone())));
        }

        /// <summary>
        /// The playable link of a video (Resource_Meta_Info): the file_url of the content item with
        /// this id, or else of the live class with this id (any object under data.json
        /// "live_classes" that has an id and a file_url).
        /// </summary>
        private static JObject Get_Resource_Meta_Info(Api_Request request)
        {
            string id = request.Str("id");
            JObject item = Objects_Under(Store.Data["course_content"]).FirstOrDefault(content => content["file_type"] != null && (string)content["id"] == id)
                ?? Objects_Under(Store.Data["live_classes"]).FirstOrDefault(live => live["file_url"] != null && (string)live["id"] == id);
            if (item == null)
            {
                return Api.Fail("This video is not available.");
            }
            return Api.Ok(new JObject { ["link"] = item["file_url"].DeepClone() });
        }


        /// <summary>
        /// A copy of a course's summary with is_purchased for this user.
        /// </summary>
        private static JObject Summary_For(JObject user, JObject course)
        {
            JObject summary = (JObject)course.DeepClone();
            summary["is_purchased"] = Api_Shop.Is_Purchased(user, course) ? "1" : "0";
            return summary;
        }

        /// <summary>
        /// A copy of a content item, unlocked when the course is the user's.
        /// </summary>
        private static JToken Lock_For(JToken item, bool purchased)
        {
            JToken copy = item.DeepClone();
            if (purchased)
            {
                copy["is_locked"] = "0";
            }
            return copy;
        }

        /// <summary>
        /// Every object in a subtree of the data (none when there is no subtree).
        /// </summary>
        private static IEnumerable<JObject> Objects_Under(JToken subtree)
        {
            return (subtree as JContainer)?.DescendantsAndSelf().OfType<JObject>() ?? Enumerable.Empty<JObject>();
        }

        /// <summary>
        /// A copy of a subject, topic or folder without its children.
        /// </summary>
        private static JToken Without(JToken item, params string[] children)
        {
            JObject copy = (JObject)item.DeepClone();
            foreach (string child in children)
            {
                copy.Remove(child);
            }
            return copy;
        }

        /// <summary>
        /// A folder's listing (Folder_data): folder_result its sub-folders (id, title), file_result
        /// its files.
        /// </summary>
        private static JObject Folder_Listing(JToken folder, bool purchased)
        {
            return new JObject
            {
                ["folder_result"] = new JArray((folder["folders"] ?? new JArray()).Select(sub_folder => Without(sub_folder, "folders", "files"))),
                ["file_result"] = new JArray((folder["files"] ?? new JArray()).Select(file => Lock_For(file, purchased)))
            };
        }
    }
}
