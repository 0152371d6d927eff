using System.Collections.Generic;
using MelbeTor.Models;
using MelbeTor.Services;

namespace MelbeTor.SQLiteData
{
    public class SQLiteCalificationConferencist
    {
        readonly DataService dataService = new DataService();

        public List<CalificationConferencistModel> GetAllCalifications()
        {
            // Reads every stored rating, without children.
            return dataService.Get<CalificationConferencistModel>(false);
        }

        /// <summary>
        /// Uses Insert, not the replacing Save that the list methods use.
        /// </summary>
        public void AddCalifications(CalificationConferencistModel model)
        {
            dataService.Insert(model);
        }
    }
}
