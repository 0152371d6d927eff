/*
 * Shows locally stored news in a refreshable list. The constructor builds its services and starts
 * LoadNews without waiting for it. LoadNews first checks the connection and then reads
 * Settings.SyncNews. While that flag is set it keeps waiting. Once it is clear, it publishes the
 * stored news as NewsList, or, if none are stored, shows a message chosen by the connection result
 * and replaces the main page with MasterPage.
 */
using GalaSoft.MvvmLight.Command;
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
    public  class NewsViewModel : INotifyPropertyChanged
    {
        #region Services
        ApiService apiService;
        DataService dataService;
        DialogService dialogService;
        NewsWebServices newsWebServices;
        #endregion

        #region Properties
        /// <summary>
        /// Backing field for NewsList; it stays null until stored news are found.
        /// </summary>
        ObservableCollection<NewsModel> newsList;
        /// <summary>
        /// The setter raises PropertyChanged only when a different collection instance is assigned,
        /// so assigning the same instance again notifies no binding.
        /// </summary>
        public ObservableCollection<NewsModel> NewsList
        {
            get { return this.newsList; }
            set
            {
                if (this.newsList != value)
                {
                    this.newsList = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(NewsList)));
                }
            }
        }
        #endregion

        #region Atributes
        bool isRefreshing;

        /// <summary>
        /// Set true at the start of every LoadNews pass and set back to false only when stored news
        /// are found. On the empty-store paths it stays true while the page is replaced.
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
        /// <summary>
        /// LoadNews is async void, so it runs synchronously only up to its first await, and the
        /// constructor then returns before any news are loaded.
        /// </summary>
        public NewsViewModel()
        {
            this.apiService = new ApiService();
            this.dataService = new DataService();
            this.dialogService = new DialogService();
            this.newsWebServices = new NewsWebServices();
            this.LoadNews();
        }

        async void LoadNews()
        {
            this.IsRefreshing = true;
            List<NewsModel> myNews = null; 

            // The connection result is used only when the store is empty, where it picks which of
            // the two messages is shown.
            var connection = await this.apiService.CheckConnection();
            // While SyncNews is true, the method starts itself again every half second and
            // re-checks the connection on each pass. It stops once the flag turns false.
            if (Helpers.Settings.SyncNews == true)
            {
                if (!IsRefreshing)
                {
                    IsRefreshing = true;
                }
                await System.Threading.Tasks.Task.Delay(500);
                 LoadNews();
                return;
            }
            else
            {
                if (!IsRefreshing)
                {
                    IsRefreshing = true;
                }
                // This branch reads news only from the local store; no web service is called here.
                myNews = this.dataService.Get<NewsModel>(false);
                if (myNews.Count > 0)
                {
                    this.NewsList = new ObservableCollection<NewsModel>(myNews);
                    this.IsRefreshing = false;
                    return;
                }
                else
                {
                    // Both outcomes show a dialog and then navigate to MasterPage; only the
                    // message text depends on whether CheckConnection reported success.
                    if(connection.IsSuccess == true)
                    {
                        await this.dialogService.ShowMessage("Información", "No se han cargado datos previos, Por favor intente más tarde.");
                        // Replacing MainPage discards the page bound to this view model, so no
                        // further state here is shown after this point.
                        Application.Current.MainPage = new MasterPage();
                        return;
                    }
                    else
                    {
                        await this.dialogService.ShowMessage("Error", "No se han cargado datos previos y no hay conexión a internet. Por favor intente más tarde.");
                        Application.Current.MainPage = new MasterPage();
                        return;
                    }
                  
                }
               

            }
        }

        /// <summary>
        /// Each read returns a new RelayCommand wrapping LoadNews, so a refresh reruns the whole
        /// load, including the wait while SyncNews is set.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return new RelayCommand(LoadNews);
            }
        }
    }
}
