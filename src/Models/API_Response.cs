/*
 * Generic API result: a status flag, a message and an untyped data payload, plus the time,
 * interval, limit and cd_time numbers.
 */
namespace WelneNia.Models
{
    public class API_Response
    {
        public bool status { get; set; }
        public string message { get; set; }
        public object data { get; set; }
        public long time { get; set; }
        public int interval { get; set; }
        public int limit { get; set; }

        public long cd_time { get; set; }
    }
}
