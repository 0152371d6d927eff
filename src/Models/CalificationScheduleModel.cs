/*
 * One SQLite row per user rating of a schedule entry, with IdCalification assigned by the database
 * on insert.
 */
using SQLite.Net.Attributes;
namespace MelbeTor.Models
{
    public class CalificationScheduleModel
    {
        [PrimaryKey, AutoIncrement]
        public int IdCalification
        { set; get; }

        public int Value
        { set; get; }

        public string UserId
        { set; get; }

        public int ScheduleId
        { set; get; }
    }
}
