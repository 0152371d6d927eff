using SQLite.Net.Attributes;

namespace MelbeTor.Models
{
    /// <summary>
    /// A session the user added to the personal agenda.
    /// </summary>
    public class MyScheduleModel
    {
        [PrimaryKey]
        public int ScheduleId { get; set; }

        public string StartingDate { get; set; }

        public string StartingHour { get; set; }

        public override int GetHashCode()
        {
            return ScheduleId;
        }
    }
}
