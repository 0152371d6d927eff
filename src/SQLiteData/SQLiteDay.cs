using System.Collections.Generic;
using MelbeTor.Models;
using MelbeTor.Services;

namespace MelbeTor.SQLiteData
{
    public class SQLiteDay
    {
        readonly DataService dataService = new DataService();

        public void AddDay(List<DayModel> list)
        {
            // Rows with an existing key are replaced.
            dataService.Save(list);
        }
    }
}
