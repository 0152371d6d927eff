/*
 * Shows the list of speakers held in the local SQLite store, sorted by NameKey and optionally
 * narrowed by a name filter. The constructor starts LoadConferencist without awaiting it. That
 * method waits while Settings.SyncConferencist is true, then fills ListConferencist once from
 * local data. If there is no local data it shows a message and replaces the main page.
 * SearchConferencistCommand and clearing ConferencistFilter both rebuild the list through
 * SearchConferencist. Selecting a speaker opens its details page. IsBusy tracks each load for the
 * view.
 */
using MelbeTor.Helpers;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using MelbeTor.Services;
using MelbeTor.SQLiteData;
using MelbeTor.Views;
using MelbeTor.WebServices;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class ConferencistViewModel : ObservableBaseObject
    {

        #region Attributes
        private bool Busy;
        ApiService apiService;
        string _ConferencistFilter;
        DialogService dialogService;
        #endregion

        #region Properties
        public bool IsBusy
        {
            get { return Busy; }
            set
            {
                Busy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// Only an empty or null filter rebuilds the list here, bringing back every speaker. A
        /// non-empty filter is applied only when SearchConferencistCommand runs.
        /// </summary>
        public string ConferencistFilter
        {
            get { return _ConferencistFilter; }
            set
            {
                _ConferencistFilter = value;

                if (string.IsNullOrEmpty(_ConferencistFilter))
                    SearchConferencist();

                OnPropertyChanged("ConferencistFilter");
            }
        }

        ConferencistModel _SelectedConferencist;
        /// <summary>
        /// Set-only, so the view can write the selection but not read it back. PushAsync is not
        /// awaited, so IsBusy goes back to false as soon as the push has started.
        /// </summary>
        public ConferencistModel SelectedConferencist
        {
            set
            {
                _SelectedConferencist = value;
                OnPropertyChanged("SelectedConferencist");

                if (_SelectedConferencist != null)
                {
                    IsBusy = true;
                    App.Navigator.PushAsync(new DetailsConferencistPage(_SelectedConferencist));
                    IsBusy = false;
                }
            }
        }

        #endregion

        #region Constructor

        public ObservableCollection<ConferencistModel> ListConferencist
        {
            get;
            set;
        }

        public ConferencistViewModel()
        {
            ListConferencist = new ObservableCollection<ConferencistModel>();
            apiService = new ApiService();
            dialogService = new DialogService();

            SearchConferencistCommand = new Command(SearchConferencist);

            // Runs as async void: the constructor returns before loading ends, and any exception
            // stays inside LoadConferencist.
            LoadConferencist();

        }
        #endregion

        #region Methods

        public Command SearchConferencistCommand { get; private set; }
        /// <summary>
        /// Reads every speaker from SQLite again on each call and clears the list first, so the
        /// result never piles up on earlier results. With no stored speakers the list stays empty.
        /// </summary>
        void SearchConferencist()
        {
            IsBusy = true;

            SQLiteConferencist CoreConferencist = new SQLiteConferencist();

            var Conferencist = CoreConferencist.GetConferencist();

            ListConferencist.Clear();
            if (Conferencist.Count > 0)
            {
                if (!string.IsNullOrEmpty(ConferencistFilter))
                {
                    // Trimmed, case-insensitive substring match on CompleteNames. For example, the
                    // filter " ana " becomes "ANA", which is found in "MARIANA RUIZ".
                    foreach (var conferencist in Conferencist.Where(p => p.CompleteNames.Trim().ToUpper().Contains(ConferencistFilter.Trim().ToUpper())).OrderBy(e => e.NameKey).ToList())
                    {
                        ListConferencist.Add(conferencist);
                    }
                }
                else
                {
                    foreach (var conferencist in Conferencist.OrderBy(e => e.NameKey).ToList())
                    {
                        ListConferencist.Add(conferencist);
                    }
                }

            }
            IsBusy = false;

        }


        async void LoadConferencist()
        {
            try
            {
                IsBusy = true;

                SQLiteConferencist CoreConferencist = new SQLiteConferencist();

                // The connection result is checked before the sync wait and used only to pick the
                // message shown when there is no local data.
                var connection = await apiService.CheckConnection();

                // While Settings.SyncConferencist is true this method calls itself again every half
                // second, and returns.
                if (Settings.SyncConferencist)
                {
                    if (!IsBusy)
                        IsBusy = true;
                    await System.Threading.Tasks.Task.Delay(500);
                    LoadConferencist();
                    return;
                }

                if (!IsBusy)
                    IsBusy = true;

                var local = CoreConferencist.GetConferencist();

                if (local.Count > 0)
                {
                    // Adds to the list without clearing it, since the constructor has just created
                    // it empty.
                    foreach (var conferencist in local.OrderBy(e => e.NameKey).ToList())
                    {
                        ListConferencist.Add(conferencist);
                    }

                }
                else
                {
                    // Both branches tell the user that no earlier data was loaded; only the
                    // message changes with connectivity. The later wording also mentions that
                    // there is no internet.
                    if (connection.IsSuccess)
                    {
                        await dialogService.ShowMessage("Información",
                        "No se han cargado datos previos, Por favor intente más tarde.");

                        // Replacing MainPage leaves this screen, so the method returns before
                        // IsBusy is cleared.
                        App.Current.MainPage = new MasterPage();
                        return;
                    }
                    else
                    {
                        await dialogService.ShowMessage("Error",
                        "No se han cargado datos previos y no hay conexión a internet. Por favor intente más tarde.");

                        App.Current.MainPage = new MasterPage();
                        return;

                    }

                }

                IsBusy = false;
            }
            catch (Exception)
            {
                // Any failure, for example in the SQLite read, only clears IsBusy and keeps
                // whatever is already in the list.
                IsBusy = false;
            }

        }



        #endregion

    }


}
