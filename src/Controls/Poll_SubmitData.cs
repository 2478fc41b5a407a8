namespace WelneNia.Controls
{
    public class Poll_SubmitData // A class that stores the data of a poll submission
    {
        public string Name { get; set; } // The name of the user who submitted the poll.
        public string Answer { get; set; } // The answer selected by the user, contains either "1" or "2".
        public string TimeLeft { get; set; } // The time left for the poll, in seconds.
        public string Id { get; set; } // The unique identifier of the user who submitted the poll.
        /// <summary>
        /// Copied from the option's Tag; it is null if that Tag is not a string.
        /// </summary>
        public string? key { get; set; } // The key of the poll.
    }
}
