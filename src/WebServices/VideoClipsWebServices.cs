/*
 * Retrieves the video clips for an event from the general service with one GET and deserializes
 * the JSON array into VideoClipsModel objects.
 */
namespace MelbeTor.WebServices
{
    using MelbeTor.Helpers;
    using MelbeTor.Models;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Newtonsoft.Json;


    public class VideoClipsWebServices
    {
        public async Task<List<VideoClipsModel>> GetAllVideoClips(string EventId)
        {
            List<VideoClipsModel> data = new List<VideoClipsModel>();

            string url = string.Format("{0}GetAllVideoClips?EventId={1}", Constant.UrlGeneralService, EventId);

            using (var Client = new HttpClient())
            {
                string response = await Client.GetStringAsync(url);
                // Exceptions from the request are not caught, and a JSON null body replaces the
                // prepared empty list with null.
                data = JsonConvert.DeserializeObject<List<VideoClipsModel>>(response);
            }
            return data;
        }
    }
}
