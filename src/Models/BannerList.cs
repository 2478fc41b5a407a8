/*
 * Declares two banner records with identical members, BannerList and BannerListWeb. Because they
 * are separate types, one cannot be assigned to the other, and moving data between them means
 * copying each of the five strings.
 */
namespace WelneNia.Models
{
    public class BannerList
    {
        public string id { get; set; }
        public string banner_title { get; set; }
        public string banner_url { get; set; }
        public string course_id { get; set; }
        public string banner_type { get; set; }
    }

    public class BannerListWeb
    {
        public string id { get; set; }
        public string banner_title { get; set; }
        public string banner_url { get; set; }
        public string course_id { get; set; }
        public string banner_type { get; set; }
    }
}
