using System.Collections.Generic;

namespace WelneNia.Models
{
    /// <summary>
    /// Reply of the shop search: the courses come in groups, each with its own data list. A page
    /// is full when count equals limit, so more results may follow.
    /// </summary>
    public class Published_Course_Responce_Parameter
    {
        public List<Published_Course_Group> data { get; set; }
        public int count { get; set; }
        public int limit { get; set; }
    }

    public class Published_Course_Group
    {
        public List<Course_Data> data { get; set; }
    }
}
