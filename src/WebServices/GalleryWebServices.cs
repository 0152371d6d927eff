namespace MelbeTor.WebServices
{
    using MelbeTor.Helpers;
    using MelbeTor.Models;
    using System.Collections.Generic;
    using System.Net.Http;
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
    }
}
