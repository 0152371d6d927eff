using SQLite.Net.Attributes;

namespace MelbeTor.Models
{
    /// <summary>
    /// One of the choices of a question.
    /// </summary>
    public class Answer
    {
        [PrimaryKey]
        public int AnswerId { get; set; }

        public int QuestionId { get; set; }

        public string Description { get; set; }
    }
}
