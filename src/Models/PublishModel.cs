using SQLite.Net.Attributes;

namespace MelbeTor.Models
{
    /// <summary>
    /// An advert of the event; Photo is the base64 picture.
    /// </summary>
    public class PublishModel
    {
        [PrimaryKey]
        public int PublishId { get; set; }

        public string Title { get; set; }

        public string Photo { get; set; }
    }
}
