/*
 * Reports whether the device is online as a Response. The value is worked out synchronously and
 * returned as an already completed task, so awaiting it never waits.
 */
using System.Threading.Tasks;
using MelbeTor.Models;
using Plugin.Connectivity;

namespace MelbeTor.WebServices
{
    public class ApiService
    {
        /// <summary>
        /// Tells whether the device has a connection; never throws.
        /// </summary>
        public Task<Response> CheckConnection()
        {
            // A false IsConnected gives a failed Response carrying the message below; otherwise
            // the Response succeeds with "Ok".
            if (!CrossConnectivity.Current.IsConnected)
            {
                return Task.FromResult(new Response { IsSuccess = false, Message = "Verifica la conexión a internet." });
            }

            return Task.FromResult(new Response { IsSuccess = true, Message = "Ok" });
        }
    }
}
