/*
 * Registers an app installation with the general service by a GET that carries user, device type
 * and event in the query, and reads back a plain-text true or false.
 */
namespace MelbeTor.WebServices
{
    using MelbeTor.Helpers;
    using MelbeTor.Models;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Newtonsoft.Json;

    public class InstallationsWebServices
    {
        public async Task<bool> AddInstallationsApp(string UserId, string TypeDevice, string EventId)
        {
            bool status = false;

            string url = string.Format("{0}AddInstallationsApp?UserId={1}&TypeDevice={2}&EventId={3}", Constant.UrlGeneralService, UserId, TypeDevice, EventId);

            using (var Client = new HttpClient())
            {
                string response = await Client.GetStringAsync(url);
                // Only the exact, case-sensitive text true counts as success. A body of True, of
                // true wrapped in JSON quotes, or of true followed by a newline gives false.
                status = response.Equals("true") ? true : false;
            }

            return status;

        }
    }
}
