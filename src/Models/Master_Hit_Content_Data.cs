/*
 * Holds master lookup data. Master_Hit_Content_Data bundles AllCat and MasterCat category lists,
 * course type entries, a Settings object and Language entries. AllCat and MasterCat override
 * ToString, so they show their names when placed straight into a UI list. Master_web_data is a
 * separate record of site owner and styling strings.
 */
using System.Collections.Generic;
namespace WelneNia.Models
{
    public class AllCat
    {
        public string id { get; set; }
        public string name { get; set; }
        public string parent_id { get; set; }
        public string master_type { get; set; }
        public string master_id { get; set; }
        public string subject_id { get; set; }
        public string app_hide { get; set; }
        /// <summary>
        /// filters is an untyped list, so each element must be cast by its reader.
        /// </summary>
        public List<object> filters { get; set; }
        /// <summary>
        /// Returns name, so a list or combo box that uses ToString shows the category name; a null
        /// name shows nothing.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }

    public class MasterCat
    {
        public string id { get; set; }
        public string cat { get; set; }
        public string app_hide { get; set; }

        /// <summary>
        /// Returns cat, for the same display through ToString.
        /// </summary>
        public override string ToString()
        {
            return cat;
        }
    }

    public class CourseTypeMaster
    {
        public string id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// All keys here, including master_category_id and course_id, are strings.
        /// </summary>
        public string cat_type { get; set; }
        public string master_category_id { get; set; }
        public string view_type { get; set; }
        public string course_id { get; set; }
        public string title { get; set; }
    }

    public class Master_web_data
    {
        public string id { get; set; }
        public string title { get; set; }
        public string owner_name { get; set; }
        public string owner_email { get; set; }
        public string owner_mobile { get; set; }
        public string domain { get; set; }
        public string logo { get; set; }
        public string address { get; set; }
        public string bg_color { get; set; }
        public string font_color { get; set; }
    }

    public class Master_Hit_Content_Data
    {
        public List<AllCat> all_cat { get; set; }
        public List<MasterCat> master_cat { get; set; }
        public List<CourseTypeMaster> course_type_master { get; set; }
        public Settings settings { get; set; }
        public List<Language> languages { get; set; }
    }

    public class Language
    {
        public string id { get; set; }
        public string language { get; set; }
        public string app_id { get; set; }
    }
}
