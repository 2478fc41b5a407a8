/*
 * Root2_City wraps a list of Get_city_List id and name pairs, with the same status, message, time,
 * interval, limit and cd_time fields as Get_Country_List.Main.
 */
using System.Collections.Generic;
namespace WelneNia.Models
{
    public class Root2_City
    {
        public bool status { get; set; }
        public string message { get; set; }
        public List<Get_city_List> data { get; set; }
        public int time { get; set; }
        public int interval { get; set; }
        public int limit { get; set; }
        public long cd_time { get; set; }
    }

    public class Get_city_List
    {
        public string id { get; set; }
        public string name { get; set; }
    }
}
