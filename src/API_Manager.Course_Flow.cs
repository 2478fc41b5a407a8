using WelneNia.Models;

namespace WelneNia
{
    /// <summary>
    /// Members of the course flow (tile content, shop search, adding a free course), posted through Call like
    /// the others: the method's name in lower case after the API base address.
    /// </summary>
    public static partial class API_Manager
    {
        /// <summary>
        /// Content of a course tile at a layer; the subject and topic narrow it (layer 2 lists a
        /// subject's topics, layer 3 the content) and page loads more; limit is the page size.
        /// data: the JSON the server sent (master data, FAQ list, combo courses, overview or folder
        /// data), which the caller reads into whichever content type it fits.
        /// </summary>
        public static API_Response Get_Course_Master_Data(int course_id, int tile_id, string revert_api, int layer, int subject_id, int topic_id, int page)
        {
            return Call("get_course_master_data", new { course_id, tile_id, revert_api, layer, subject_id, topic_id, page }, null);
        }

        /// <summary>
        /// One page of the shop courses of a type whose title matches the search, in groups. data:
        /// Published_Course_Responce_Parameter (count and limit tell a full page).
        /// </summary>
        public static API_Response Search_Shop_Cources(int course_type, string search, int sub_cat_id, int page)
        {
            return Call("search_shop_cources", new { course_type, search, sub_cat_id, page }, typeof(Published_Course_Responce_Parameter));
        }

        /// <summary>
        /// Adds a free course to the user's library. status and message only; the course's new
        /// state is read again with Get_Cources_Details.
        /// </summary>
        public static API_Response Add_Course_To_Library(string course_id)
        {
            return Call("add_course_to_library", new { course_id }, null);
        }
    }
}
