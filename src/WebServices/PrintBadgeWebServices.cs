/*
 * Calls the badge-printing endpoints of the general service. One GET asks the service to print a
 * badge for a person and returns the deserialized Response. The other GET reads the printing
 * record for a person in an event. Each call opens and disposes its own HttpClient, and request
 * failures propagate to the caller.
 */
namespace MelbeTor.WebServices
{
    using MelbeTor.Helpers;
    using MelbeTor.Models;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Newtonsoft.Json;

    public class PrintBadgeWebServices
    {
        public async Task<Response> AddPrintBadge(string PersonId, string Identification, string EventIdApp, string EventIdEventManager)
        {
            Response status = new Response();

            // Printing is triggered by a plain GET, and success is read from the returned Response
            // object. A non-success status throws before parsing.
            string url = string.Format("{0}PrintBadge?PersonId={1}&Identification={2}&EventIdApp={3}&EventIdEventManager={4}", Constant.UrlGeneralService, PersonId, Identification, EventIdApp, EventIdEventManager);

            using (var httpClient = new HttpClient())
            {
                string response = await httpClient.GetStringAsync(url);
                status = JsonConvert.DeserializeObject<Response>(response);
            }

            return status;

        }

        public async Task<PrintingByUserModel> GetPrintByUser(string PersonId, string EventId)
        {
            PrintingByUserModel status = new PrintingByUserModel();

            string url = string.Format("{0}GetPrintByUser?PersonId={1}&EventId={2}", Constant.UrlGeneralService, PersonId, EventId);

            using (var httpClient = new HttpClient())
            {
                string response = await httpClient.GetStringAsync(url);
                // A JSON null body makes this return null despite the default instance created
                // first.
                status = JsonConvert.DeserializeObject<PrintingByUserModel>(response);
            }

            return status;

        }

    }
}
