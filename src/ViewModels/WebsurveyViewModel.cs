/*
 * Supplies the web view with the survey URL of the first stored EventModel, loaded by an unawaited
 * LoadUrl call from the constructor. When the device is offline or no survey URL is set, it shows
 * an alert and replaces the main page with MasterPage.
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
    public class WebsurveyViewModel : ObservableBaseObject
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
        public WebsurveyViewModel()
        {
            LoadUrl();
        }

        async void LoadUrl()
        {
            dataService = new DataService();
            var myEvent = dataService.First<EventModel>(false);
            // No stored event means nothing happens: no alert is shown and SourceUrl stays null.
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

            if (!string.IsNullOrEmpty(myEvent.UrlSurvey))
            {
                var url = myEvent.UrlSurvey;
                // Carriage returns and line feeds are removed anywhere in the value, so a value
                // stored with a trailing "\r\n" is loaded without those two characters.
                url = url.Replace("\r", string.Empty);
                url = url.Replace("\n", string.Empty);
                SourceUrl = url;
                return;
            }

            // Reached when UrlSurvey is null or empty.
            await Application.Current.MainPage.DisplayAlert(Lenguages.Title,
                                                            "No existe una encuesta configurada.",
                                                            Lenguages.Accept);
            Application.Current.MainPage = new MasterPage();
        }
        #endregion Controller
    }
}
