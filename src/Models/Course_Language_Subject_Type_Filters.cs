namespace WelneNia.Models
{
    /// <summary>
    /// Holds one Course_Filter_Data per Sub_Cat_ID; cleared with shop data.
    /// </summary>
    public class Course_Language_Subject_Type_Filters
    {
        //Subject Cat Id
        public int Sub_Cat_ID { get; set; }
        //Course Filter Data
        public Course_Filter_Data Course_Filter_Data { get; set; }
    }
}
