// Part of the stand-in for the platform's servers (see Program.cs): the course web pages that the
// client opens under BASE_WEB_URL, a concept page and the course transfer page, and the join
// address of a Zoom class.
using System;
using System.Linq;
using System.Net;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public static partial class Api_Course
    {
        /// <summary>
        /// Registers the pages (GET, with the request's values in ?data=).
        /// </summary>
        private static void Map_Pages(WebApplication app)
        {
            app.MapGet("/web/Course/get_html_content", (HttpContext context) => Get_Html_Content(Api.Read_Page_Data(context)));
            app.MapGet("/web/Course/course_transfer_windows", (HttpContext context) => Course_Transfer_Windows(Api.Read_Page_Data(context)));
            app.MapGet("/web/zoom/{meeting_id}", Zoom_Meeting);
        }

        /// <summary>
        /// The join_url of a Zoom class (video_type "9"): names the meeting of that id and says it
        /// can't be joined here. Zoom is a host program and is not rebuilt.
        /// </summary>
        private static IResult Zoom_Meeting(string meeting_id)
        {
            JObject item;
            lock (Store.Lock)
            {
                item = Store.Data.Descendants().OfType<JObject>().FirstOrDefault(content => (string)content["zoom_meeting_id"] == meeting_id);
            }
            if (item == null)
            {
                return Api.Html_Page("Not found", "<p>There is no Zoom meeting " + WebUtility.HtmlEncode(meeting_id) + ".</p>", StatusCodes.Status404NotFound);
            }
            return Api.Html_Page("Zoom meeting", "<h2>" + WebUtility.HtmlEncode((string)item["title"]) + "</h2><p>Zoom meeting "
                + WebUtility.HtmlEncode(meeting_id) + "</p><p>Zoom meetings can't be joined here.</p>");
        }

        /// <summary>
        /// The concept page of a content item: the HTML of data.course.json "concept_pages" under the
        /// item's id, which is the part of "name" before its first "_" (the client sends id + "_0_0").
        /// </summary>
        private static IResult Get_Html_Content(JObject data)
        {
            string id = ((string)data["name"] ?? "").Split('_')[0];
            string html;
            lock (Store.Lock)
            {
                html = (string)Store.Data["concept_pages"]?[id];
            }
            if (html == null)
            {
                return Api.Html_Page("Not found", "<p>This page is not available.</p>", StatusCodes.Status404NotFound);
            }
            return Api.Html_Page("Concept", html);
        }

        /// <summary>
        /// The course transfer page: the courses in the library of the user whose session is the
        /// jwt, and that no transfer can be asked for here.
        /// </summary>
        private static IResult Course_Transfer_Windows(JObject data)
        {
            StringBuilder body = new StringBuilder("<h2>Course transfer</h2>");
            lock (Store.Lock)
            {
                if (!Store.Sessions.TryGetValue((string)data["jwt"] ?? "", out JObject user))
                {
                    return Api.Html_Page("Course transfer", "<h2>Course transfer</h2><p>You are logged out. Please log in again.</p>");
                }
                body.Append("<p>Courses in the library of " + WebUtility.HtmlEncode((string)user["name"]) + ":</p><ul>");
                foreach (string course_id in Store.Library_Of(user))
                {
                    body.Append("<li>" + WebUtility.HtmlEncode((string)Api_Shop.Find_Course(course_id)?["title"] ?? course_id) + "</li>");
                }
                body.Append("</ul>");
                if (!Store.Library_Of(user).Any())
                {
                    body.Append("<p>Your library has no courses.</p>");
                }
            }
            body.Append("<p>Courses cannot be transferred to another account from here.</p>");
            return Api.Html_Page("Course transfer", body.ToString());
        }

    }
}
