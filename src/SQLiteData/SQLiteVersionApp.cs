using System.Collections.Generic;
using MelbeTor.Models;
using MelbeTor.Services;

namespace MelbeTor.SQLiteData
{
    public class SQLiteVersionApp
    {
        readonly DataService dataService = new DataService();

        public List<VersionsAppModel> GetVersionApp()
        {
            return dataService.Get<VersionsAppModel>(false);
        }

        public void AddListVersionsApp(List<VersionsAppModel> list)
        {
            // Rows with an existing key are replaced, not duplicated.
            dataService.Save(list);
        }
    }
}
