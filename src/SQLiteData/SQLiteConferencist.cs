using System.Collections.Generic;
using MelbeTor.Models;
using MelbeTor.Services;

namespace MelbeTor.SQLiteData
{
    public class SQLiteConferencist
    {
        readonly DataService dataService = new DataService();

        public List<ConferencistModel> GetConferencist()
        {
            return dataService.Get<ConferencistModel>(false);
        }

        public void AddConferencist(List<ConferencistModel> list)
        {
            // Rows whose key already exists are replaced rather than duplicated.
            dataService.Save(list);
        }
    }
}
