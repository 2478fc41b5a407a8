/*
 * Pairs a resource ID with the last played position, both held as text.
 */
namespace WelneNia.Models
{
    public class Resume_Video_Info
    {
        public string resource_id { get; set; }
        public string last_played_seconds { get; set; }
    }
}
