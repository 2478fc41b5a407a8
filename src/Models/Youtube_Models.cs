/*
 * Models a YouTube player reply and a quality-to-link pair. Youtube_Video_Data types most of its
 * sections as object, so only streamingData and videoDetails have declared shapes. StreamingData
 * lists Format and AdaptiveFormat entries, and Youtube_Video_Quality_And_Link pairs a quality
 * label with a link.
 */
using System.Collections.Generic;

namespace WelneNia.Models
{
    public class Youtube_Video_Data
    {
        public object responseContext { get; set; }
        public object playabilityStatus { get; set; }
        public StreamingData streamingData { get; set; }
        public object playerAds { get; set; }
        public object playbackTracking { get; set; }
        public VideoDetails videoDetails { get; set; }
        public object annotations { get; set; }
        public object playerConfig { get; set; }
        public object storyboards { get; set; }
        public object microformat { get; set; }
        public object cards { get; set; }
        public string trackingParams { get; set; }
        public object attestation { get; set; }
        public object messages { get; set; }
        public object endscreen { get; set; }
        public object adPlacements { get; set; }
        public object frameworkUpdates { get; set; }
    }

    public class StreamingData
    {
        /// <summary>
        /// A string, so the expiry must be parsed before any time arithmetic.
        /// </summary>
        public string expiresInSeconds { get; set; }
        public List<Format> formats { get; set; }
        public List<AdaptiveFormat> adaptiveFormats { get; set; }
    }
    /// <summary>
    /// The reply's video details, format and adaptive format entries; none of their fields is read.
    /// </summary>
    public class VideoDetails
    {
    }
    public class Format
    {
    }
    public class AdaptiveFormat
    {
    }
    /// <summary>
    /// start and end are text, as in IndexRange, so they must be parsed before use as numbers.
    /// </summary>
    public class InitRange
    {
        public string start { get; set; }
        public string end { get; set; }
    }

    public class IndexRange
    {
        public string start { get; set; }
        public string end { get; set; }
    }
    /// <summary>
    /// Refers to its own type both as a list and as a single value, so nesting can go several
    /// levels deep, and each level is null until assigned.
    /// </summary>
    public class Thumbnail
    {
        public List<Thumbnail> thumbnails { get; set; }
        public Thumbnail thumbnail { get; set; }
        public string trackingParams { get; set; }
    }

    public class Youtube_Video_Quality_And_Link
    {
        public string quality_name { get; set; }
        public string video_link { get; set; }
    }
}
