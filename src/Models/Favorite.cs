/*
 * One row per favourite event, keyed by that event's EventCode.
 */
using SQLite.Net.Attributes;

namespace MelbeTor.Models
{
    public class Favorite
    {
        [PrimaryKey]
        public int FavoriteId { get; set; }

        public override int GetHashCode()
        {
            return FavoriteId;
        }
    }
}
