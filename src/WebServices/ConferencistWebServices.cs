/*
 * Wraps the general service's conferencist endpoints. Each method builds a URL from
 * Constant.UrlGeneralService and its arguments, opens one HttpClient for a single request, and
 * disposes it before returning. Reads use GET and deserialize the JSON body with Newtonsoft.
 * Ratings go out as a GET whose body is ignored, and adding or modifying sends the model as a JSON
 * body with PUT. No state is kept between calls, so the methods can be called in any order.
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

    public class ConferencistWebServices
    {
        /// <summary>
        /// The empty list assigned first is replaced by whatever the body deserializes to, so a
        /// JSON null body returns null rather than an empty list. A non-success status or a network
        /// error surfaces as an exception from GetStringAsync.
        /// </summary>
        public async Task<List<ConferencistModel>> GetAllConferencist(string EventId)
        {
            List<ConferencistModel> data = new List<ConferencistModel>();

            string url = string.Format("{0}GetAllConferencist?EventId={1}", Constant.UrlGeneralService, EventId);

            using (var Client = new HttpClient())
            {
                string response = await Client.GetStringAsync(url);
                data = JsonConvert.DeserializeObject<List<ConferencistModel>>(response);
            }
            return data;
        }

        public async Task<bool> AddCalificationByConferencist(string UserId, int ConferencistId, int Value, string EventId)
        {
            try
            {
                string url = string.Format("{0}GetAddCalificationByConferencist?UserId={1}&ConferencistId={2}&Value={3}&EventId={4}", Constant.UrlGeneralService, UserId, ConferencistId, Value, EventId);

                using (var Client = new HttpClient())
                {
                    // The body text is never inspected. The call matters only because
                    // GetStringAsync throws on a non-success status.
                    var response = await Client.GetStringAsync(url);
                }

                return true;

            }
            catch (System.Exception e)
            {
                // Every exception, whether an HTTP error status or a network failure, becomes
                // false, so false covers both a rejected rating and an unreachable server.
                return false;
            }

        }

        public async Task<List<ConferencistModel>> GetConferencistBySchedule(int ScheduleId, string EventId)
        {
            List<ConferencistModel> status = new List<ConferencistModel>();

            string url = string.Format("{0}GetConferencistBySchedule?ScheduleId={1}&EventId={2}", Constant.UrlGeneralService, ScheduleId, EventId);

            using (var Client = new HttpClient())
            {
                string response = await Client.GetStringAsync(url);
                // A JSON null body makes this return null, not the list prepared above.
                status = JsonConvert.DeserializeObject<List<ConferencistModel>>(response);
            }

            return status;
        }

        public async Task<ConferencistModel> GetConferencistById(int Id, int EventId)
        {
            ConferencistModel status = new ConferencistModel();

            string url = string.Format("{0}GetConferencistById?id={1}&EventId={2}", Constant.UrlGeneralService, Id, EventId);

            using (var Client = new HttpClient())
            {
                string response = await Client.GetStringAsync(url);
                // A single object is deserialized, and if the body is the JSON literal null the
                // default model created first is discarded and null is returned.
                status = JsonConvert.DeserializeObject<ConferencistModel>(response);
            }

            return status;

        }

        public async Task<bool> AddConferencist(int Id, int EventId, ConferencistModel Model)
        {
            // The whole model is serialized up front and sent as the UTF-8 JSON body of the PUT,
            // while the id and EventId travel in the query string.
            var content = new StringContent(JsonConvert.SerializeObject(Model), Encoding.UTF8, "application/json");

            // string.Format fills only {0} to {2} here, so the hash code argument never reaches
            // the URL.
            string url = string.Format("{0}AddConferencist?id={1}&EventId={2}", Constant.UrlGeneralService, Id, EventId, Model.GetHashCode());

            using (var Client = new HttpClient())
            {
                var response = await Client.PutAsync(url, content);

                // Only a 2xx status returns true and any other status returns false. Transport
                // failures thrown by PutAsync are not caught and reach the caller.
                if (response.IsSuccessStatusCode)
                {
                    return true;
                }
            }
            return false;
        }

        public async Task<bool> ModifyConferencist(int Id, int EventId, ConferencistModel Model)
        {

            var content = new StringContent(JsonConvert.SerializeObject(Model), Encoding.UTF8, "application/json");

            // The hash code argument has no placeholder and is ignored.
            string url = string.Format("{0}ModifyConferencist?id={1}&EventId={2}", Constant.UrlGeneralService, Id, EventId, Model.GetHashCode());

            using (var Client = new HttpClient())
            {
                // Same outcome rules as AddConferencist: 2xx gives true, any other status gives
                // false, and connection errors throw.
                var response = await Client.PutAsync(url, content);

                if (response.IsSuccessStatusCode)
                {
                    return true;
                }
            }
            return false;

        }

    }
}
