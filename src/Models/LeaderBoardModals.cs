/*
 * Groups the leaderboard reply types as nested classes, so code names them as
 * LeaderBoardModals.Response and LeaderBoardModals.leadData.
 */
using System.Collections.Generic;

namespace WelneNia.Models
{
    public class LeaderBoardModals
    {
        public class leadData
        {
            public string Answer { get; set; }
            public string Id { get; set; }
            public string Name { get; set; }
            public string TimeLeft { get; set; }
            public int timetaken { get; set; }
            public int user_id { get; set; }
        }

        public class Response
        {
            public bool status { get; set; }
            public string message { get; set; }
            /// <summary>
            /// Null until assigned, so readers must treat a missing list apart from an empty one.
            /// </summary>
            public List<leadData> data { get; set; }
            public int time { get; set; }
            public int interval { get; set; }
            public int limit { get; set; }
            /// <summary>
            /// A long rather than an int, unlike the other numeric fields here, so it can hold
            /// values above 2,147,483,647.
            /// </summary>
            public long cd_time { get; set; }
        }

    }
}
