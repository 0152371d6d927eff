/*
 * Runs a full download of one event's data into local storage, then routes the app to its next
 * page. The constructor starts StartSync without awaiting it, and IsRunning and Progress, scaled
 * from 0 to 1, report the sync's state to bound views. When connected, most local tables are
 * cleared, each server list for Settings.EventCode is stored if it is non-empty, the device
 * installation is registered, and people are fetched from the event's own service address.
 * Offline, or on any exception, the stored event session settings are cleared and the event
 * selection page is shown.
 */
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Plugin.DeviceInfo;
using Plugin.Geolocator.Abstractions;
using Plugin.Media.Abstractions;
using MelbeTor.Helpers;
using MelbeTor.Models;
using MelbeTor.SQLiteData;
using MelbeTor.Views;
using MelbeTor.WebServices;
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class SyncViewModel : INotifyPropertyChanged
    {
        #region Attributes
        private Services.DataService dataService;
        private Services.DialogService dialogService;
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;

        bool isRunning;
        /// <summary>
        /// Raises PropertyChanged only when the value actually changes; setting the same value
        /// again notifies nobody.
        /// </summary>
        public bool IsRunning
        {
            set
            {
                if (isRunning != value)
                {
                    isRunning = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("IsRunning"));
                }
            }

            get
            {
                return isRunning;
            }
        }

        double progress;
        /// <summary>
        /// Compared by exact double equality, so when Progress is already 0.8, the repeated 0.8
        /// assignments in StartSync raise no further notification.
        /// </summary>
        public double Progress
        {
            set
            {
                if (progress != value)
                {
                    progress = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("Progress"));
                }
            }

            get
            {
                return progress;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Contructor - inicializa los servicios.
        /// </summary>
        public SyncViewModel()
        {
            this.dialogService = new Services.DialogService();
            this.dataService = new Services.DataService();

            // StartSync is async void: the constructor returns once StartSync reaches its first
            // incomplete await, and failures are handled inside StartSync instead of reaching the
            // code that created the view model.
            StartSync();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Progress is a step marker, not a measured fraction: most steps are set only when their
        /// list is non-empty, so with an empty conferencist list Progress stays at 0.5 until
        /// sponsors arrive. The requests run one after another, each awaited before the next
        /// starts.
        /// </summary>
        async void StartSync()
        {
            this.IsRunning = true;
            this.Progress = 0.1;
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    #region Delete OldAllInformation
                    // Every table is cleared before any download. If a later call throws, these
                    // tables stay empty while the catch returns to event selection. The event is
                    // replaced only when the server returns data for it.
                    dataService.DeleteAll<ConferencistModel>();
                    dataService.DeleteAll<PublishModel>();
                    dataService.DeleteAll<ScheduleModel>();
                    dataService.DeleteAll<DayModel>();
                    dataService.DeleteAll<PersonModel>();
                    dataService.DeleteAll<VersionsAppModel>();
                    dataService.DeleteAll<NewsModel>();
                    dataService.DeleteAll<GeneralIconsModel>();
                    dataService.DeleteAll<SponsorModel>();
                    #endregion

                    var EventWebServices = new EventWebServices();
                    var CoreEvent = new SQLiteEvent();
                    var _ConferencistWebServices = new ConferencistWebServices();
                    var CoreConferencist = new SQLiteConferencist();
                    var _PersonServices = new PersonServices();
                    var CorePerson = new SQLitePerson();
                    var _PublishWebService = new PublishWebService();
                    var CorePublish = new SQLitePublish();
                    var _ScheduleWebServices = new ScheduleWebServices();
                    var CoreSchedule = new SQLiteSchedule();
                    var _DayScheduleWebServices = new DayScheduleWebServices();
                    var CoreDay = new SQLiteDay();
                    var _VersionsAppWebServices = new VersionsAppWebServices();
                    var _SQLiteVersionApp = new SQLiteVersionApp();
                    var _NewsWebServices = new NewsWebServices();
                    var _GeneralIconsWebServices = new GeneralIconsWebServices();

                    #region InsertRegisterInSevicesAndAddInBDLocal
                    // Only the first event returned is stored, and the old event row is deleted
                    // just before it. When the list is empty, the previous event row is kept and
                    // the person download later is skipped.
                    var listEvent = await EventWebServices.GetAllEvent(Settings.EventCode);
                    Progress = 0.2;
                    if (listEvent.Count > 0)
                    {
                        CoreEvent.DeleteEvent();
                        CoreEvent.AddEvent(listEvent.FirstOrDefault());
                        Progress = 0.3;
                    }

                    var listVersionApp = await _VersionsAppWebServices.GetAllVersionsApp(Settings.EventCode);
                    if (listVersionApp.Count > 0)
                    {
                        _SQLiteVersionApp.AddListVersionsApp(listVersionApp);
                    }                                  

                    Progress = 0.4;
                    var listConferencist = await _ConferencistWebServices.GetAllConferencist(Settings.EventCode);
                    Progress = 0.5;
                    if (listConferencist.Count > 0)
                    {
                        CoreConferencist.AddConferencist(listConferencist);
                        Progress = 0.6;
                    }
                    #endregion

                    #region iniciarMaster
                    var SponsorWebServices = new SponsorWebServices();
                    var ListSponsors = await SponsorWebServices.GetAllSponsor(Settings.EventCode);
                    if (ListSponsors.Count >0)
                    {
                        dataService.Save<SponsorModel>(ListSponsors);
                        Progress = 0.7;
                    }

                    var ListPublish = await _PublishWebService.GetAllPublish(Settings.EventCode);
                    if (ListPublish.Count > 0)
                    {
                        CorePublish.AddPublish(ListPublish);
                        Progress = 0.8;
                    }

                    var ListSchedule = await _ScheduleWebServices.GetAllSchedule(Settings.EventCode);
                    if (ListSchedule.Count > 0)
                    {
                        CoreSchedule.AddSchedule(ListSchedule);
                        Progress = 0.8;
                    }

                    // The day schedule service takes an integer, so a non-numeric EventCode throws
                    // FormatException here. The catch block then resets the session and returns to
                    // event selection, after the tables have already been cleared.
                    var ListDaySchedule = await _DayScheduleWebServices.GetAllDaySchedule(int.Parse(Settings.EventCode));
                    if (ListDaySchedule.Count > 0)
                    {
                        CoreDay.AddDay(ListDaySchedule);
                        Progress = 0.8;
                    }

                    var ListNews = await _NewsWebServices.GetAllNews(Settings.EventCode);
                    if (ListNews.Count > 0)
                    {
                        dataService.Save<NewsModel>(ListNews);
                        Progress = 0.82;
                    }

                    // The menu list is saved without a count check, unlike the other lists.
                    dataService.Save(await new ClientWebServices().GetAllMenu(Settings.EventCode));

                    var ListGeneralIcons = await _GeneralIconsWebServices.GetAllGeneralIcons(Settings.EventCode);
                    if (ListGeneralIcons.Count > 0)
                    {
                        dataService.Save<GeneralIconsModel>(ListGeneralIcons);
                        Progress = 0.85;
                    }
                    #endregion

                    #region AddInstallationsInWebServices
                   
                    var InstallationsWebServices = new InstallationsWebServices();
                    // Registers this device with its id, platform name and event code; the result
                    // of AddInstallationsApp is not inspected.
                    var idDevice = CrossDeviceInfo.Current.Id;
                    var os = CrossDeviceInfo.Current.Platform.ToString();
                    var ModelDeviceName = string.Empty;
                    await InstallationsWebServices.AddInstallationsApp(idDevice, os, Settings.EventCode);
                    #endregion
                    Progress = 0.85;
                    // People come from the address in the first event's PersonWebService field, so
                    // they can only be loaded when an event was returned; both branches end with
                    // Progress at 1.
                    if (listEvent.Count > 0)
                    {
                        #region PersonsServices
                        var ListPerson = await _PersonServices.GetAllPerson(listEvent.FirstOrDefault().PersonWebService);
                        Progress = 0.9;

                        if (ListPerson.Count > 0)
                        {
                            CorePerson.AddPerson(ListPerson);
                            Progress = 1;                            
                        }

                        #endregion
                    }
                    else
                    {
                        Progress = 1;
                    }                  

                    Progress = 1;
                    IsRunning = false;

                    // Routing reads the event back from local storage. An event with EventStateId
                    // 2 sends users without a remembered login to Login2Page, passing the two page
                    // names. A remembered login, any other state or no stored event opens
                    // MasterPage directly.
                    var EventDB = dataService.First<EventModel>(false);
                    if (EventDB !=null  && EventDB.EventStateId == 2)
                    {
                        if (!Settings.IsRemembered)
                            App.Current.MainPage = new Login2Page("MasterPage", "MultiEventPage");
                        else
                        {
                            App.Current.MainPage = new MasterPage();
                        }
                    }
                    else
                        App.Current.MainPage = new MasterPage();
                }
                else
                {
                    // Offline, the local tables are left as they were, since clearing happens only
                    // inside the connected branch, but the session settings are still reset.
                    await App.Current.MainPage.DisplayAlert(Lenguages.Title, "Verifique su conexión a internet, no se puede sincronizar", Lenguages.Accept);

                    #region DatosInicioApp
                    Settings.IsRemembered = false;
                    Settings.PersonId = string.Empty;
                    Settings.EventPrevious = string.Empty;
                    Settings.HasEnterEvent = false;
                    Settings.EventCode = string.Empty;
                    App.Current.MainPage = new NavigationPage(new MultiEventTabbedPage());
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Shows the raw exception message, then resets the same settings as the offline
                // path plus SecondTime. It opens event selection inside a navigation page with a
                // colored bar, unlike the plain navigation page used offline.
                await App.Current.MainPage.DisplayAlert(Lenguages.Title, ex.Message, Lenguages.Accept);              

                #region DataInitApp
                Settings.IsRemembered = false;
                Settings.PersonId = string.Empty;
                Settings.EventPrevious = string.Empty;
                Settings.HasEnterEvent = false;
                Settings.EventCode = string.Empty;
                Settings.SecondTime = false;
                var Navigation = new NavigationPage(new MultiEventTabbedPage())
                {
                    BarBackgroundColor = Color.FromHex("#1f96f2"),
                    BarTextColor = Color.White
                };
                App.Current.MainPage = Navigation;
                #endregion
            }
        }
        #endregion

    }
}
