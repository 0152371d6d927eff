/*
 * Loads the general icon list for an event. It sends a GET to the general service with the event
 * id in the query and deserializes the JSON array, using one HttpClient per call.
 */
namespace MelbeTor.WebServices
{
    using MelbeTor.Helpers;
    using MelbeTor.Models;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Newtonsoft.Json;

    public class GeneralIconsWebServices
    {
        public async Task<List<GeneralIconsModel>> GetAllGeneralIcons(string eventId)
        {
            List<GeneralIconsModel> status = new List<GeneralIconsModel>();

            string url = string.Format("{0}GetAllGeneralIcons?EventId={1}", Constant.UrlGeneralService, eventId);

            using (var Client = new HttpClient())
            {
                // Errors from GetStringAsync propagate to the caller, and a body of null replaces
                // the prepared empty list with null.
                string response = await Client.GetStringAsync(url);
                status = JsonConvert.DeserializeObject<List<GeneralIconsModel>>(response);
            }

            return status;

        }
    }
}
