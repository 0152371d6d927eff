using SQLite.Net.Attributes;

namespace MelbeTor.Models
{
    /// <summary>
    /// A session of the event. Days and venues are linked by their text (DayDescription,
    /// LocationDescription).
    /// </summary>
    public class ScheduleModel
    {
        [PrimaryKey]
        public int ScheduleId { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string DayDescription { get; set; }

        public string LocationDescription { get; set; }

        public string StartingDate { get; set; }

        public string StartingHour { get; set; }

        public string EndingHour { get; set; }

        public override int GetHashCode()
        {
            return ScheduleId;
        }
    }
}
