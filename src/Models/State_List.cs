/*
 * Wraps a list of id and name state entries with a status, a message and counters. This Root is
 * namespace-level and distinct from GroupChatModel.Root, and data is null, not empty, when unset.
 */
using System.Collections.Generic;

namespace WelneNia.Models
{
    public class Root
    {
        public bool status { get; set; }
        public string message { get; set; }
        public List<Get_State_List> data { get; set; }
        public int time { get; set; }
        public int interval { get; set; }
        public int limit { get; set; }
        public long cd_time { get; set; }

    }

    public class Get_State_List
    {
        public string id { get; set; }
        public string name { get; set; }
    }
}
