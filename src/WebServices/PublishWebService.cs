/*
 * Retrieves the publish items for an event from the general service with one GET and deserializes
 * the JSON array into PublishModel objects.
 */
using Newtonsoft.Json;
using MelbeTor.Models;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace MelbeTor.WebServices
{
    public class PublishWebService
    {
        public async Task<List<PublishModel>> GetAllPublish(string EventId)
        {
            List<PublishModel> Data = new List<PublishModel>();

            // Constant is reached through the Helpers qualifier because this file imports only
            // MelbeTor.Models.
            string url = string.Format("{0}GetAllPublish?EventId={1}", Helpers.Constant.UrlGeneralService, EventId);

            using (var Client = new HttpClient())
            {
                string response = await Client.GetStringAsync(url);
                Data = JsonConvert.DeserializeObject<List<PublishModel>>(response);
            }
            return Data;
        }
    }

}
