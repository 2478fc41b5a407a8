using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public static partial class Realtime_Database
    {
        public static void Map(WebApplication app)
        {
        }

        /// <summary>
        /// A copy of the node at path ("a/b/c"), or null where there is none.
        /// </summary>
        public static JToken Read(string path)
        {
            return null;
        }
    }
}
