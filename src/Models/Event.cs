/*
 * Defines the event model stored in SQLite and the two commands each event row offers in the
 * multi-event list. SelectEventCommand marks the event as a Favorite and checks the event rows
 * stored on the device and the connection. It then replaces the app's main page with a sync, login
 * or splash page, and clears the login and event Settings when it cannot continue.
 * DeleteFavoriteCommand asks for confirmation, deletes the matching Favorite row and removes the
 * matching item from the shared MultiEventViewModel's Favorites collection. Both commands key the
 * Favorite by the event's EventCode.
 */
using System;
using System.IO;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using SQLite.Net.Attributes;
using SQLiteNetExtensions.Attributes;
using System.Linq;
using Plugin.Connectivity;
using MelbeTor.ViewModels;
using Xamarin.Forms;
using MelbeTor.WebServices;
using MelbeTor.Services;
using MelbeTor.Helpers;
using Plugin.DeviceInfo;
using MelbeTor.SQLiteData;
using MelbeTor.Views;

namespace MelbeTor.Models
{
    /// <summary>
    /// An event shown in the multi-event list, stored in SQLite, with commands to enter it or
    /// remove it from favourites. The services and isSelecting are plain fields without column attributes.
    /// </summary>
    public class Event
    {

        private ApiService ApiService;

        private DataService dataService;

        private DialogService dialogService;

        /// <summary>
        /// Set while SelectEvent runs, so a second tap during its awaits returns at once. Both
        /// early returns that follow clear it again, as does the normal end of the method.
        /// </summary>
        private bool isSelecting;

        [PrimaryKey]
        public int EventId { get; set; }

        public int EventCode { get; set; }

        public string EventName { get; set; }

        public string Banner { get; set; }

        public string Description { get; set; }

        public DateTime StartingDate { get; set; }
        
        public DateTime EndDate { get; set; }
        
        public bool IsActive { get; set; }
        
        public string CountryDescription { get; set; }
        
        public string CityDescription { get; set; }
        
        public string EventStateDescription { get; set; }
       
        public string PersonWebService { get; set; }
        
        public string Latitud { get; set; }
        
        public string Longitud { get; set; }
        
        public string Location { get; set; }
        
        public bool PublicityActive { get; set; }

        [ForeignKey(typeof(Client))]
        public int ClientId { get; set; }

        [ManyToOne]
        public Client Client { get; set; }

        [Ignore]
        public ImageSource BannerImage
        {
            get
            {
                // Banner holds base64 image data; when it is null or empty the base64 constant
                // Ejemplobanner is used instead. The stream factory decodes the string again each
                // time the image source opens the stream.
                if (!string.IsNullOrEmpty(Banner))
                {
                    return ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(Banner)));
                }
                else
                {
                    return ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(Constant.Ejemplobanner)));
                }
            }
        }

        public Event()
        {
            // Runs for every Event, including the instances SQLite creates when it reads rows, so
            // each row carries its own service objects.
            dataService = new DataService();
            dialogService = new DialogService();
            ApiService = new ApiService();

        }

        public ICommand DeleteFavoriteCommand
        {
            get
            {
                // A new command object is built on each read of the property.
                return new RelayCommand(DeleteFavorite);
            }
        }

        private async void DeleteFavorite()
        {
            if (!await dialogService.ShowConfirm("Confirmación", "¿Está seguro de borrar este evento como favorito?"))
            {
                return;
            }

            // Favorite rows are keyed by EventCode, not EventId, because SelectEvent stores
            // EventCode as FavoriteId.
            var favorite = dataService.Find<Favorite>(EventCode, false);

            if (favorite == null)
            {
                return;
            }

            dataService.Delete(favorite);
            var multiEventViewModel = MultiEventViewModel.GetInstance();
            // Items in Favorites expose EventCode, which is compared with FavoriteId; the two are
            // equal because SelectEvent inserts FavoriteId = EventCode.
            var favoriteDelete = multiEventViewModel.Favorites.Where(f => f.EventCode == favorite.FavoriteId).FirstOrDefault();
            if (favoriteDelete != null)
            {
                multiEventViewModel.Favorites.Remove(favoriteDelete);
            }

        }

        public ICommand SelectEventCommand
        {
            get
            {
                return new RelayCommand(SelectEvent);
            }
        }

        private async void SelectEvent()
        {

            // An inactive event only shows a notice, and the re-entry flag has not been set yet.
            if (!IsActive)
            {
                await dialogService.ShowMessage("Información", "Proximamente podras disfrutar de este evento.");
                return;
            }

            if (isSelecting)
            {
                return;
            }

            isSelecting = true;
            // Entering an event also marks it as a favourite: a Favorite keyed by EventCode is
            // inserted only if none exists.
            var favorite = dataService.Find<Favorite>(EventCode, false);
            if (favorite == null)
            {
                favorite = new Favorite
                {
                    FavoriteId = EventCode,
                };

                dataService.Insert(favorite);
            }

            SQLiteEvent eventSqlite = new SQLiteEvent();
            var eventLocal = eventSqlite.GetEvent();
            var connection = await ApiService.CheckConnection();

            // With no stored rows and no connection, nothing can be shown. IsRunning on the shared
            // view model is turned off, which only the failure paths do, and the login and event
            // Settings are cleared, the same set that the menu's exit clears.
            if (eventLocal.Count == 0 && !connection.IsSuccess)
            {
                isSelecting = false;
                MultiEventViewModel.GetInstance().IsRunning = false;
                await dialogService.ShowMessage("Información", "No podemos sincronizar este evento Verifica la conexión a internet y intenta de nuevo ");
                Settings.IsRemembered = false;
                Settings.PersonId = string.Empty;
                Settings.EventPrevious = string.Empty;
                Settings.HasEnterEvent = false;
                Settings.EventCode = string.Empty;
                Settings.SecondTime = false;
                return;
            }

            // EventCode is stored before the branches below so it is already set when the next
            // page is created; the offline branch clears it again.
            Settings.EventCode = EventCode.ToString();
            // Switching to a different event, or re-entering one with no stored rows, requires a
            // connection, because its menus must be synced again: the old Menu rows are deleted
            // and SyncPage loads the new ones. EventPrevious is updated only once the connection
            // is confirmed.
            if (Settings.EventPrevious != EventCode.ToString() || eventLocal.Count == 0)
            {
                // Because the empty-and-offline case has already returned above, this branch is
                // reached only when switching to a different event while local event rows exist.
                if (!connection.IsSuccess)
                {
                    isSelecting = false;
                    MultiEventViewModel.GetInstance().IsRunning = false;
                    // Shows the alert through MainPage.DisplayAlert with the localized accept
                    // label, not through the DialogService used above.
                    await Application.Current.MainPage.DisplayAlert("Información", "No podemos sincronizar este evento Verifica la conexión a internet y intenta de nuevo ", Lenguages.Accept);
      
                    Settings.IsRemembered = false;
                    Settings.PersonId = string.Empty;
                    Settings.EventPrevious = string.Empty;
                    Settings.HasEnterEvent = false;
                    Settings.EventCode = string.Empty;
                    Settings.SecondTime = false;
                    return;
                }

                Settings.EventPrevious = EventCode.ToString();
                dataService.DeleteAll<Menu>();

                    Application.Current.MainPage = new SyncPage();
               
            }
            else
            if (eventLocal != null && eventLocal.FirstOrDefault().EventStateId == 2)
            {
                
                    if (!Settings.IsRemembered)
                    {
                        //Ir a Login de nuevo.
                        Application.Current.MainPage = new Login2Page("Splash2Page", "MultiEventPage");

                    }
                    else
                    {
                        Application.Current.MainPage = new Splash2Page();
                    }

               
            }
            else
            {
                Application.Current.MainPage = new Splash2Page();


            }


            // Reached only after one of the branches has replaced the main page, so these flags
            // record that an event was actually entered.
            Settings.SecondTime = true;
            Settings.HasEnterEvent = true;
            isSelecting = false;
            
        }

        public override int GetHashCode()
        {
            // The hash is the primary key, so instances with the same EventId hash alike.
            return EventId;
        }
    }
}
