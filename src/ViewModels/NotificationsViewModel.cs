/*
 * Loads the event's notifications once, when the view model is built. The constructor starts
 * LoadNotifications without waiting; it checks connectivity through ApiService, then either
 * appends every notification returned for Settings.EventCode or shows an offline message. Nothing
 * is read from local storage, so offline the list stays empty.
 */
using System;
using System.Collections.ObjectModel;
using MelbeTor.Helpers;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using MelbeTor.Services;
using MelbeTor.WebServices;

namespace MelbeTor.ViewModels
{
    /// <summary>
    /// The event's notifications, read from the server each time the page is built.
    /// </summary>
    public class NotificationsViewModel : ObservableBaseObject
    {
        private ApiService apiService;
        private DialogService dialogService;
        private bool isBusy;

        public NotificationsViewModel()
        {
            apiService = new ApiService();
            dialogService = new DialogService();
            ListNotifications = new ObservableCollection<Notification>();
            LoadNotifications();
        }

        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        public ObservableCollection<Notification> ListNotifications { get; set; }

        private async void LoadNotifications()
        {
            try
            {
                // IsBusy covers the check, the request and the offline message. It is reset in
                // finally even when an exception is caught.
                IsBusy = true;
                var connection = await apiService.CheckConnection();
                if (connection.IsSuccess)
                {
                    var notifications = await new NotificationsWebServices().GetAllNotification(Settings.EventCode);
                    // Appended without clearing. The list is new and this method runs only from
                    // the constructor, so each notification appears once.
                    foreach (var item in notifications)
                    {
                        ListNotifications.Add(item);
                    }
                }
                else
                {
                    await dialogService.ShowMessage("Información", "Este modulo requiere conexion a internet, verifique e ingrese nuevamente");
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
