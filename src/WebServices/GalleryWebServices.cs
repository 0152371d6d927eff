/*
 * Reads an event's gallery and adds to it through the general service. Reading is a GET whose JSON
 * body becomes a list of GalleryModel. Adding posts the model as JSON and parses the reply as a
 * Response.
 */
namespace MelbeTor.WebServices
{
    using MelbeTor.Helpers;
    using MelbeTor.Models;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Text;
    using System.Threading.Tasks;
    using Newtonsoft.Json;

    public class GalleryWebServices
    {
        public async Task<List<GalleryModel>> GetAllGallery(string EventId)
        {
            List<GalleryModel> data;

            string url = string.Format("{0}GetAllGallery?EventId={1}", Constant.UrlGeneralService, EventId);

            using (var httpClient = new HttpClient())
            {
                string response = await httpClient.GetStringAsync(url);
                data = JsonConvert.DeserializeObject<List<GalleryModel>>(response);
            }
            return data;
        }

        public async Task<Response> AddGallery(GalleryModel Model, string EventId)
        {
            // The whole model is serialized with Newtonsoft defaults and sent as UTF-8 with the
            // application/json content type.
            var content = new StringContent(JsonConvert.SerializeObject(Model), Encoding.UTF8, "application/json");

            string url = string.Format("{0}AddGallery?EventId={1}", Constant.UrlGeneralService, EventId);

            using (var httpClient = new HttpClient())
            {
                // Unlike GetStringAsync, PostAsync does not throw on an error status. The body of
                // any status is parsed as a Response, and a body that is not JSON makes
                // DeserializeObject throw.
                var response = await httpClient.PostAsync(url, content);
                return JsonConvert.DeserializeObject<Response>(await response.Content.ReadAsStringAsync());
            }
        }
    }
}
