// Stand-in for the platform's test web pages under BASE_WEB_URL (part of the servers' stand-in, see
// Program.cs): plain pages that name the test from the base64 JSON of ?data=, the result page that
// takes a submission, one-page PDFs for the papers and notes that the data links to, and its course
// files, with one test clip, tone and blank image (media/) for every video, audio and image.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public static partial class Web_Pages
    {
        /// <summary>
        /// Serves the test pages and the documents on the API's port.
        /// </summary>
        public static void Map(WebApplication app)
        {
            app.MapGet("/web/LiveTest/attempt_now_window", (HttpContext context) => Page(context, Attempt_Now_Window));
            app.MapGet("/web/LiveTest/result", (HttpContext context) => Page(context, Result));
            app.MapGet("/web/LiveTest/result_window", (HttpContext context) => Page(context, Result_Window));
            app.MapGet("/web/LiveTest/learn_result_window", (HttpContext context) => Page(context, Learn_Result_Window));
            app.MapGet("/web/Test/create_test_window", (HttpContext context) => Page(context, Create_Test_Window));
            app.MapGet("/web/LiveTest/document", (HttpContext context) => Write_Pdf(context, context.Request.Query["title"].ToString()));
            app.MapGet("/files/{**name}", Course_File);
            app.MapGet("/images/flags/{name}", Course_File);
        }

        /// <summary>
        /// The media file (under media/ beside the program) and content type served for each
        /// extension. The HLS playlist and its segments (no file here) are served by name from media/hls/.
        /// </summary>
        private static readonly Dictionary<string, (string File, string Type)> Media_Files = new Dictionary<string, (string File, string Type)>
        {
            [".mp4"] = ("clip.mp4", "video/mp4"),
            [".mp3"] = ("tone.mp3", "audio/mpeg"),
            [".png"] = ("blank.png", "image/png"),
            [".m3u8"] = (null, "application/vnd.apple.mpegurl"),
            [".ts"] = (null, "video/mp2t")
        };

        /// <summary>
        /// Reads ?data= (and keeps it as it came, for the links a page makes) and builds the page's
        /// body under Store.Lock from its values.
        /// </summary>
        private static IResult Page(HttpContext context, Func<JObject, string, string> body)
        {
            string raw = context.Request.Query["data"].ToString().Replace(' ', '+');
            JObject data = Api.Read_Page_Data(context);
            lock (Store.Lock)
            {
                return Api.Html_Page("Test", body(data, raw));
            }
        }

        /// <summary>
        /// HTML-encoded text.
        /// </summary>
        private static string Text(object value)
        {
            return WebUtility.HtmlEncode(value?.ToString() ?? "");
        }

        /// <summary>
        /// A button that closes the page's window (the program closes Create_Test_Window on it).
        /// </summary>
        private const string Close_Button = "<button onclick=\"window.close()\">Close</button>";

        /// <summary>
        /// The test named by test_id: a live test, else any item of the data with that id and a
        /// test_type (a test inside a course); null when there is none.
        /// </summary>
        private static JObject Find_Test(string test_id)
        {
            return Api_Live.Find_Test(test_id)
                ?? Store.Data.Descendants().OfType<JObject>().FirstOrDefault(item => (string)item["id"] == test_id && item["test_type"] != null);
        }

        /// <summary>
        /// The name of the test of data.test_id.
        /// </summary>
        private static string Test_Name(JObject data)
        {
            string test_id = (string)data["test_id"] ?? "";
            JObject test = Find_Test(test_id);
            return (string)test?["test_series_name"] ?? (string)test?["title"] ?? ("Test " + test_id).Trim();
        }

        /// <summary>
        /// The signed-in user of data.jwt, or null.
        /// </summary>
        private static JObject User_Of(JObject data)
        {
            return Store.Sessions.TryGetValue((string)data["jwt"] ?? "", out JObject user) ? user : null;
        }

        /// <summary>
        /// The test to attempt: its name, size and time, and Submit, which opens the result page in
        /// a new window (the program watches for "/result?" there), or Close.
        /// </summary>
        private static string Attempt_Now_Window(JObject data, string raw)
        {
            JObject test = Find_Test((string)data["test_id"] ?? "");
            string size = test == null ? "" : "<p>" + Text(test["total_questions"]) + " questions, " + Text(test["time_in_mins"]) + " minutes.</p>";
            return "<h1>" + Text(Test_Name(data)) + "</h1>" + size
                + "<p>" + ((string)data["first_attempt"] == "1" ? "First attempt." : "This attempt is a re-attempt or practice.") + "</p>"
                + "<button onclick=\"window.open('result?data=' + encodeURIComponent('" + Text(raw) + "'))\">Submit test</button>"
                + Close_Button;
        }

        /// <summary>
        /// Takes the submission of the test for the user of data.jwt and confirms it.
        /// </summary>
        private static string Result(JObject data, string raw)
        {
            JObject user = User_Of(data);
            string test_id = (string)data["test_id"] ?? "";
            if (Find_Test(test_id) == null)
            {
                return "<h1>" + Text(Test_Name(data)) + "</h1><p>This test was not found.</p>" + Close_Button;
            }
            if (user == null)
            {
                return "<h1>" + Text(Test_Name(data)) + "</h1><p>The submission could not be taken: please sign in again.</p>" + Close_Button;
            }
            if (!Api_Live.Test_Attempts.ContainsKey(test_id))
            {
                Api_Live.Test_Attempts[test_id] = new Dictionary<string, long>();
            }
            Api_Live.Test_Attempts[test_id][(string)user["id"]] = Api_Live.Now();
            return "<h1>" + Text(Test_Name(data)) + "</h1><p>Your test has been submitted, " + Text(user["name"]) + ".</p>" + Close_Button;
        }

        /// <summary>
        /// The user's result of the test: when it was submitted and the place among those who
        /// submitted it, in order of submission.
        /// </summary>
        private static string Result_Window(JObject data, string raw)
        {
            JObject user = User_Of(data);
            string test_id = (string)data["test_id"] ?? "";
            string user_id = (string)user?["id"] ?? (string)data["user_id"] ?? "";
            string result;
            if (Api_Live.Test_Attempts.TryGetValue(test_id, out Dictionary<string, long> attempts) && attempts.TryGetValue(user_id, out long time))
            {
                int place = attempts.Values.Count(other => other < time) + 1;
                result = "Submitted on " + DateTimeOffset.FromUnixTimeSeconds(time).ToString("dd MMM yyyy HH:mm") + " UTC, " + place + " of " + attempts.Count + " to submit.";
            }
            else
            {
                result = "You have not submitted this test.";
            }
            return "<h1>" + Text(Test_Name(data)) + "</h1><p>" + Text(result) + "</p>" + Close_Button;
        }

        /// <summary>
        /// The test's solutions page: its name and the answer key when the test has one.
        /// </summary>
        private static string Learn_Result_Window(JObject data, string raw)
        {
            JObject test = Find_Test((string)data["test_id"] ?? "");
            string key = (string)test?["answers"];
            return "<h1>Solutions: " + Text(Test_Name(data)) + "</h1>"
                + (string.IsNullOrEmpty(key) ? "<p>The solutions of this test are discussed in class.</p>" : "<p><a href=\"" + Text(key) + "\">Answer key</a></p>")
                + Close_Button;
        }

        /// <summary>
        /// The page for creating one's own test, naming the user of ?data=.
        /// </summary>
        private static string Create_Test_Window(JObject data, string raw)
        {
            return "<h1>Create your own test</h1><p>" + Text(data["name"] ?? "Student") + ", tests you create appear here.</p>" + Close_Button;
        }

        /// <summary>
        /// The course files that the data names under /files/ (and the country flags): a PDF, or a
        /// notes or link page, naming the file; or by extension the test clip, the HLS files, the
        /// tone or the blank image, with range requests.
        /// </summary>
        private static async Task Course_File(HttpContext context, string name)
        {
            string extension = Path.GetExtension(name);
            Media_Files.TryGetValue(extension, out (string File, string Type) media);
            string path = Path.Combine(AppContext.BaseDirectory, "media", media.File ?? Path.Combine("hls", Path.GetFileName(name)));
            if (extension == ".pdf")
            {
                await Write_Pdf(context, name);
            }
            else if (extension == ".html")
            {
                await Api.Html_Page(name, "<h1>" + Text(name) + "</h1>").ExecuteAsync(context);
            }
            else if (media.Type != null && File.Exists(path))
            {
                await Results.File(path, media.Type, enableRangeProcessing: true).ExecuteAsync(context);
            }
            else
            {
                context.Response.StatusCode = 404;
            }
        }

        /// <summary>
        /// A one-page PDF showing the title (papers, answer keys, class notes and course PDFs the
        /// data links to).
        /// </summary>
        private static async Task Write_Pdf(HttpContext context, string title)
        {
            title = new string(title.Where(c => c >= ' ' && c <= '~').ToArray());
            string text = title.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
            string content = "BT /F1 20 Tf 60 760 Td (" + text + ") Tj ET";
            string[] objects =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets)
            {
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            }
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            context.Response.ContentType = "application/pdf";
            await context.Response.Body.WriteAsync(Encoding.ASCII.GetBytes(pdf.ToString()));
        }
    }
}
