using SQLite.Net.Attributes;

namespace MelbeTor.Models
{
    /// <summary>
    /// The answer the user chose for a question; one row a question.
    /// </summary>
    public class QuestionAnswer
    {
        [PrimaryKey]
        public int QuestionId { get; set; }

        public int AnswerId { get; set; }

        public override int GetHashCode()
        {
            return QuestionId;
        }
    }
}
