/*
 * Fetches an event's notifications as a list of Notification from the general service's
 * GetAllNotification endpoint. Each call uses its own HttpClient and parses the JSON reply with
 * Newtonsoft.
 */
namespace MelbeTor.WebServices
{
    using MelbeTor.Helpers;
    using MelbeTor.Models;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Newtonsoft.Json;

    public class NotificationsWebServices
    {
        public async Task<List<Notification>> GetAllNotification(string EventId)
        {
            List<Notification> data;

            string url = string.Format("{0}GetAllNotification?EventId={1}", Constant.UrlGeneralService, EventId);

            using (var httpClient = new HttpClient())
            {
                // A non-success status throws HttpRequestException out of this method. A JSON null
                // body gives null instead of a list.
                string response = await httpClient.GetStringAsync(url);
                data = JsonConvert.DeserializeObject<List<Notification>>(response);
            }
            return data;
        }
    }
}
