/*
 * Models the paging state of shop course lists. Per sub-category, a Shop_Course_Data_Filter holds
 * a page number and completion flag, one sub-filter per course type, and a list of language and
 * payment filters, each with its own page and completion flag. Cache_Management stores lists of
 * these.
 */
using System;
using System.Collections.Generic;

namespace WelneNia.Models
{
    public class Shop_Course_Data_Filter
    {
        //Subject Cat Id
        public int Sub_Cat_Id { get; set; }
        //Page Number
        public int Page_Number { get; set; }
        //Is Completed
        public bool Is_Loading_Completed { get; set; }
        //Course Data Filter
        public List<Shop_Course_Data_Sub_Filter> Shop_Course_Data_Sub_Filter_List { get; set; }
        //Shop Courses Price Filter
        public List<Shop_Course_Language_Price_Filter> Shop_Course_Language_Price_Filter_List { get; set; }
        /// <summary>
        /// Keeps both lists non-null when an instance is made without arguments, as Json.NET does
        /// when reading the cache file.
        /// </summary>
        public Shop_Course_Data_Filter()
        {
            Shop_Course_Data_Sub_Filter_List = new List<Shop_Course_Data_Sub_Filter>();
            Shop_Course_Language_Price_Filter_List = new List<Shop_Course_Language_Price_Filter>();
        }

        /// <summary>
        /// Starts at page 1, not completed, and adds one sub-filter per course type. Passing [3, 5]
        /// yields two sub-filters with Course_Type 3 and 5, whose Page_Number is left at 0. A null
        /// list throws.
        /// </summary>
        public Shop_Course_Data_Filter(int Sub_Cat_ID,List<int> Shop_Course_Sub_Filters)
        {
            Sub_Cat_Id = Sub_Cat_ID;
            Page_Number = 1;
            Is_Loading_Completed = false;
            Shop_Course_Data_Sub_Filter_List = new List<Shop_Course_Data_Sub_Filter>();
            Shop_Course_Language_Price_Filter_List = new List<Shop_Course_Language_Price_Filter>();
            Shop_Course_Sub_Filters.ForEach(x => { Shop_Course_Data_Sub_Filter_List.Add(new Shop_Course_Data_Sub_Filter { Course_Type = x, Is_Loading_Completed = false }); });
        }
    }
    public class Shop_Course_Language_Price_Filter
    {
        //Course Type
        public int Course_Type { get; set; }
        //Language Id
        public int Language_ID { get; set; }
        //Payment Type (Free=1 And Paid=2)
        public int Payment_Type { get; set; }
        //Page Number
        public int Page_Number { get; set; }
        //Is Loading Competed
        public bool Is_Loading_Completed { get; set; }

        /// <summary>
        /// Each language and payment combination starts its own paging at page 1, not completed.
        /// </summary>
        public Shop_Course_Language_Price_Filter(int course_type, int language_id, int payment_type)
        {
            Course_Type = course_type;
            Language_ID = language_id;
            Payment_Type = payment_type;
            Page_Number = 1;
            Is_Loading_Completed = false;
        }
    }
    public class Shop_Course_Data_Sub_Filter
    {
        //Course Type
        public int Course_Type { get; set; }
        //Page Number
        public int Page_Number { get; set; }
        //Is Competed
        public bool Is_Loading_Completed { get; set; }
    }
}
