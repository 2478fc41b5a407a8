/*
 * Holds one combo course entry; every field, including the IsLive and IsLocked flags, is a string,
 * so callers compare or parse the text themselves.
 */
namespace WelneNia.Models
{
    public class ComboCourseData
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string IsLive { get; set; }
        public string SegmentInformation { get; set; }
        public string DescHeaderImage { get; set; }
        public string CoverImage { get; set; }
        public string IsLocked { get; set; }
        public string CatType { get; set; }
    }
}
