/*
 * Loads the event's social media links from the web service when the device is online, and opens a
 * detail page for the link the user picks. The constructor starts LoadData without awaiting it, so
 * the collection fills after the view has bound to it. The ObservableCollection tells the view
 * about each item as it is added. When offline, a message is shown and the list stays empty.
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
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class SocialMediaViewModel : ObservableBaseObject
    {
        public ObservableCollection<SocialMediaModel> ListSocialMedia { get; set; }
        private SocialMediaModel _SelectedSocialMedia;
        public SocialMediaModel SelectedSocialMedia
        {
            set
            {
                _SelectedSocialMedia = value;
                OnPropertyChanged("SelectedSocialMedia");
                // The detail page gets the link's URL and name; a null selection does not
                // navigate.
                if (_SelectedSocialMedia != null) { App.Navigator.PushAsync(new DetailsSocialMediaPage(_SelectedSocialMedia.Url, _SelectedSocialMedia.Name)); }

            }
        }
        string _LocationTitle;
        public string LocationTitle { get { return _LocationTitle; } set { _LocationTitle = value; OnPropertyChanged("LocationTitle"); } }
        bool isRefreshing;
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                if (isRefreshing != value)
                {
                    isRefreshing = value;
                    OnPropertyChanged("IsRefreshing");
                }
            }
        }
        private ApiService apiService;
        private DialogService dialogService;

        public SocialMediaViewModel()
        {
            ListSocialMedia = new ObservableCollection<SocialMediaModel>();

            apiService = new ApiService();
            dialogService = new DialogService();
            LoadData();
        }

        private async void LoadData()
        {
            try
            {
                IsRefreshing = true;
                var _socialMediaWebServices = new SocialMediaWebServices();
                var dataService = new DataService();
                // Connectivity is checked first, and only a successful check reaches the web
                // service.
                var connection = await apiService.CheckConnection();
                var _listSocialMedia = new List<SocialMediaModel>();
                if (connection.IsSuccess)
                {
                    // Items are added to the bound collection one by one rather than replacing it.
                    // The ListSocialMedia setter raises no change notification, so a new instance
                    // would not reach the view.
                    _listSocialMedia = await _socialMediaWebServices.GetAllSocialMedia(Settings.EventCode);
                    foreach (var item in _listSocialMedia)
                    {
                        ListSocialMedia.Add(item);
                    }
                }
                else
                {
                    await dialogService.ShowMessage("Información", "Este modulo requiere conexion a internet, verifique e ingrese nuevamente");
                }

            }
            catch (Exception ex)
            {
                this.IsRefreshing = false;
            }
            finally
            {
                // The finally block clears IsRefreshing after a success, the offline message or an
                // error alike.
                this.IsRefreshing = false;
            }
        }
    }
}
