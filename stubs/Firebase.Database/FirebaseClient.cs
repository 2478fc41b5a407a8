// Stand-in for Firebase.Database.FirebaseClient and FirebaseOptions (FirebaseDatabase.net, not served
// by the registry): the entry point of a small client over the Realtime Database REST protocol.
using System;
using System.Net.Http;
using System.Threading;
using Firebase.Database.Query;

namespace Firebase.Database
{
    /// <summary>
    /// Options of the client. The project always passes null, so it carries nothing.
    /// </summary>
    public class FirebaseOptions
    {
    }

    /// <summary>
    /// Holds the database's base URL; Child starts a query on a path under it.
    /// </summary>
    public class FirebaseClient
    {
        /// <summary>For single requests (GET/PUT/POST), with the usual 100 second limit.</summary>
        internal static readonly HttpClient Http = new HttpClient();
        /// <summary>For event streams, which stay open until the subscription is disposed.</summary>
        internal static readonly HttpClient Stream_Http = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        internal readonly string Base_Url;

        public FirebaseClient(string baseUrl) : this(baseUrl, null)
        {
        }

        public FirebaseClient(string baseUrl, FirebaseOptions options)
        {
            Base_Url = baseUrl.EndsWith("/") ? baseUrl : baseUrl + "/";
        }

        public ChildQuery Child(string resourceName)
        {
            return new ChildQuery(this, resourceName.Trim('/'));
        }
    }
}
