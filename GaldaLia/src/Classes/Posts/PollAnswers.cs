namespace GaldaLia.Classes.Posts
{
    /// <summary>
    /// An answer of a new poll.
    /// </summary>
    public class PollAnswers
    {
        public string Answer { get; set; }
    }
}
