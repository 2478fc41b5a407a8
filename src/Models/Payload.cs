/*
 * Carries identifiers for a topic, tile, tile type, revert API and course, all as strings.
 */
namespace WelneNia.Models
{
    public class Payload
    {
        public string topic_id { get; set; }
        public string tile_id { get; set; }
        public string tile_type { get; set; }
        public string revert_api { get; set; }
        public string course_id { get; set; }
    }
}
