/*
 * Wraps a country list. Main is the envelope with status, message, integers time, interval and
 * limit, a long cd_time, and data, a list of Country records made of string fields.
 */
using System.Collections.Generic;
namespace WelneNia.Models
{
    /// <summary>
    /// The outer class is internal, so its nested types are usable only inside this assembly.
    /// </summary>
    class Get_Country_List
    {
        public class Country
        {
            public string id { get; set; }
            public string name { get; set; }
            public string shortname { get; set; }
            public string icon { get; set; }
            public string c_code { get; set; }
        }

        public class Main
        {
            public bool status { get; set; }
            public string message { get; set; }
            public List<Country> data { get; set; }
            public int time { get; set; }
            public int interval { get; set; }
            public int limit { get; set; }
            public long cd_time { get; set; }
        }
    }
}
