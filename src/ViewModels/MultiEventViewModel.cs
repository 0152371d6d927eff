/*
 * Holds the event lists for three tabs (upcoming, past and favourite events), each with its own
 * text filter. On construction it reuses the client already loaded by SplashViewModel when that
 * instance exists. Otherwise it fetches the client from the web service when a connection check
 * succeeds, and falls back to the locally stored client when it fails. FillLists splits the
 * client's events by end date into private source lists and bindable collections, and matches
 * stored favourite codes to events. The Search methods rebuild a bindable collection from its
 * source list whenever a filter changes.
 */
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using MelbeTor.Services;
using MelbeTor.WebServices;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class MultiEventViewModel : ObservableBaseObject
    {
        #region Attributes

        private DataService dataService;
        /// <summary>
        /// Unfiltered sources for the three Search methods; the public collections are filtered
        /// views rebuilt from these, so narrowing a filter never loses items.
        /// </summary>
        private List<Event> eventList = new List<Event>();
        private List<Event> pastList = new List<Event>();
        private List<Event> favoriteList = new List<Event>();
        private string filterEvent;
        private string filterPast;
        private string filterFavorite;
        private bool isRunning;
        private bool isRefreshing;
        /// <summary>
        /// Overwritten by every constructor call, so it refers to the last instance built;
        /// GetInstance returns it.
        /// </summary>
        private static MultiEventViewModel instance;
        #endregion Attributes

        #region Properties

        /// <summary>
        /// Plain auto-properties with no change notification; every method that replaces one of
        /// these collections raises OnPropertyChanged for it explicitly.
        /// </summary>
        public ObservableCollection<Event> Events { get; set; }

        public ObservableCollection<Event> Past { get; set; }

        public ObservableCollection<Event> Favorites { get; set; }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set
            {
                isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        public bool IsRunning
        {
            get => isRunning;
            set
            {
                isRunning = value;
                OnPropertyChanged(nameof(IsRunning));
            }
        }

        public string FilterEvent
        {
            get => filterEvent;
            set
            {
                filterEvent = value;
                OnPropertyChanged(nameof(FilterEvent));
                // Each assignment refilters immediately; before FillLists has run the lists are
                // empty.
                SearchEvent();
            }
        }

        public string FilterFavorite
        {
            get => filterFavorite;
            set
            {
                filterFavorite = value;
                OnPropertyChanged(nameof(FilterFavorite));
                SearchFavorite();
            }
        }

        public string FilterPast
        {
            get => filterPast;
            set
            {
                filterPast = value;
                OnPropertyChanged(nameof(FilterPast));
                SearchPast();
            }
        }
        #endregion Properties

        #region Controler
        public MultiEventViewModel()
        {
            instance = this;
            dataService = new DataService();
            // With a splash instance present, its client is reused and no network call is made; if
            // that client is null the lists stay empty. IsRunning only wraps a synchronous fill
            // here, so it is set just briefly.
            if (SplashViewModel.GetInstance() == null)
            {
                // LoadClient is async void and not awaited, so the constructor returns before the
                // lists are filled; bindings pick up the result through the notifications
                // FillLists raises.
                LoadClient();
            }
            else
            {
                IsRunning = true;
                if (SplashViewModel.GetInstance().Client != null)
                {
                    FillLists(SplashViewModel.GetInstance().Client);
                }
                IsRunning = false;
            }
        }

        async void LoadClient()
        {
            IsRunning = true;
            var apiService = new ApiService();
            var client = new Client();

            // Awaited outside the try block; the catch below covers only the fetch, save and fill
            // steps.
            var response = await apiService.CheckConnection();

            try
            {
                if (response.IsSuccess)
                {
                    var clientWebServices = new ClientWebServices();
                    var companyId = Application.Current.Resources["CompanyId"].ToString();
                    // A null client from the service leaves both the stored data and the lists as
                    // they were.
                    client = await clientWebServices.GetClient(companyId);
                    if (client != null)
                    {
                        SaveClient(client);
                        FillLists(client);
                    }
                }
                else
                {
                    // Offline, the first Client found in the local store is used instead.
                    client = dataService.First<Client>(true);
                    if (client != null)
                    {
                        FillLists(client);
                    }
                }
                IsRunning = false;
            }
            catch (Exception)
            {
                // Any exception inside the try only clears the busy flag; the lists keep whatever
                // they held.
                IsRunning = false;
            }
        }

        private void SaveClient(Client Client)
        {
            dataService = new DataService();
            // Stored events are deleted before the client is replaced and its events inserted one
            // by one, so events from an earlier download do not remain in the store.
            dataService.DeleteAll<Event>();
            dataService.DeleteAllAndInsert<Client>(Client);
            foreach (var even in Client.Events)
            {
                dataService.Insert(even);
            }
        }
        #endregion Controler

        #region Methods

        public static MultiEventViewModel GetInstance()
        {
            if (instance == null)
            {
                return new MultiEventViewModel();
            }
            return instance;
        }

        void SearchEvent()
        {
            // A null or empty filter restores the full source list. Otherwise matching is a
            // case-insensitive substring test on EventName, so filter "gala" keeps "Spring Gala
            // Night".
            if (string.IsNullOrEmpty(FilterEvent))
            {
                Events = new ObservableCollection<Event>(eventList);
                OnPropertyChanged(nameof(Events));
                return;
            }

            var eventFiltered = eventList.Where(
                e => e.EventName.ToLower().Contains(FilterEvent.ToLower())).
                ToList();

            Events = new ObservableCollection<Event>(eventFiltered);
            OnPropertyChanged(nameof(Events));
        }

        void SearchPast()
        {
            // Same rule as SearchEvent, applied to pastList.
            if (string.IsNullOrEmpty(FilterPast))
            {
                Past = new ObservableCollection<Event>(pastList);
                OnPropertyChanged(nameof(Past));
                return;
            }

            var eventFiltered = pastList.Where(
                e => e.EventName.ToLower().Contains(FilterPast.ToLower())).
                ToList();

            Past = new ObservableCollection<Event>(eventFiltered);
            OnPropertyChanged(nameof(Past));
        }

        void SearchFavorite()
        {
            // Same rule as SearchEvent, applied to favoriteList.
            if (string.IsNullOrEmpty(FilterFavorite))
            {
                Favorites = new ObservableCollection<Event>(favoriteList);
                OnPropertyChanged(nameof(Favorites));
                return;
            }

            var eventFiltered = favoriteList.Where(
                e => e.EventName.ToLower().Contains(FilterFavorite.ToLower())).
                ToList();

            Favorites = new ObservableCollection<Event>(eventFiltered);
            OnPropertyChanged(nameof(Favorites));
        }

        void FillLists(Client client)
        {
            // All six collections are replaced rather than cleared, so a repeated call starts from
            // nothing; the public ones are announced only at the end.
            IsRefreshing = true;
            eventList = new List<Event>();
            pastList = new List<Event>();
            favoriteList = new List<Event>();
            Events = new ObservableCollection<Event>();
            Past = new ObservableCollection<Event>();
            Favorites = new ObservableCollection<Event>();

            dataService = new DataService();
            // Favourite codes come from the local store, which SaveClient does not clear, so they
            // outlast a fresh client download.
            var favoriteCodes = dataService.Get<Favorite>(false);

            var activeList = new List<Event>();
            var favoriteTempList = new List<Event>();
            var today = DateTime.Today;
            foreach (var even in client.Events)
            {
                // EndDate is compared with today's midnight: an event that ended yesterday goes to
                // Past, while one ending later today stays upcoming. Past keeps the client's order
                // and is not sorted.
                if (even.EndDate < today)
                {
                    Past.Add(even);
                    pastList.Add(even);
                    continue;
                }

                activeList.Add(even);
                eventList.Add(even);
            }

            // Upcoming events are sorted by start date; eventList holds the same order, so the
            // filter keeps it.
            activeList = activeList.OrderBy(p => p.StartingDate).ToList();
            eventList = activeList;
            foreach (var even in activeList)
            {
                Events.Add(even);
            }

            foreach (var favoriteCode in favoriteCodes)
            {
                // Each code takes the first event with that EventCode, past or upcoming; codes
                // with no match are skipped, and a repeated code adds the same event twice.
                var favoriteEvent = client.Events.Where(e => e.EventCode == favoriteCode.FavoriteId).FirstOrDefault();
                if (favoriteEvent != null)
                {
                    favoriteTempList.Add(favoriteEvent);
                    favoriteList.Add(favoriteEvent);
                }
            }
            // Favourites are shown newest start first, the reverse of upcoming events, and
            // favoriteList holds the same order for the filter.
            favoriteTempList = favoriteTempList.OrderByDescending(p => p.StartingDate).ToList();
            favoriteList = favoriteTempList;
            Favorites = new ObservableCollection<Event>(favoriteTempList);
            // Events and Past were filled after being replaced, so these notifications are what
            // switch the bindings to the new instances.
            OnPropertyChanged(nameof(Events));
            OnPropertyChanged(nameof(Past));
            OnPropertyChanged(nameof(Favorites));
            IsRefreshing = false;
        }
        #endregion Methods
    }
}
