/*
 * Fetches the sponsor list for an event from the general service with one GET and deserializes the
 * JSON array into SponsorModel objects, using a fresh HttpClient.
 */
namespace MelbeTor.WebServices
{
    using MelbeTor.Helpers;
    using MelbeTor.Models;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Newtonsoft.Json;

    public class SponsorWebServices
    {
        public async Task<List<SponsorModel>> GetAllSponsor(string EventId)
        {
            List<SponsorModel> data = new List<SponsorModel>();

            string url = string.Format("{0}GetAllSponsor?EventId={1}", Constant.UrlGeneralService, EventId);

            using (var Client = new HttpClient())
            {
                string response = await Client.GetStringAsync(url);
                // Request errors propagate uncaught, and a JSON null body returns null instead of
                // the empty list.
                data = JsonConvert.DeserializeObject<List<SponsorModel>>(response);
            }
            return data;
        }
    }
}
