/*
 * Supplies the web view with the registration form URL of the first stored EventModel. LoadUrl
 * runs from the constructor without being awaited, so SourceUrl is set later and announced through
 * OnPropertyChanged. When the device is offline or no form URL is configured, it shows an alert
 * and replaces the main page with MasterPage.
 */
using Plugin.Connectivity;
using MelbeTor.Helpers;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using MelbeTor.Services;
using MelbeTor.Views;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class WebRegisterViewModel : ObservableBaseObject
    {
        #region Attributes

        private DataService dataService;
        #endregion Attributes

        #region Properties

        private string sourceUrl;
        public string SourceUrl
        {
            get => sourceUrl;
            set
            {
                sourceUrl = value;
                OnPropertyChanged(nameof(SourceUrl));
            }
        }
        #endregion Properties

        #region Controller
        public WebRegisterViewModel()
        {
            LoadUrl();
        }

        async void LoadUrl()
        {
            dataService = new DataService();
            var myEvent = dataService.First<EventModel>(false);
            // With no stored event it returns silently, leaving SourceUrl null and showing no
            // alert.
            if (myEvent == null)
            {
                return;
            }

            if (!CrossConnectivity.Current.IsConnected)
            {
                await Application.Current.MainPage.DisplayAlert(Lenguages.Title,
                                                                "Para este modulo se requiere internet, Verifique su conexión.",
                                                                Lenguages.Accept);
                Application.Current.MainPage = new MasterPage();
                return;
            }

            // A null UrlForm and an empty one both end in the same alert and the return to
            // MasterPage; only a non-empty value is used.
            if (myEvent.UrlForm == null)
            {
                await Application.Current.MainPage.DisplayAlert(Lenguages.Title,
                                                                "No existe una Url configurada.",
                                                                Lenguages.Accept);
                Application.Current.MainPage = new MasterPage();
                return;
            }

            if (!string.IsNullOrEmpty(myEvent.UrlForm))
            {
                SourceUrl = myEvent.UrlForm;
                return;
            }


            await Application.Current.MainPage.DisplayAlert(Lenguages.Title,
                                                            "No existe una Url configurada.",
                                                            Lenguages.Accept);
            Application.Current.MainPage = new MasterPage();
        }
        #endregion Controller
    }
}
