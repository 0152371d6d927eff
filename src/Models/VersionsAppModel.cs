using SQLite.Net.Attributes;

namespace MelbeTor.Models
{
    /// <summary>
    /// The server's version of one entity of the event (EntityModel: "Event", "Menu", ...).
    /// </summary>
    public class VersionsAppModel
    {
        [PrimaryKey]
        public int VersionsAppId { get; set; }

        public string EntityModel { get; set; }

        public int Version { get; set; }
    }
}
