// Part of the stand-in for the platform's servers (see Program.cs): the realtime database that
// stubs/Firebase.Database speaks to, on 127.0.0.1:9000: GET, PUT, POST, PATCH and DELETE on
// /{path}.json, ?shallow=true, and event streams; one JSON tree in memory shared by every client.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Backend
{
    /// <summary>
    /// The realtime database: one JSON tree under its own lock (not Store.Lock), read and written
    /// over REST, and followed by clients through event streams that get a put or patch event for
    /// each change under the node they follow.
    /// </summary>
    public static partial class Realtime_Database
    {
        private static readonly object Tree_Lock = new object();

        /// <summary>The whole tree; null while the database is empty.</summary>
        private static JToken Root;

        /// <summary>The open event streams.</summary>
        private static readonly List<Listener> Listeners = new List<Listener>();

        /// <summary>Seconds without a change after which a stream gets a keep-alive event.</summary>
        private const int Keep_Alive_Seconds = 30;

        /// <summary>
        /// One open event stream: the path it follows and the events waiting to be written to it.
        /// </summary>
        private class Listener
        {
            public string[] Path;
            public readonly ConcurrentQueue<string> Events = new ConcurrentQueue<string>();
            public readonly SemaphoreSlim Signal = new SemaphoreSlim(0);

            /// <summary>
            /// Queues one event: its name, and data {path, data} with the path relative to the
            /// followed node ("/" for the node itself).
            /// </summary>
            public void Send(string name, string[] relative_path, JToken data)
            {
                JObject message = new JObject
                {
                    ["path"] = "/" + string.Join("/", relative_path),
                    ["data"] = data == null ? JValue.CreateNull() : data.DeepClone()
                };
                Events.Enqueue("event: " + name + "\ndata: " + message.ToString(Formatting.None) + "\n\n");
                Signal.Release();
            }
        }

        /// <summary>
        /// Serves every request on the database's port. The tree starts as the data file's
        /// "realtime_database" key, or empty.
        /// </summary>
        public static void Map(WebApplication app)
        {
            Root = Normalize(Store.Data["realtime_database"]);
            app.Map("/{**path}", Handle_Request);
        }

        /// <summary>
        /// A copy of the node at path ("a/b/c"), or null where there is none.
        /// </summary>
        public static JToken Read(string path)
        {
            lock (Tree_Lock)
            {
                return Find(Split_Path(path))?.DeepClone();
            }
        }

        /// <summary>
        /// Writes value (null removes) at path ("a/b/c") as a PUT from a client would, so the
        /// streams that follow it see the change.
        /// </summary>
        public static void Write(string path, JToken value)
        {
            lock (Tree_Lock)
            {
                Put(Split_Path(path), Normalize(value));
            }
        }

        /// <summary>
        /// One REST request on /{path}.json: an event stream when the client accepts
        /// text/event-stream, otherwise a read or a write by the request's method.
        /// </summary>
        private static async Task Handle_Request(HttpContext context)
        {
            string url_path = context.Request.Path.Value ?? "/";
            if (!url_path.EndsWith(".json"))
            {
                await Reply(context, 404, new JObject { ["error"] = "Paths end in .json" });
                return;
            }
            string[] path = Split_Path(url_path.Substring(0, url_path.Length - 5));
            string method = context.Request.Method;

            if (method == "GET" && context.Request.Headers.Accept.ToString().Contains("text/event-stream"))
            {
                await Stream_Node(context, path);
                return;
            }
            if (method == "GET")
            {
                JToken node;
                lock (Tree_Lock)
                {
                    node = Find(path)?.DeepClone();
                }
                await Reply(context, 200, context.Request.Query["shallow"] == "true" ? Shallow(node) : node);
                return;
            }

            JToken body = null;
            if (method == "PUT" || method == "POST" || method == "PATCH")
            {
                string text = await new StreamReader(context.Request.Body).ReadToEndAsync();
                try
                {
                    body = JToken.Parse(text);
                }
                catch (JsonException)
                {
                    await Reply(context, 400, new JObject { ["error"] = "Invalid data; couldn't parse JSON object, array, or value." });
                    return;
                }
            }

            JToken answer;
            switch (method)
            {
                case "PUT":
                    lock (Tree_Lock)
                    {
                        answer = Put(path, Normalize(body));
                    }
                    break;
                case "POST":
                    lock (Tree_Lock)
                    {
                        string key = New_Push_Key();
                        Put(path.Append(key).ToArray(), Normalize(body));
                        answer = new JObject { ["name"] = key };
                    }
                    break;
                case "PATCH":
                    if (!(body is JObject patch))
                    {
                        await Reply(context, 400, new JObject { ["error"] = "Invalid data; couldn't parse JSON object." });
                        return;
                    }
                    lock (Tree_Lock)
                    {
                        Patch(path, patch);
                    }
                    answer = body;
                    break;
                case "DELETE":
                    lock (Tree_Lock)
                    {
                        Put(path, null);
                    }
                    answer = null;
                    break;
                default:
                    await Reply(context, 405, new JObject { ["error"] = "Method not allowed" });
                    return;
            }
            await Reply(context, 200, answer);
        }

        /// <summary>
        /// Writes a JSON answer (null as the text "null").
        /// </summary>
        private static async Task Reply(HttpContext context, int status, JToken data)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            await context.Response.WriteAsync(data == null ? "null" : data.ToString(Formatting.None));
        }

        /// <summary>
        /// Follows the node at path: a put of the whole node at "/" first, then the events that
        /// writes queue, with a keep-alive after each quiet spell, until the client goes.
        /// </summary>
        private static async Task Stream_Node(HttpContext context, string[] path)
        {
            Listener listener = new Listener { Path = path };
            lock (Tree_Lock)
            {
                listener.Send("put", new string[0], Find(path));
                Listeners.Add(listener);
            }
            CancellationToken gone = context.RequestAborted;
            try
            {
                context.Response.StatusCode = 200;
                context.Response.ContentType = "text/event-stream";
                context.Response.Headers.CacheControl = "no-cache";
                while (!gone.IsCancellationRequested)
                {
                    string text = await listener.Signal.WaitAsync(TimeSpan.FromSeconds(Keep_Alive_Seconds), gone) && listener.Events.TryDequeue(out string queued)
                        ? queued
                        : "event: keep-alive\ndata: null\n\n";
                    await context.Response.WriteAsync(text, gone);
                    await context.Response.Body.FlushAsync(gone);
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (IOException)
            {
            }
            finally
            {
                lock (Tree_Lock)
                {
                    Listeners.Remove(listener);
                }
            }
        }

        /// <summary>
        /// Sets the node at path to value (null removes it, and parents left empty go too), and
        /// queues the events of the change for the streams it concerns. Returns the value now at path.
        /// Runs under Tree_Lock.
        /// </summary>
        private static JToken Put(string[] path, JToken value)
        {
            JToken old_value = Find(path)?.DeepClone();
            if (JToken.DeepEquals(old_value, value))
                return value;
            // Streams below the written node: their node may be replaced as a whole.
            List<Tuple<Listener, JToken>> below = Listeners
                .Where(l => l.Path.Length > path.Length && Starts_With(l.Path, path))
                .Select(l => Tuple.Create(l, Find(l.Path)?.DeepClone()))
                .ToList();

            Set(path, value);

            foreach (Listener listener in Listeners.Where(l => Starts_With(path, l.Path)))
            {
                listener.Send("put", path.Skip(listener.Path.Length).ToArray(), value);
            }
            Notify_Below(below);
            return value;
        }

        /// <summary>
        /// Writes each child of the patch (a key may be a path "a/b") under path, leaving the other
        /// children as they are; a null child removes it. Streams at or above path get one patch
        /// event with the children that changed; streams below get a put of their node.
        /// Runs under Tree_Lock.
        /// </summary>
        private static void Patch(string[] path, JObject patch)
        {
            List<Tuple<string[], JToken>> writes = patch.Properties()
                .Select(p => Tuple.Create(path.Concat(Split_Path(p.Name)).ToArray(), Normalize(p.Value)))
                .Where(w => !JToken.DeepEquals(Find(w.Item1), w.Item2))
                .ToList();
            if (writes.Count == 0)
                return;
            List<Tuple<Listener, JToken>> below = Listeners
                .Where(l => l.Path.Length > path.Length && Starts_With(l.Path, path))
                .Select(l => Tuple.Create(l, Find(l.Path)?.DeepClone()))
                .ToList();

            JObject changed = new JObject();
            foreach (Tuple<string[], JToken> write in writes)
            {
                Set(write.Item1, write.Item2);
                changed[string.Join("/", write.Item1.Skip(path.Length))] = write.Item2 ?? JValue.CreateNull();
            }

            foreach (Listener listener in Listeners.Where(l => Starts_With(path, l.Path)))
            {
                listener.Send("patch", path.Skip(listener.Path.Length).ToArray(), changed);
            }
            Notify_Below(below);
        }

        /// <summary>
        /// Sends a put of the whole node to each stream below a write whose node changed.
        /// </summary>
        private static void Notify_Below(List<Tuple<Listener, JToken>> below)
        {
            foreach (Tuple<Listener, JToken> entry in below)
            {
                JToken now = Find(entry.Item1.Path);
                if (!JToken.DeepEquals(entry.Item2, now))
                    entry.Item1.Send("put", new string[0], now);
            }
        }

        /// <summary>
        /// Sets the node at path without sending events: objects are made on the way down, and a
        /// removal takes away the parents it leaves empty.
        /// </summary>
        private static void Set(string[] path, JToken value)
        {
            if (path.Length == 0)
            {
                Root = value?.DeepClone();
                return;
            }
            if (!(Root is JObject))
            {
                if (value == null)
                    return;
                Root = new JObject();
            }
            JObject parent = (JObject)Root;
            for (int i = 0; i < path.Length - 1; i++)
            {
                if (!(parent[path[i]] is JObject next))
                {
                    if (value == null)
                        return;
                    next = new JObject();
                    parent[path[i]] = next;
                }
                parent = next;
            }
            if (value != null)
            {
                parent[path[path.Length - 1]] = value.DeepClone();
                return;
            }
            parent.Remove(path[path.Length - 1]);
            for (int depth = path.Length - 1; depth > 0; depth--)
            {
                JObject above = (JObject)Find(path.Take(depth - 1).ToArray());
                if (above[path[depth - 1]] is JObject emptied && !emptied.HasValues)
                    above.Remove(path[depth - 1]);
                else
                    break;
            }
            if (Root is JObject root && !root.HasValues)
                Root = null;
        }

        /// <summary>
        /// The node at path in the tree itself (not a copy), or null.
        /// </summary>
        private static JToken Find(string[] path)
        {
            JToken node = Root;
            foreach (string key in path)
            {
                node = (node as JObject)?[key];
                if (node == null)
                    return null;
            }
            return node;
        }

        /// <summary>
        /// A value as the database keeps it: null children are dropped, empty objects are no
        /// value, and an array becomes an object keyed by index ("0", "1", ...).
        /// </summary>
        private static JToken Normalize(JToken value)
        {
            if (value == null || value.Type == JTokenType.Null || value.Type == JTokenType.Undefined)
                return null;
            if (value is JArray array)
            {
                JObject indexed = new JObject();
                for (int i = 0; i < array.Count; i++)
                    indexed[i.ToString()] = array[i];
                value = indexed;
            }
            if (value is JObject obj)
            {
                JObject result = new JObject();
                foreach (JProperty property in obj.Properties())
                {
                    JToken child = Normalize(property.Value);
                    if (child != null)
                        result[property.Name] = child;
                }
                return result.HasValues ? result : null;
            }
            return value.DeepClone();
        }

        /// <summary>
        /// The answer of ?shallow=true: each child's key with true for an object, or its value if
        /// it is plain; a plain node is itself.
        /// </summary>
        private static JToken Shallow(JToken node)
        {
            if (!(node is JObject obj))
                return node;
            return new JObject(obj.Properties().Select(p => new JProperty(p.Name, p.Value is JObject ? new JValue(true) : p.Value.DeepClone())));
        }

        /// <summary>
        /// "/a/b/" or "a/b" as ["a", "b"].
        /// </summary>
        private static string[] Split_Path(string path)
        {
            return (path ?? "").Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static bool Starts_With(string[] path, string[] prefix)
        {
            return path.Length >= prefix.Length && prefix.SequenceEqual(path.Take(prefix.Length));
        }

        /// <summary>
        /// A key for a new child: 8 characters of the time in milliseconds and 12 random ones, from
        /// an alphabet in sort order, so that keys sort by when they were made. Runs under Tree_Lock.
        /// </summary>
        private static string New_Push_Key()
        {
            const string chars = "-0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ_abcdefghijklmnopqrstuvwxyz";
            char[] key = new char[20];
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            for (int i = 7; i >= 0; i--)
            {
                key[i] = chars[(int)(now % 64)];
                now /= 64;
            }
            for (int i = 8; i < 20; i++)
                key[i] = chars[RandomNumberGenerator.GetInt32(64)];
            return new string(key);
        }
    }
}
