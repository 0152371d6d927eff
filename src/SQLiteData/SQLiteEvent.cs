using System.Collections.Generic;
using MelbeTor.Models;
using MelbeTor.Services;

namespace MelbeTor.SQLiteData
{
    public class SQLiteEvent
    {
        readonly DataService dataService = new DataService();

        public List<EventModel> GetEvent()
        {
            // Reads all stored events, without children.
            return dataService.Get<EventModel>(false);
        }

        public void AddEvent(EventModel model)
        {
            dataService.Insert(model);
        }

        public void DeleteEvent()
        {
            // Clears every EventModel row; AddEvent only inserts.
            dataService.DeleteAll<EventModel>();
        }
    }
}
