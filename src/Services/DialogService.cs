using System.Threading.Tasks;
using MelbeTor.Helpers;
using Xamarin.Forms;

namespace MelbeTor.Services
{
    public class DialogService
    {
        public async Task ShowMessage(string title, string message)
        {
            // Needs Application.Current.MainPage to be set, because the alert is shown over that
            // page.
            await Application.Current.MainPage.DisplayAlert(title, message, Lenguages.Accept);
        }

        public async Task<bool> ShowConfirm(string title, string message)
        {
            // True when the user taps Yes.
            return await Application.Current.MainPage.DisplayAlert(title, message, Lenguages.Yes, Lenguages.No);
        }
    }
}
