/*
 * Shows the sponsors cached by the local data service, waits while a sponsor sync is in progress,
 * and opens a detail page for the chosen sponsor. LoadSponsor runs from the constructor and from
 * RefreshCommand. While Settings.SyncSponsor is true, it calls itself again every half second and
 * keeps IsBusy on. When the cache is empty, it shows a message chosen by connectivity and replaces
 * the main page with MasterPage.
 */
using MelbeTor.Helpers;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using MelbeTor.Services;
using MelbeTor.Views;
using MelbeTor.WebServices;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public  class SponsorViewModel : ObservableBaseObject
    {
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        /// <summary>
        /// IsBusy raises a change on every set, even when the value is unchanged.
        /// </summary>
        private bool Busy;
        public bool IsBusy
        {
            get { return Busy; }
            set
            {
                Busy = value;
                OnPropertyChanged("IsBusy");
            }
        }
        private SponsorModel _SelectedSponsor;
        public SponsorModel SelectedSponsor
        {
            set
            {
                _SelectedSponsor = value;
                OnPropertyChanged("SelectedSponsor");
                if (_SelectedSponsor != null) { App.Navigator.PushAsync(new DetailsSponsorPage(_SelectedSponsor)); }
            }
        }
        public ObservableCollection<SponsorModel> ListSponsor { get; set; }

        public SponsorViewModel()
        {
            apiService = new ApiService();
            dataService = new DataService();
            dialogService = new DialogService();
            ListSponsor = new ObservableCollection<SponsorModel>();
            LoadSponsor();
        }

        private async void LoadSponsor()
        {
            try
            {
                var _listSponsor = new List<SponsorModel>();
                IsBusy = true;
                // The connectivity result is used only to choose the message shown when the cache
                // is empty.
                var connection = await apiService.CheckConnection();
                if (Settings.SyncSponsor)
                {
                    if (!IsBusy) { IsBusy = true; }
                    // The sync is still downloading the sponsors: look again in half a second.
                    await System.Threading.Tasks.Task.Delay(500);
                    // The retry call is not awaited; it starts a new pass that repeats the
                    // connectivity check, the sync flag test and, if needed, another delay.
                    LoadSponsor();
                    return;
                }
                else
                {
                    if (!IsBusy) { IsBusy = true; }
                    // ListSponsor is refilled with the cached sponsors in the order the data
                    // service returns them.
                    _listSponsor = dataService.Get<SponsorModel>(false);
                    if (_listSponsor.Count > 0)
                    {
                        // Clearing first lets a refresh reload the list without duplicating
                        // sponsors; an empty cache never reaches this point, so the current items
                        // stay as they are.
                        ListSponsor.Clear();
                        foreach (var item in _listSponsor)
                        {
                            ListSponsor.Add(item);
                        }
                    }
                    else
                    {
                        if (connection.IsSuccess)
                        {
                            await dialogService.ShowMessage("Información", "No se han cargado datos previos, Por favor intente más tarde.");
                            // The return skips the IsBusy reset at the end of the try block.
                            Application.Current.MainPage = new MasterPage();
                            return;
                        }
                        else
                        {
                            await dialogService.ShowMessage("Error", "No se han cargado datos previos y no hay conexión a internet. Por favor intente más tarde.");
                            Application.Current.MainPage = new MasterPage();
                            return;
                        }
                    }


                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
            }
        }

        public ICommand RefreshCommand
        {
            get
            {
                // Each read of RefreshCommand builds a new RelayCommand bound to LoadSponsor, so a
                // refresh runs the same load path as the constructor, including the sync wait.
                return new GalaSoft.MvvmLight.Command.RelayCommand(LoadSponsor);
            }
        }
    }
}
