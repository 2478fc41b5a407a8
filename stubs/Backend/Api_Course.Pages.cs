// Part of the stand-in for the platform's servers (see Program.cs): the course web pages that the
// client opens under BASE_WEB_URL, a concept page and the course transfer page.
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
            app.MapGet("/web/Course/get_html_content", (HttpContext context) => Get_Html_Content(Read_Data(context)));
            app.MapGet("/web/Course/course_transfer_windows", (HttpContext context) => Course_Transfer_Windows(Read_Data(context)));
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
                return Page("Not found", "<p>This page is not available.</p>", StatusCodes.Status404NotFound);
            }
            return Page("Concept", html, StatusCodes.Status200OK);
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
                    return Page("Course transfer", "<h2>Course transfer</h2><p>You are logged out. Please log in again.</p>", StatusCodes.Status200OK);
                }
                body.Append("<p>Courses in the library of " + WebUtility.HtmlEncode((string)user["name"]) + ":</p><ul>");
                foreach (string course_id in Store.Library_Of(user))
                {
                    body.Append("<li>" + WebUtility.HtmlEncode((string)Find_Course(course_id)?["title"] ?? course_id) + "</li>");
                }
                body.Append("</ul>");
                if (!Store.Library_Of(user).Any())
                {
                    body.Append("<p>Your library has no courses.</p>");
                }
            }
            body.Append("<p>Courses cannot be transferred to another account from here.</p>");
            return Page("Course transfer", body.ToString(), StatusCodes.Status200OK);
        }

        /// <summary>
        /// The JSON in ?data= (base64 of the JSON, as Crypto.AES_ENCRYPT_FOR_PAYMENT makes it; a "+"
        /// of the base64 arrives as a space since the client does not escape it).
        /// </summary>
        private static JObject Read_Data(HttpContext context)
        {
            string data = context.Request.Query["data"].ToString().Replace(' ', '+');
            return JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(data)));
        }

        /// <summary>
        /// An HTML page with this title and body.
        /// </summary>
        private static IResult Page(string title, string body, int status)
        {
            string html = "<!doctype html><html><head><meta charset=\"utf-8\"><title>" + WebUtility.HtmlEncode(title) + "</title>"
                + "<style>body { font-family: Arial, sans-serif; margin: 24px; line-height: 1.5; }</style></head><body>" + body + "</body></html>";
            return Results.Content(html, "text/html; charset=utf-8", Encoding.UTF8, status);
        }
    }
}
