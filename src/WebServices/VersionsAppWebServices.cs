/*
 * Reads version records from the general service, either the full list for an event or a single
 * record chosen by entity name. Both methods send a GET to a URL built from
 * Constant.UrlGeneralService, deserialize the JSON with Newtonsoft, and let request errors
 * propagate.
 */
namespace MelbeTor.WebServices
{
    using MelbeTor.Helpers;
    using MelbeTor.Models;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Newtonsoft.Json;

    public class VersionsAppWebServices
    {
        public async Task<List<VersionsAppModel>> GetAllVersionsApp(string eventId)
        {
            List<VersionsAppModel> data = new List<VersionsAppModel>();

            string url = string.Format("{0}GetAllVersionsApp?EventId={1}", Constant.UrlGeneralService, eventId);

            using (var httpClient = new HttpClient())
            {
                string response = await httpClient.GetStringAsync(url);
                data = JsonConvert.DeserializeObject<List<VersionsAppModel>>(response);
            }

            return data;
        }

        public async Task<VersionsAppModel> GetVersionsAppByEntity(string Entity, string eventId)
        {
            VersionsAppModel data = new VersionsAppModel();

            // The route is GetVersionsByEntity, without App, and Entity is placed in the query
            // exactly as passed.
            string url = string.Format("{0}GetVersionsByEntity?Entity={1}&EventId={2}", Constant.UrlGeneralService, Entity, eventId);

            using (var httpClient = new HttpClient())
            {
                string response = await httpClient.GetStringAsync(url);
                // A single object is expected here. A JSON array body makes DeserializeObject
                // throw, and a null body returns null.
                data = JsonConvert.DeserializeObject<VersionsAppModel>(response);
            }

            return data;
        }

    }
}
