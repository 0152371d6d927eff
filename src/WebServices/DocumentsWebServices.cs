/*
 * Fetches an event's documents as a list of DocumentsModel from the general service's
 * GetAllDocuments endpoint. It uses one HttpClient per call and parses the reply with Newtonsoft.
 */
namespace MelbeTor.WebServices
{
    using MelbeTor.Helpers;
    using MelbeTor.Models;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Newtonsoft.Json;

    public class DocumentsWebServices
    {
        public async Task<List<DocumentsModel>> GetAllDocuments(string EventId)
        {
            List<DocumentsModel> data = new List<DocumentsModel>();

            string url = string.Format("{0}GetAllDocuments?EventId={1}", Constant.UrlGeneralService, EventId);

            using (var Client = new HttpClient())
            {
                string response = await Client.GetStringAsync(url);
                // The parsed list replaces the one created above. A JSON null body therefore
                // yields null, and an HTTP failure throws before this line.
                data = JsonConvert.DeserializeObject<List<DocumentsModel>>(response);
            }
            return data;
        }
    }
}
