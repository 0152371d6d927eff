/*
 * Asks the general service's GetAllPlace endpoint for an event's places and parses the JSON reply
 * into a list of PlacesType. It uses one HttpClient per call.
 */
namespace MelbeTor.WebServices
{
    using MelbeTor.Helpers;
    using MelbeTor.Models;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Newtonsoft.Json;

    public class PlaceTypesWebService
    {
        public async Task<List<PlacesType>> GetAllPlace(string EventId)
        {
            List<PlacesType> data;

            string url = string.Format("{0}GetAllPlace?EventId={1}", Constant.UrlGeneralService, EventId);

            using (var httpClient = new HttpClient())
            {
                // An error status throws to the caller. A JSON null body returns null.
                string response = await httpClient.GetStringAsync(url);
                data = JsonConvert.DeserializeObject<List<PlacesType>>(response);
            }
            return data;
        }
    }
}
