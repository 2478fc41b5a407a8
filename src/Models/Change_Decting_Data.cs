using System;

namespace WelneNia.Models
{
    /// <summary>
    /// Last_Change_Time gates refreshes, and API_Version_Data holds the baseline ut_* counters.
    /// </summary>
    public class Change_Decting_Data
    {
        //Last Change Time
        public long Last_Change_Time { get; set; }
        //API Version Data
        public API_Version_Data API_Version_Data { get; set; }
    }
}
