/*
 * Describes the tiles of a course. Each Tile has a name, a type, a revert_api string and a Meta.
 * Meta holds a nested item list, two description sections, a visibility string and a CeoMessage.
 */
using System.Collections.Generic;
namespace WelneNia.Models
{
    public class Tile
    {
        public string id { get; set; }
        public string tile_name { get; set; }
        public string type { get; set; }
        public string revert_api { get; set; }
        public Meta meta { get; set; }
    }

    public class Meta
    {
        /// <summary>
        /// List here is the WelneNia.Models.List class declared below, so List&lt;List&gt; is a
        /// generic list of those items and not a list of lists.
        /// </summary>
        public List<List> list { get; set; }
        public string visibility { get; set; }
        public Description description { get; set; }
        public Description2 description_2 { get; set; }
        public CeoMessage ceo_message { get; set; }
    }

    public class List
    {
        public string id { get; set; }
        public string title { get; set; }
        public string is_live { get; set; }
        public string segment_information { get; set; }
        public string desc_header_image { get; set; }
        public string cover_image { get; set; }
        public string is_locked { get; set; }
        public string cat_type { get; set; }
        public string group_id { get; set; }
        public string group_name { get; set; }
        public string is_send_message { get; set; }
        public string group_chat_attachments { get; set; }
        public string group_chat_audio { get; set; }
        public string socket_url { get; set; }
        /// <summary>
        /// Each item can hold its own list of items, so the tree can nest to any depth, and code
        /// walking it recurses into list when it is non-null.
        /// </summary>
        public List<List> list { get; set; }
        public string image_icon { get; set; }
        public string c_code { get; set; }
        public string topic_id { get; set; }
        public string count { get; set; }
    }
    public class Description
    {
        public string heading { get; set; }
        public string data { get; set; }
    }

    /// <summary>
    /// Same fields as Description but a separate type, so a value of one cannot be assigned to the
    /// other without copying.
    /// </summary>
    public class Description2
    {
        public string heading { get; set; }
        public string data { get; set; }
    }

}
