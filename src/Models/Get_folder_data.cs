/*
 * Holds a folder-listing response. Root wraps status, message, integer timing fields and a Data
 * object. That Data object has a status flag, an untyped file_result list and a list of nested
 * FolderResult entries.
 */
using System.Collections.Generic;
namespace WelneNia.Models
{
    public class Get_folder_data
    {
        /// <summary>
        /// Within Get_folder_data the name Data means this nested class, not WelneNia.Models.Data,
        /// so Root.data is always this type.
        /// </summary>
        public class Data
        {
            public bool status { get; set; }
            public List<object> file_result { get; set; }
            public List<FolderResult> folder_result { get; set; }
        }

        /// <summary>
        /// Inside this class the name FolderResult means this nested type, not
        /// WelneNia.Models.FolderResult.
        /// </summary>
        public class FolderResult
        {
            public string id { get; set; }
            public string title { get; set; }
            public string image_icon { get; set; }
            public string is_live { get; set; }
        }

        public class Root
        {
            public bool status { get; set; }
            public string message { get; set; }
            public Data data { get; set; }
            public int time { get; set; }
            public int interval { get; set; }
            public int limit { get; set; }
            public long cd_time { get; set; }
        }
    }
}
