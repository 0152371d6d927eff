/*
 * Downloads a person list from an address the caller supplies, not from
 * Constant.UrlGeneralService, and deserializes the JSON array into PersonModel objects.
 */
using Newtonsoft.Json;
using MelbeTor.Models;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace MelbeTor.WebServices
{
    public class PersonServices
    {
        public async Task<List<PersonModel>> GetAllPerson(string WebApi)
        {            
            List<PersonModel> Data = new List<PersonModel>();
            
            // A lone {0} placeholder leaves WebApi unchanged, so the argument must already be a
            // complete URL.
            string url = string.Format("{0}", WebApi);

            using (var Client = new HttpClient())
            {
                string response = await Client.GetStringAsync(url);
                Data = JsonConvert.DeserializeObject<List<PersonModel>>(response);
            }

            return Data;

        }
    }
}
