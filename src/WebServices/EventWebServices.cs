/*
 * Fetches the event list for one event id from the general service with a GET and turns the JSON
 * array into EventModel objects, using a fresh HttpClient for each call.
 */
namespace MelbeTor.WebServices
{
    using MelbeTor.Helpers;
    using MelbeTor.Models;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Newtonsoft.Json;

    public class EventWebServices
    {
        public async Task<List<EventModel>> GetAllEvent(string EventId)
        {
            List<EventModel> data = new List<EventModel>();
            
            string url = string.Format("{0}GetAllEvent?EventId={1}", Constant.UrlGeneralService, EventId);

            using (var Client = new HttpClient())
            {
                // Request failures are not caught, and a JSON null body returns null instead of
                // the empty list created above.
                string response = await Client.GetStringAsync(url);
                data = JsonConvert.DeserializeObject<List<EventModel>>(response);
            }

            return data;
        }
    }
}
