/*
 * Calls the general service's person endpoints: logging in, reading a person, saving one and
 * changing a password. Logins, reads and password changes put every value in the query of a GET.
 * Updates send the person as a JSON body with PUT. Each call uses its own HttpClient and parses
 * the reply with Newtonsoft.
 */
namespace MelbeTor.WebServices
{
    using MelbeTor.Helpers;
    using MelbeTor.Models;
    using System;
    using System.Net.Http;
    using System.Text;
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

            // Email and password are escaped so that symbols stay inside their own parameters. For
            // example, the password "p&q=1" is sent as "p%26q%3D1"; left raw, the "&" would end
            // Password and start a parameter named q.
            string url = string.Format("{0}Login?Email={1}&Password={2}&EventId={3}", Constant.UrlGeneralService, Uri.EscapeDataString(Email), Uri.EscapeDataString(Password), EventId);

            using (var httpClient = new HttpClient())
            {
                string response = await httpClient.GetStringAsync(url);
                data = JsonConvert.DeserializeObject<Person>(response);
            }
            return data;
        }

        public async Task<Person> GetPersonById(string PersonId, string EventId)
        {
            Person data;

            // Both ids go into the query as given. A JSON null body returns null, as in Login.
            string url = string.Format("{0}GetPersonById?PersonId={1}&EventId={2}", Constant.UrlGeneralService, PersonId, EventId);

            using (var httpClient = new HttpClient())
            {
                string response = await httpClient.GetStringAsync(url);
                data = JsonConvert.DeserializeObject<Person>(response);
            }
            return data;
        }

        public async Task<Response> UpdatePerson(Person Model, string EventId)
        {
            var content = new StringContent(JsonConvert.SerializeObject(Model), Encoding.UTF8, "application/json");

            string url = string.Format("{0}UpdatePerson?EventId={1}", Constant.UrlGeneralService, EventId);

            using (var httpClient = new HttpClient())
            {
                // PutAsync does not throw on an error status. The body of any status is parsed as
                // a Response, so a failure reaches the caller only through that Response, or as a
                // Newtonsoft exception if the body is not JSON.
                var response = await httpClient.PutAsync(url, content);
                return JsonConvert.DeserializeObject<Response>(await response.Content.ReadAsStringAsync());
            }
        }

        public async Task<Response> ChangePassword(string PersonId, string Password, string NewPassword, string EventId)
        {
            Response data;

            // Both passwords are escaped as in Login. This call is a GET, so a non-success status
            // throws here before any Response is parsed, unlike UpdatePerson.
            string url = string.Format("{0}ChangePassword?PersonId={1}&Password={2}&NewPassword={3}&EventId={4}", Constant.UrlGeneralService, PersonId, Uri.EscapeDataString(Password), Uri.EscapeDataString(NewPassword), EventId);

            using (var httpClient = new HttpClient())
            {
                string response = await httpClient.GetStringAsync(url);
                data = JsonConvert.DeserializeObject<Response>(response);
            }
            return data;
        }
    }
}
