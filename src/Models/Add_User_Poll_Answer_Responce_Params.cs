/*
 * Holds the status string of a poll-answer response.
 */
namespace WelneNia.Models
{
    class Add_User_Poll_Answer_Responce_Params
    {
        public string status { get; set; }
    }
}
