/*
 * Fetches a client and an event's menu from the general service with plain GETs. Each method
 * appends an endpoint name and a query to Constant.UrlGeneralService and reads the body with its
 * own HttpClient, which is disposed at the end of the call. Newtonsoft then parses the body as
 * JSON into the model.
 */
namespace MelbeTor.WebServices
{
    using MelbeTor.Helpers;
    using MelbeTor.Models;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Newtonsoft.Json;

    public class ClientWebServices
    {
        public async Task<Client> GetSplasByClient(string ClientId)
        {
            Client data;

            // The base address is joined to the endpoint with nothing between them, so it must end
            // in a slash: a base ending in "api/" with ClientId "7" gives
            // "api/GetSplasByClient?ClientId=7".
            string url = string.Format("{0}GetSplasByClient?ClientId={1}", Constant.UrlGeneralService, ClientId);

            using (var httpClient = new HttpClient())
            {
                // GetStringAsync throws HttpRequestException on a non-success status, and nothing
                // here catches it, so it reaches the caller.
                string response = await httpClient.GetStringAsync(url);
                // A body that is the JSON literal null deserializes to null, so the caller gets
                // null rather than an exception.
                data = JsonConvert.DeserializeObject<Client>(response);
            }
            return data;
        }

        public async Task<Client> GetClient(string ClientId)
        {
            Client data;

            string url = string.Format("{0}GetClient?ClientId={1}", Constant.UrlGeneralService, ClientId);

            using (var httpClient = new HttpClient())
            {
                string response = await httpClient.GetStringAsync(url);
                data = JsonConvert.DeserializeObject<Client>(response);
            }
            return data;
        }

        public async Task<List<Menu>> GetAllMenu(string EventId)
        {
            List<Menu> data;

            // The menu list comes back in the order the service sends it; nothing here sorts or
            // filters it.
            string url = string.Format("{0}GetAllMenu?EventId={1}", Constant.UrlGeneralService, EventId);

            using (var httpClient = new HttpClient())
            {
                string response = await httpClient.GetStringAsync(url);
                data = JsonConvert.DeserializeObject<List<Menu>>(response);
            }
            return data;
        }
    }
}
