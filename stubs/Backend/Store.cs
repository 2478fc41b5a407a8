// Part of the stand-in for the platform's servers (see Program.cs): the catalogue read from
// data.json, the state kept in memory while it runs, and the envelope of the API's replies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Backend
{
    /// <summary>
    /// The catalogue and the in-memory state. API handlers run one at a time under Lock.
    /// </summary>
    public static class Store
    {
        public static readonly object Lock = new object();

        /// <summary>The catalogue: data.json beside the program.</summary>
        public static JObject Data;

        /// <summary>Accounts (User_Data fields plus "password"), and the user of each session token.</summary>
        public static readonly List<JObject> Users = new List<JObject>();
        public static readonly Dictionary<string, JObject> Sessions = new Dictionary<string, JObject>();

        /// <summary>Ids of the courses in each user's library, by user id.</summary>
        private static readonly Dictionary<string, HashSet<string>> Libraries = new Dictionary<string, HashSet<string>>();

        public static void Load()
        {
            Data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
        }

        public static HashSet<string> Library_Of(JObject user)
        {
            string id = (string)user["id"];
            if (!Libraries.TryGetValue(id, out HashSet<string> library))
            {
                library = new HashSet<string>();
                Libraries[id] = library;
            }
            return library;
        }
    }

    /// <summary>
    /// One API call: its JSON body and the user of its token (null without a valid one).
    /// </summary>
    public class Api_Request
    {
        public JObject Body;
        public JObject User;
        public string Token;

        public string Str(string name) => (string)Body[name] ?? "";
        public int Int(string name) => int.TryParse((string)Body[name], out int value) ? value : 0;
        public bool Bool(string name) => Body[name] != null && Body[name].Type == JTokenType.Boolean ? (bool)Body[name] : Str(name) == "1" || Str(name).ToLower() == "true";
    }

    /// <summary>
    /// Registers API calls (POST /data_model/&lt;call&gt;) and builds the envelope that API_Manager
    /// reads: {status, message, data, time, interval, limit, cd_time}.
    /// </summary>
    public static class Api
    {
        /// <summary>
        /// Registers a call that any client may make (sign-in, version, countries).
        /// </summary>
        public static void Open(WebApplication app, string call, Func<Api_Request, JObject> handler)
        {
            app.MapPost("/data_model/" + call, (HttpContext context) => Answer(context, handler, false));
        }

        /// <summary>
        /// Registers a call that needs a signed-in user; without a valid token it is refused with a
        /// message saying so, which the program takes as a forced log-out.
        /// </summary>
        public static void Signed_In(WebApplication app, string call, Func<Api_Request, JObject> handler)
        {
            app.MapPost("/data_model/" + call, (HttpContext context) => Answer(context, handler, true));
        }

        private static async Task Answer(HttpContext context, Func<Api_Request, JObject> handler, bool signed_in)
        {
            string text = await new StreamReader(context.Request.Body).ReadToEndAsync();
            Api_Request request = new Api_Request { Body = (string.IsNullOrWhiteSpace(text) ? null : JToken.Parse(text) as JObject) ?? new JObject() };
            string authorization = context.Request.Headers.Authorization.ToString();
            request.Token = authorization.StartsWith("Bearer ") ? authorization.Substring(7) : "";
            JObject reply;
            lock (Store.Lock)
            {
                Store.Sessions.TryGetValue(request.Token, out request.User);
                reply = signed_in && request.User == null ? Fail("You are logged out. Please log in again.") : handler(request);
            }
            context.Response.ContentType = "application/json";
            await context.Response.WriteAsync(reply.ToString(Formatting.None));
        }

        public static JObject Ok(object data, string message = "", int limit = 0)
        {
            return Envelope(true, message, data, limit);
        }

        public static JObject Fail(string message)
        {
            return Envelope(false, message, null, 0);
        }

        private static JObject Envelope(bool status, string message, object data, int limit)
        {
            return new JObject
            {
                ["status"] = status,
                ["message"] = message,
                ["data"] = data == null ? JValue.CreateNull() : JToken.FromObject(data),
                ["time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                ["interval"] = 0,
                ["limit"] = limit,
                ["cd_time"] = Store.Data["cd_time"] ?? 0
            };
        }

        /// <summary>
        /// The JSON of a web page's ?data=: base64 of the JSON, as Crypto.AES_ENCRYPT_FOR_PAYMENT
        /// makes it (the client does not escape it, so a '+' arrives as a space); empty when it is not.
        /// </summary>
        public static JObject Read_Page_Data(HttpContext context)
        {
            try
            {
                return JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(context.Request.Query["data"].ToString().Replace(' ', '+'))));
            }
            catch (Exception)
            {
                return new JObject();
            }
        }

        /// <summary>
        /// A plain HTML page with this title and body.
        /// </summary>
        public static IResult Html_Page(string title, string body, int status = StatusCodes.Status200OK)
        {
            string html = "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + WebUtility.HtmlEncode(title) + "</title><style>"
                + "body{font-family:Segoe UI,Arial,sans-serif;margin:40px;color:#222;line-height:1.5}button{font-size:16px;padding:8px 20px;margin-right:10px}"
                + "</style></head><body>" + body + "</body></html>";
            return Results.Content(html, "text/html; charset=utf-8", Encoding.UTF8, status);
        }

        /// <summary>
        /// Page `index` (0 for the first) of `size` items.
        /// </summary>
        public static JArray Page(IEnumerable<JToken> items, int index, int size)
        {
            return new JArray(items.Skip(Math.Max(index, 0) * size).Take(size).Select(item => item.DeepClone()));
        }
    }
}
