/*
 * Stores one poll item kept locally, keyed by user, video and poll IDs, with its payload as one
 * string.
 */
using System;

namespace WelneNia.Models
{
    public class PollDataLocal
    {
        public string UserId { get; set; }
        public string VideoId { get; set; }
        public string PollId { get; set; }
        public string Data { get; set; }
        public string Type { get; set; }
        public string statusCode { get; set; }
    }
}
