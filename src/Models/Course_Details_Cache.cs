namespace WelneNia.Models
{
    /// <summary>
    /// One cached course-details entry; the list is cleared with the library cache.
    /// </summary>
    public class Course_Details_Cache
    {
        //Course ID
        public int Course_ID { get; set; }
        //Parent_Course_ID , 0=Root And other > 
        public int Parent_Course_ID { get; set; }
        //Course Details
        public Course_Details_Data Course_Details_Data { get; set; }

    }
}
