using System.Collections.Generic;
using MelbeTor.Models;
using MelbeTor.Services;

namespace MelbeTor.SQLiteData
{
    public class SQLiteSchedule
    {
        readonly DataService dataService = new DataService();

        public void AddSchedule(List<ScheduleModel> list)
        {
            // Rows with an existing key are replaced.
            dataService.Save(list);
        }
    }
}
