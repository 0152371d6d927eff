/*
 * Drives the startup splash screen and chooses the first real page. Online, it fetches the
 * client's splash by the CompanyId resource and shows its image. With the MultiEvent resource set
 * to "1", it fetches the full client. A client with exactly one event stores that event's code and
 * opens SyncPage; otherwise the event tabbed page is opened. Offline, the first stored Client
 * supplies the image before the tabbed page opens. Failures end in a message, with no navigation.
 */
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using Plugin.Permissions.Abstractions;
using Plugin.Settings;
using MelbeTor.Helpers;
using MelbeTor.Interfaces;
using MelbeTor.Models;
using MelbeTor.Services;
using MelbeTor.Views;
using MelbeTor.WebServices;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class SplashViewModel : INotifyPropertyChanged
    {
        #region Services
        ApiService apiService;
        DataService dataService;
        DialogService dialogService;
        #endregion

        #region Properties
        /// <summary>
        /// Backing field for IsBusy.
        /// </summary>
        private bool Busy;

        public bool IsBusy
        {
            get
            {
                return this.Busy;
            }
            set
            {
                if (this.Busy != value)
                {
                    this.Busy = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsBusy)));
                }
            }
        }

        /// <summary>
        /// Filled by GetSplasByClient when online, or from the local store when offline. When it
        /// stays null, no page change happens.
        /// </summary>
        public Client Client { get; set; }
        ImageSource imageSource;

        public ImageSource ImageSource
        {
            get
            {
                return this.imageSource;
            }
            set
            {
                if (this.imageSource != value)
                {
                    this.imageSource = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ImageSource)));
                }
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Holds the most recently constructed SplashViewModel; the constructor overwrites it each
        /// time.
        /// </summary>
        private static SplashViewModel instance;
        public SplashViewModel()
        {
            instance = this;
            this.dataService = new DataService();
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            // LoadClient is async void, so the constructor returns before any network call
            // completes.
            this.LoadClient();

        }

        public static SplashViewModel GetInstance()
        {
            return null;
        }

        public async void LoadClient()
        {
            // CheckConnection is awaited before the try block, so an exception it throws is not
            // handled by the catch at the end of this method.
            var connection = await apiService.CheckConnection();
            try
            {
                if (connection.IsSuccess)
                {

                    IsBusy = true;
                    ClientWebServices clientWebServices = new ClientWebServices();
                    // Both values come from application resources. A missing key makes the indexer
                    // throw, which lands in the outer catch and shows the generic message.
                    var clientId = Application.Current.Resources["CompanyId"].ToString();
                    var Multievent = Application.Current.Resources["MultiEvent"].ToString();
                    Client = await clientWebServices.GetSplasByClient(clientId);

                    if (Client != null)
                    {

                        ImageSource = Client.SplashImage;
                        IsBusy = true;
                        // MultiEvent is compared as the string "1"; any other value takes the
                        // single-path branch that waits three seconds and opens the tabbed page.
                        if (Multievent == "1")
                        {
                            // Used as a flag: 0 while the multi-event path succeeds, 1 after any
                            // exception inside it.
                            int syncFailed = 0;

                            try
                            {
                                // A failure here or while building the next page sets syncFailed.
                                // The user then sees the sync message instead of the generic
                                // error.
                                var ClientAll = await clientWebServices.GetClient(clientId);
                                await Task.Delay(2000);
                                // With exactly one event, its code becomes both EventPrevious and
                                // EventCode. For example, a single event with EventCode 7 sets
                                // both settings to "7". Zero or several events fall to the tabbed
                                // page instead.
                                if (Client != null && ClientAll.Events.Count == 1 && Multievent == "1")
                                {
                                    int EventId;
                                    EventId = ClientAll.Events.FirstOrDefault().EventCode;
                                    Settings.EventPrevious = EventId.ToString();
                                    EventId = ClientAll.Events.FirstOrDefault().EventCode;
                                    Settings.EventCode = EventId.ToString();
                                    // Stored Menu rows are cleared before SyncPage is shown.
                                    dataService.DeleteAll<Models.Menu>();
                                    IsBusy = false;

                                    Application.Current.MainPage = new SyncPage();
                                    // Both flags are set true only on the single-event path. A
                                    // failure in this block resets them to false below.
                                    Settings.SecondTime = true;
                                    Settings.HasEnterEvent = true;
                                    return;
                                }
                                else
                                {
                                    // Shown when the client has zero or more than one event, after
                                    // IsBusy is cleared.
                                    NavigationPage page = new NavigationPage(new MultiEventTabbedPage())
                                    {
                                        BarBackgroundColor = Color.FromHex("#0032A0"),
                                        BarTextColor = Color.White
                                    };
                                    IsBusy = false;
                                    Application.Current.MainPage = page;
                                }
                            }
                            catch (Exception)
                            {
                                // Any exception in the block above lands here, including a null
                                // ClientAll or Events collection, or a failure while building the
                                // tabbed page.
                                syncFailed = 1;
                            }

                            // After a failure, MainPage stays the splash and IsBusy stays true;
                            // only the two flags are reset and the message is shown.
                            if (syncFailed == 1)
                            {
                                Settings.SecondTime = false;
                                Settings.HasEnterEvent = false;
                                await dialogService.ShowMessage("Información", "No podemos sincronizar este evento Verifica la conexión a internet y intenta de nuevo ");
                                return;
                            }
                        }
                        else
                        {
                            // The single-path branch waits three seconds on the splash image
                            // before opening the tabbed page.
                            await Task.Delay(3000);
                            NavigationPage page = new NavigationPage(new MultiEventTabbedPage())
                            {
                                BarBackgroundColor = Color.FromHex("#0032A0"),
                                BarTextColor = Color.White
                            };
                            IsBusy = false;
                            Xamarin.Forms.Application.Current.MainPage = page;
                        }




                    }
                }
                else
                {
                    // Offline, the image comes from the first stored Client. With no stored
                    // client, only a toast is shown and the splash stays.
                    this.Client = this.dataService.First<Client>(true);
                    if (Client != null)
                    {
                        ImageSource = Client.SplashImage;
                        IsBusy = true;
                        await Task.Delay(3000);
                        NavigationPage page = new NavigationPage(new MultiEventTabbedPage())
                        {
                            BarBackgroundColor = Color.FromHex("#0032A0"),
                            BarTextColor = Color.White
                        };
                        IsBusy = false;
                        Xamarin.Forms.Application.Current.MainPage = page;
                        return;
                    }
                    else
                    {
                        string messageEvent = "No hay conexión a internet y previamente no se han cargado eventos. Por favor intente de nuevo cuando tenga conexión";
                        DependencyService.Get<IMessage>().LongAlert(messageEvent);
                    }

                    return;
                }
            }
            catch (Exception)
            {
                // Covers the online and offline branches alike. It shows a short generic toast
                // through the IMessage dependency service and leaves IsBusy unchanged.
                DependencyService.Get<IMessage>().LongAlert("Ocurrio un error");
            }
        }




    }


}
