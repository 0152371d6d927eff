/*
 * Fetches an event's news as a list of NewsModel from the general service's GetAllNews endpoint.
 * It uses a short-lived HttpClient and parses the JSON reply with Newtonsoft.
 */
namespace MelbeTor.WebServices
{
    using MelbeTor.Helpers;
    using MelbeTor.Models;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Newtonsoft.Json;

    public class NewsWebServices
    {
        public async Task<List<NewsModel>> GetAllNews(string EventId)
        {
            List<NewsModel> data;

            string url = string.Format("{0}GetAllNews?EventId={1}", Constant.UrlGeneralService, EventId);

            using (var httpClient = new HttpClient())
            {
                // An error status throws to the caller. A JSON null body returns null.
                string response = await httpClient.GetStringAsync(url);
                data = JsonConvert.DeserializeObject<List<NewsModel>>(response);
            }
            return data;
        }
    }
}
