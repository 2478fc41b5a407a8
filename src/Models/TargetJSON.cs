/*
 * Models a video feed. JW_Video_Data holds a title, a kind and a list of Playlist items, and each
 * Playlist lists its Source files and Track files. JW_Video_Data has no access modifier, so it is
 * internal to this assembly, while the other types are public.
 */
using System.Collections.Generic;

namespace WelneNia.Models
{
    public class Source
    {
        public string file { get; set; }
        public string type { get; set; }

        /// <summary>
        /// height, width and filesize are int?, so a source lacking them reads as null rather than
        /// 0.
        /// </summary>
        public int? height { get; set; }
        public int? width { get; set; }
        public string label { get; set; }
        public int? filesize { get; set; }
    }

    public class Track
    {
        public string file { get; set; }
        public string kind { get; set; }
    }


    /// <summary>
    /// Variations has no members, so it carries no data beyond whether it is null.
    /// </summary>
    public class Variations
    {
    }

    public class Playlist
    {
        public string title { get; set; }
        public string mediaid { get; set; }
        public string link { get; set; }
        public string image { get; set; }
        public object images { get; set; }
        public int duration { get; set; }
        public int pubdate { get; set; }
        public string description { get; set; }
        public List<Source> sources { get; set; }
        public List<Track> tracks { get; set; }
        public Variations variations { get; set; }
    }

    class JW_Video_Data
    {
        public string title { get; set; }
        public string description { get; set; }
        public string kind { get; set; }
        public List<Playlist> playlist { get; set; }
        public string feed_instance_id { get; set; }
    }
}
