using WelneNia.Models;

namespace WelneNia
{
    /// <summary>
    /// Live-class chat members beside those in API_Manager.cs, with the same request shape: a POST
    /// of the parameters as JSON to the API base address + the method's name in lower case.
    /// </summary>
    public static partial class API_Manager
    {
        /// <summary>
        /// Deletes one of the user's bookmarks of a video, by the id the server gave it when it was
        /// saved. status and message only.
        /// </summary>
        public static API_Response Delete_Bookmark_From_Server(string id)
        {
            return Call("delete_bookmark_from_server", new { id }, null);
        }
    }
}
