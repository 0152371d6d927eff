/*
 * Fetches an event's schedule days as a list of DayModel from the general service's
 * GetAllDaySchedule endpoint. The int event id is formatted into the query, a short-lived
 * HttpClient reads the body, and Newtonsoft parses it into the list.
 */
namespace MelbeTor.WebServices
{
    using MelbeTor.Helpers;
    using MelbeTor.Models;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Newtonsoft.Json;

    public class DayScheduleWebServices
    {
        public async Task<List<DayModel>> GetAllDaySchedule(int EventId)
        {
            List<DayModel> data;

            string url = string.Format("{0}GetAllDaySchedule?EventId={1}", Constant.UrlGeneralService, EventId);

            using (var httpClient = new HttpClient())
            {
                // A failing status throws out of this method. A JSON null body returns null, not
                // an empty list.
                string response = await httpClient.GetStringAsync(url);
                data = JsonConvert.DeserializeObject<List<DayModel>>(response);
            }
            return data;
        }
    }
}
