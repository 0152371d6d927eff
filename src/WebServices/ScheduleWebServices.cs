/*
 * Reads and rates schedule entries on the general service. Three GET methods return schedule
 * lists, filtered by conferencist, by day, or covering the whole event, each deserializing a JSON
 * array. The rating method sends its values in the query of a GET and reports the outcome as a
 * bool. Every method uses its own HttpClient and keeps no state.
 */
namespace MelbeTor.WebServices
{
    using MelbeTor.Helpers;
    using MelbeTor.Models;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Newtonsoft.Json;

    public class ScheduleWebServices
    {
        /// <summary>
        /// Failures from GetStringAsync propagate, and a JSON null body yields null rather than the
        /// empty list prepared first.
        /// </summary>
        public async Task<List<ScheduleModel>> GetScheduleByConferencist(int ConferencistId, string EventId)
        {
            List<ScheduleModel> data = new List<ScheduleModel>();

            string url = string.Format("{0}GetScheduleByConferencist?ConferencistId={1}&&EventId={2}", Constant.UrlGeneralService, ConferencistId, EventId);

            using (var Client = new HttpClient())
            {
                string response = await Client.GetStringAsync(url);
                data = JsonConvert.DeserializeObject<List<ScheduleModel>>(response);
            }

            return data;

        }

        public async Task<List<ScheduleModel>> GetAllSchedule(string EventId)
        {
            List<ScheduleModel> data = new List<ScheduleModel>();

            string url = string.Format("{0}GetAllSchedule?EventId={1}", Constant.UrlGeneralService, EventId);

            using (var Client = new HttpClient())
            {
                string response = await Client.GetStringAsync(url);
                data = JsonConvert.DeserializeObject<List<ScheduleModel>>(response);
            }

            return data;

        }

        public async Task<List<ScheduleModel>> GetAllScheduleByDay(string Day, string EventId)
        {
            List<ScheduleModel> data = new List<ScheduleModel>();

            // Day is inserted exactly as passed, so its text format must match what the service
            // expects.
            string url = string.Format("{0}GetAllScheduleByDay?Day={1}&EventId={2}", Constant.UrlGeneralService, Day, EventId);

            using (var Client = new HttpClient())
            {
                string response = await Client.GetStringAsync(url);
                data = JsonConvert.DeserializeObject<List<ScheduleModel>>(response);
            }

            return data;
        }

        /// <summary>
        /// Works like AddCalificationByConferencist, with ScheduleId in place of ConferencistId.
        /// </summary>
        public async Task<bool> AddCalificationBySchedule(string UserId, int ScheduleId, int Value, string EventId)
        {
            try
            {
                string url = string.Format("{0}GetAddCalificationBySchedule?UserId={1}&ScheduleId={2}&Value={3}&EventId={4}", Constant.UrlGeneralService, UserId, ScheduleId, Value, EventId);

                using (var Client = new HttpClient())
                {
                    // The body is discarded. The request counts only because GetStringAsync throws
                    // on a non-success status, and the catch below turns that into false.
                    var response = await Client.GetStringAsync(url);
                }

                return true;

            }
            catch (System.Exception e)
            {
                // Every exception maps to false, so a failed rating never reaches the caller as an
                // error.
                return false;
            }

        }

    }
}
