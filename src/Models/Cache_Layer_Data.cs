using System;

namespace WelneNia.Models
{
    //Class To Manage Cache Layer Data
    public class Cache_Layer_Data
    {
        //Course ID
        public int Course_ID { get; set; }
        //Subject ID
        public int Subject_ID { get; set; }
        //Topic ID
        public int Topic_ID { get; set; }
        //Tile ID
        public int Tile_ID { get; set; }
        //Current_Layer
        public int Current_Layer { get; set; }
        //Revert API URL
        public String Revert_API { get; set; }
        //Tile_Type
        public String Tile_Type { get; set; }
        //Page Number
        public int Page_Number { get; set; }
        //Is Loadning Completed
        public bool Is_Loadning_Completed { get; set; }

        /// <summary>
        /// Typed as object, so after a JSON round trip it comes back as a JSON token rather than
        /// its original type.
        /// </summary>
        public Object Layer_Data { get; set; }
    }
}
