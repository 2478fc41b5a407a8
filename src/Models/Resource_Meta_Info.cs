/*
 * Points to a resource by link and token. content_type is int?, so an unset value reads as null
 * rather than 0.
 */
namespace WelneNia.Models
{
    public class Resource_Meta_Info
    {
        public string link { get; set; }
        public int? content_type { get; set; }
        public string token { get; set; }
    }
}
