/*
 * Holds a single int offline status, which is 0 until set.
 */
namespace WelneNia.Models
{
    public class complete_video
    {
        public int offline_status { get; set; }
    }
}
