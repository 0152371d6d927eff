using System.Collections.Generic;
using MelbeTor.Models;
using MelbeTor.Services;

namespace MelbeTor.SQLiteData
{
    public class SQLitePublish
    {
        readonly DataService dataService = new DataService();

        public void AddPublish(List<PublishModel> list)
        {
            // Rows with an existing key are replaced.
            dataService.Save(list);
        }
    }
}
