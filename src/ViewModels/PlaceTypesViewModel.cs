/*
 * Loads place types for the current event into a refreshable list. When CheckConnection succeeds,
 * it fetches them from the web service for Settings.EventCode, clears stored place types and saves
 * the fetched ones. Offline, it reads them from the local store instead. An empty result from
 * either source shows an error, clears the refresh state and navigates to MasterPage. Otherwise
 * the list is published through PlaceTypes.
 */
using GalaSoft.MvvmLight.Command;
using MelbeTor.Helpers;
using MelbeTor.Models;
using MelbeTor.Services;
using MelbeTor.Views;
using MelbeTor.WebServices;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class PlaceTypesViewModel : INotifyPropertyChanged
    {
        #region Services
        ApiService apiService;
        DataService dataService;
        DialogService dialogService;
        PlaceTypesWebService placeTypesWebService;
        #endregion

        #region Properties
        /// <summary>
        /// Backing field for PlaceTypes; the setter raises PropertyChanged only when a different
        /// collection instance is assigned.
        /// </summary>
        ObservableCollection<PlacesType> placeTypes;
        public ObservableCollection<PlacesType> PlaceTypes
        {
            get { return this.placeTypes; }
            set
            {
                if (this.placeTypes != value)
                {
                    this.placeTypes = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PlaceTypes)));
                }
            }
        }
        #endregion

        #region Atributes
        bool isRefreshing;

        /// <summary>
        /// Set true at the start of each load and cleared on both the empty and the filled path.
        /// </summary>
        public bool IsRefreshing
        {
            get { return this.isRefreshing; }
            set
            {
                if (isRefreshing != value)
                {
                    isRefreshing = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsRefreshing)));
                }
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        public PlaceTypesViewModel()
        {
            this.apiService = new ApiService();
            this.dataService = new DataService();
            this.dialogService = new DialogService();
          
            this.placeTypesWebService = new PlaceTypesWebService();

            // LoadPlaceTypes is async void, so the constructor returns before the load finishes.
            this.LoadPlaceTypes();
        }

        async void LoadPlaceTypes()
        {
            this.IsRefreshing = true;
            List<PlacesType> myPlaceTypes; 

            var connection = await this.apiService.CheckConnection();
            if (connection.IsSuccess)
            {
                myPlaceTypes = await this.placeTypesWebService.GetAllPlace(Settings.EventCode);
                // DeleteAll runs only after GetAllPlace has returned, so stored place types are
                // not cleared before a fetch has completed.
                dataService.DeleteAll<PlacesType>();
                SavePlaces(myPlaceTypes);
            }
            else
            {
                myPlaceTypes = this.dataService.Get<PlacesType>(true);
            }

            // Reached with zero items either when the web service returned none online or when
            // nothing was stored offline. Both cases show the same message.
            if (myPlaceTypes.Count == 0)
            {
                this.IsRefreshing = false;
                await this.dialogService.ShowMessage("Error", "No se han cargado datos previos y no hay conexión a internet. Por favor intente màs tarde.");
                Application.Current.MainPage = new MasterPage();
                return;
            }

            this.PlaceTypes = new ObservableCollection<PlacesType>(myPlaceTypes);
            this.IsRefreshing = false;
        }

        /// <summary>
        /// Saves one type at a time: each PlacesType row is inserted before the call that saves its
        /// Places collection.
        /// </summary>
        void SavePlaces(List<PlacesType> myPlaceTypes)
        {
            foreach (var cat in myPlaceTypes)
            {                
                this.dataService.Insert(cat);
                this.dataService.Save(cat.Places);
            }
        }

        /// <summary>
        /// Each read builds a new RelayCommand, so a refresh repeats the full online-or-offline
        /// load.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return new RelayCommand(LoadPlaceTypes);
            }
        }
    }
}
