/*
 * Holds filter choices: a typed list of Shop_Filter_Language id and language pairs, and an untyped
 * subjects list whose elements are plain objects.
 */
using System.Collections.Generic;
namespace WelneNia.Models
{
    public class Shop_Filter_Language
    {
        public string id { get; set; }
        public string language { get; set; }
    }

    public class Course_Filter_Data
    {
        public List<Shop_Filter_Language> languages { get; set; }
        public List<object> subjects { get; set; }
    }
}
