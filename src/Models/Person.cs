using SQLite.Net.Attributes;

namespace MelbeTor.Models
{
    /// <summary>
    /// The logged-in user, as the login answers it.
    /// </summary>
    public class Person
    {
        [PrimaryKey]
        public int PersonId { get; set; }

        public string Names { get; set; }

        public string Surnames { get; set; }

        public string Identification { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }

        public string Company { get; set; }
    }
}
