/*
 * Plain holder of string fields for one offline video entry: its source and thumbnail URLs, ids,
 * file name and remaining time.
 */
namespace WelneNia.Controls
{
    public class Offline_data
    {
        public string Url { get; set; }
        public string Course_Id { get; set; }
        public string Video_Id { get; set; }
        public string Vdc_Id { get; set; }
        public string File_Name { get; set; }
        public string remaining_time { get; set; }
        public string Thumbnail_Url { get; set; }
    }
}
