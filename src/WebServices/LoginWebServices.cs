namespace MelbeTor.WebServices
{
    using MelbeTor.Helpers;
    using MelbeTor.Models;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Newtonsoft.Json;

    public class LoginWebServices
    {
        /// <summary>
        /// Returns the person whose credentials match in the event, or null.
        /// </summary>
        public async Task<Person> Login(string Email, string Password, string EventId)
        {
            Person data;

            string url = string.Format("{0}Login?Email={1}&Password={2}&EventId={3}", Constant.UrlGeneralService, Email, Password, EventId);

            using (var httpClient = new HttpClient())
            {
                string response = await httpClient.GetStringAsync(url);
                data = JsonConvert.DeserializeObject<Person>(response);
            }
            return data;
        }
    }
}
