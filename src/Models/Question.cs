using SQLite.Net.Attributes;

namespace MelbeTor.Models
{
    /// <summary>
    /// A voting question of the event.
    /// </summary>
    public class Question
    {
        [PrimaryKey]
        public int QuestionId { get; set; }

        public string Description { get; set; }
    }
}
