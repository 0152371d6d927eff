/*
 * Loads the social media entries configured for an event by sending a GET to the general service
 * and deserializing the JSON array into SocialMediaModel objects.
 */
namespace MelbeTor.WebServices
{
    using MelbeTor.Helpers;
    using MelbeTor.Models;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Newtonsoft.Json;

    public class SocialMediaWebServices
    {
        public async Task<List<SocialMediaModel>> GetAllSocialMedia(string EventId)
        {
            List<SocialMediaModel> data = new List<SocialMediaModel>();

            // The route segment is GetSocialMedia, not GetAllSocialMedia, and it must match the
            // service's route.
            string url = string.Format("{0}GetSocialMedia?EventId={1}", Constant.UrlGeneralService, EventId);

            using (var Client = new HttpClient())
            {
                string response = await Client.GetStringAsync(url);
                data = JsonConvert.DeserializeObject<List<SocialMediaModel>>(response);
            }
            return data;
        }

    }
}
