using System.Collections.Generic;
using MelbeTor.Models;
using MelbeTor.Services;

namespace MelbeTor.SQLiteData
{
    public class SQLitePerson
    {
        readonly DataService dataService = new DataService();

        public List<PersonModel> GetPerson()
        {
            return dataService.Get<PersonModel>(false);
        }

        public void AddPerson(List<PersonModel> list)
        {
            // Rows with an existing key are replaced, not duplicated.
            dataService.Save(list);
        }
    }
}
