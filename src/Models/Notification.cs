using SQLite.Net.Attributes;

namespace MelbeTor.Models
{
    /// <summary>
    /// Notification row stored in SQLite, keyed by NotificationId.
    /// </summary>
    public class Notification
    {
        [PrimaryKey]
        public int NotificationId { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public string Date { get; set; }
    }
}
