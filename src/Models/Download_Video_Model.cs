/*
 * Internal record for a downloaded video: user, video id, file path, name, validity, total and
 * source URL, all kept as strings.
 */
namespace WelneNia.Models
{
  internal  class Download_Video_Model
    {
        public string User_Id { get; set; }
        public string Videoc_Id { get; set; }
        public string File_Path { get; set; }
        public string Video_Name { get; set; }
        public string Validity { get; set; }
        public string total { get; set; }
        public string File_Url { get; set; }
    }
}
