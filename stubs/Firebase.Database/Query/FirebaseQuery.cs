// Stand-in for Firebase.Database.Query.FirebaseQuery, ChildQuery and the shallow query
// (FirebaseDatabase.net, not served by the registry). Requests go to {base}/{path}.json over the
// Realtime Database REST protocol: GET reads, PUT writes, POST pushes a child with a new key, and
// AsObservable follows the node through its event stream (Accept: text/event-stream).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reactive.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Firebase.Database.Streaming;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.Database.Query
{
    /// <summary>
    /// A query on one path of the database.
    /// </summary>
    public abstract class FirebaseQuery
    {
        internal readonly FirebaseClient Client;
        internal readonly string Path;

        internal FirebaseQuery(FirebaseClient client, string path)
        {
            Client = client;
            Path = path;
        }

        /// <summary>The REST address of the node, e.g. "https://x.firebaseio.com/a/b.json".</summary>
        internal virtual string Url => Client.Base_Url + Path + ".json";

        /// <summary>
        /// Reads the node once and returns its children as key and value. An array node gives the
        /// indexes as keys, an empty node gives an empty collection.
        /// </summary>
        public async Task<IReadOnlyCollection<FirebaseObject<T>>> OnceAsync<T>()
        {
            JToken data = JToken.Parse(await Send_Async(HttpMethod.Get, Url, null).ConfigureAwait(false));
            var list = new List<FirebaseObject<T>>();
            if (data is JObject obj)
                list.AddRange(obj.Properties().Select(p => new FirebaseObject<T>(p.Name, Convert_Token<T>(p.Value))));
            else if (data is JArray array)
                list.AddRange(array.Select((v, i) => new { v, i }).Where(x => x.v.Type != JTokenType.Null).Select(x => new FirebaseObject<T>(x.i.ToString(), Convert_Token<T>(x.v))));
            return list;
        }

        /// <summary>
        /// Reads the node once as one value.
        /// </summary>
        public async Task<T> OnceSingleAsync<T>()
        {
            return Convert_Token<T>(JToken.Parse(await Send_Async(HttpMethod.Get, Url, null).ConfigureAwait(false)));
        }

        /// <summary>
        /// Writes the object, as JSON, to the node.
        /// </summary>
        public async Task PutAsync<T>(T obj)
        {
            await Send_Async(HttpMethod.Put, Url, JsonConvert.SerializeObject(obj)).ConfigureAwait(false);
        }

        /// <summary>
        /// Writes the string to the node as JSON text, as the original does: "1" writes the number 1.
        /// </summary>
        public async Task PutAsync(string data)
        {
            await Send_Async(HttpMethod.Put, Url, data).ConfigureAwait(false);
        }

        /// <summary>
        /// Adds the object as a new child. With generateKeyOffline the push key is made here and the
        /// object is PUT under it; otherwise the server makes it on POST and answers {"name": key}.
        /// </summary>
        public async Task<FirebaseObject<T>> PostAsync<T>(T obj, bool generateKeyOffline = true)
        {
            string json = JsonConvert.SerializeObject(obj);
            string key;
            if (generateKeyOffline)
            {
                key = Push_Key.Next();
                await Send_Async(HttpMethod.Put, Client.Base_Url + Path + "/" + key + ".json", json).ConfigureAwait(false);
            }
            else
            {
                key = (string)JObject.Parse(await Send_Async(HttpMethod.Post, Url, json).ConfigureAwait(false))["name"];
            }
            return new FirebaseObject<T>(key, obj);
        }

        /// <summary>
        /// Follows the node. The first event carries every child present, each later one the child
        /// that changed; a removed child comes as Delete. The stream reconnects after a dropped
        /// connection until the subscription is disposed.
        /// </summary>
        public IObservable<FirebaseEvent<T>> AsObservable<T>()
        {
            return Observable.Create<FirebaseEvent<T>>((observer, cancel) => Task.Run(() => Follow_Async(observer, cancel)));
        }

        private async Task Follow_Async<T>(IObserver<FirebaseEvent<T>> observer, CancellationToken cancel)
        {
            JToken root = null;
            string node_key = Path.Split('/').Last();
            while (!cancel.IsCancellationRequested)
            {
                try
                {
                    using (var request = new HttpRequestMessage(HttpMethod.Get, Url))
                    {
                        request.Headers.Accept.ParseAdd("text/event-stream");
                        using (var response = await FirebaseClient.Stream_Http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancel).ConfigureAwait(false))
                        {
                            response.EnsureSuccessStatusCode();
                            using (var reader = new StreamReader(await response.Content.ReadAsStreamAsync(cancel).ConfigureAwait(false)))
                            {
                                string event_name = null, line;
                                var data = new StringBuilder();
                                while ((line = await reader.ReadLineAsync(cancel).ConfigureAwait(false)) != null)
                                {
                                    if (line.StartsWith("event:"))
                                        event_name = line.Substring(6).Trim();
                                    else if (line.StartsWith("data:"))
                                        data.Append(line.Substring(5).Trim());
                                    else if (line.Length == 0 && event_name != null)
                                    {
                                        if (event_name == "cancel" || event_name == "auth_revoked")
                                        {
                                            try { observer.OnError(new HttpRequestException("Firebase stream " + event_name + ": " + data)); } catch { }
                                            return;
                                        }
                                        if (event_name == "put" || event_name == "patch")
                                        {
                                            JObject message = JObject.Parse(data.ToString());
                                            foreach (var e in Apply(ref root, event_name == "patch", (string)message["path"], message["data"], node_key))
                                            {
                                                // An exception in the subscriber's handler must not stop the stream.
                                                try { observer.OnNext(new FirebaseEvent<T>(e.Key, Convert_Token<T>(e.Value.Item1), e.Value.Item2)); } catch { }
                                            }
                                        }
                                        event_name = null;
                                        data.Clear();
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception) when (!cancel.IsCancellationRequested)
                {
                }
                catch (Exception)
                {
                    return;
                }
                // The connection dropped: reconnect after a pause; the server sends the whole node again.
                try { await Task.Delay(2000, cancel).ConfigureAwait(false); } catch { return; }
            }
        }

        /// <summary>
        /// Applies a put or patch at path to the cached node and returns, for each top-level child it
        /// touched, the child's value now (its old value if it was removed) and the event type.
        /// A put of a plain value on the node itself comes under the node's own key.
        /// </summary>
        private static List<KeyValuePair<string, Tuple<JToken, FirebaseEventType>>> Apply(ref JToken root, bool patch, string path, JToken data, string node_key)
        {
            var result = new List<KeyValuePair<string, Tuple<JToken, FirebaseEventType>>>();
            string[] segments = (path ?? "/").Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            var writes = new List<Tuple<string[], JToken>>();
            if (patch && data is JObject patch_data)
                writes.AddRange(patch_data.Properties().Select(p => Tuple.Create(segments.Concat(p.Name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)).ToArray(), p.Value)));
            else
                writes.Add(Tuple.Create(segments, data));

            foreach (var write in writes)
            {
                string[] at = write.Item1;
                JToken value = write.Item2 == null || write.Item2.Type == JTokenType.Null ? null : write.Item2.DeepClone();
                if (at.Length == 0)
                {
                    root = value;
                    if (value is JObject obj)
                        result.AddRange(obj.Properties().Select(p => Event(p.Name, p.Value, FirebaseEventType.InsertOrUpdate)));
                    else if (value is JArray array)
                        result.AddRange(array.Select((v, i) => Event(i.ToString(), v, FirebaseEventType.InsertOrUpdate)).Where(e => e.Value.Item1.Type != JTokenType.Null));
                    else if (value != null)
                        result.Add(Event(node_key, value, FirebaseEventType.InsertOrUpdate));
                    continue;
                }
                if (!(root is JObject))
                    root = new JObject();
                JToken old_child = root[at[0]]?.DeepClone();
                JObject parent = (JObject)root;
                for (int i = 0; i < at.Length - 1; i++)
                {
                    if (!(parent[at[i]] is JObject next))
                    {
                        if (value == null)
                        {
                            parent = null;
                            break;
                        }
                        next = new JObject();
                        parent[at[i]] = next;
                    }
                    parent = next;
                }
                if (parent != null)
                {
                    if (value == null)
                        parent.Remove(at[at.Length - 1]);
                    else
                        parent[at[at.Length - 1]] = value;
                }
                JToken child = root[at[0]] ?? old_child ?? JValue.CreateNull();
                result.Add(Event(at[0], child, value == null ? FirebaseEventType.Delete : FirebaseEventType.InsertOrUpdate));
            }
            return result;
        }

        private static KeyValuePair<string, Tuple<JToken, FirebaseEventType>> Event(string key, JToken value, FirebaseEventType type)
        {
            return new KeyValuePair<string, Tuple<JToken, FirebaseEventType>>(key, Tuple.Create(value, type));
        }

        /// <summary>
        /// Turns a JSON value into T. For T string a non-string value gives its JSON text, so true
        /// gives "true" and 5 gives "5".
        /// </summary>
        private static T Convert_Token<T>(JToken token)
        {
            if (token == null || token.Type == JTokenType.Null)
                return default(T);
            if (typeof(T) == typeof(string) && token.Type != JTokenType.String)
                return (T)(object)token.ToString(Formatting.None);
            return token.ToObject<T>();
        }

        private static async Task<string> Send_Async(HttpMethod method, string url, string json)
        {
            using (var request = new HttpRequestMessage(method, url))
            {
                if (json != null)
                    request.Content = new StringContent(json, Encoding.UTF8, "application/json");
                using (var response = await FirebaseClient.Http.SendAsync(request).ConfigureAwait(false))
                {
                    string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                        throw new HttpRequestException($"Firebase {method} {url} answered {(int)response.StatusCode}: {body}", null, response.StatusCode);
                    return body;
                }
            }
        }

        /// <summary>
        /// Makes push keys like the server's: 8 characters of time in milliseconds, then 12 random
        /// ones that count up when two keys fall in the same millisecond, so keys sort by creation.
        /// </summary>
        private static class Push_Key
        {
            private const string Chars = "-0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ_abcdefghijklmnopqrstuvwxyz";
            private static readonly int[] Last_Random = new int[12];
            private static long Last_Time;

            public static string Next()
            {
                lock (Last_Random)
                {
                    long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                    bool same_time = now == Last_Time;
                    Last_Time = now;
                    var key = new char[20];
                    for (int i = 7; i >= 0; i--)
                    {
                        key[i] = Chars[(int)(now % 64)];
                        now /= 64;
                    }
                    if (!same_time)
                    {
                        for (int i = 0; i < 12; i++)
                            Last_Random[i] = RandomNumberGenerator.GetInt32(64);
                    }
                    else
                    {
                        int i = 11;
                        for (; i >= 0 && Last_Random[i] == 63; i--)
                            Last_Random[i] = 0;
                        if (i >= 0)
                            Last_Random[i]++;
                    }
                    for (int i = 0; i < 12; i++)
                        key[8 + i] = Chars[Last_Random[i]];
                    return new string(key);
                }
            }
        }
    }

    /// <summary>
    /// A query on a child path; Child goes deeper, Shallow reads only the keys.
    /// </summary>
    public class ChildQuery : FirebaseQuery
    {
        internal ChildQuery(FirebaseClient client, string path) : base(client, path)
        {
        }

        public ChildQuery Child(string path)
        {
            return new ChildQuery(Client, Path + "/" + path.Trim('/'));
        }

        /// <summary>
        /// Reads with shallow=true: each child's key with true (or the value, if it is plain).
        /// </summary>
        public FirebaseQuery Shallow()
        {
            return new Shallow_Query(Client, Path);
        }
    }

    internal class Shallow_Query : FirebaseQuery
    {
        internal Shallow_Query(FirebaseClient client, string path) : base(client, path)
        {
        }

        internal override string Url => base.Url + "?shallow=true";
    }
}
