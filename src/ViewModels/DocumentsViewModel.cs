/*
 * Loads the event's document list once, when the view model is built. The constructor starts
 * LoadDocuments without waiting; it checks connectivity through ApiService, then either appends
 * every document returned for Settings.EventCode to ListDocuments or shows an offline message.
 * SelectedDocument has only a setter and works as an action: assigning a document opens its Url.
 */
using MelbeTor.Helpers;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using MelbeTor.Services;
using MelbeTor.WebServices;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    /// <summary>
    /// The event's documents, fetched from the web service each time (online only). Opening one
    /// hands its Url to the device's browser.
    /// </summary>
    public class DocumentsViewModel : ObservableBaseObject
    {
        private ApiService apiService;
        private DialogService dialogService;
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
        public ObservableCollection<DocumentsModel> ListDocuments { get; set; }
        private DocumentsModel _SelectedDocument;
        public DocumentsModel SelectedDocument
        {
            set
            {
                _SelectedDocument = value;
                OnPropertyChanged("SelectedDocument");
                // A null value, such as a cleared selection, opens nothing.
                if (_SelectedDocument != null) { Device.OpenUri(new Uri(_SelectedDocument.Url)); }
            }
        }

        public DocumentsViewModel()
        {
            ListDocuments = new ObservableCollection<DocumentsModel>();
            apiService = new ApiService();
            dialogService = new DialogService();
            // Not awaited, so the list starts empty and fills when the request completes.
            LoadDocuments();
        }

        private async void LoadDocuments()
        {
            try
            {
                // IsBusy is set before the connection check and reset in finally. It therefore
                // covers the offline message and any caught failure as well.
                IsBusy = true;
                var connection = await apiService.CheckConnection();
                if (connection.IsSuccess)
                {
                    var _documentsWebServices = new DocumentsWebServices();
                    var _listDocuments = await _documentsWebServices.GetAllDocuments(Settings.EventCode);
                    foreach (var item in _listDocuments)
                    {
                        ListDocuments.Add(item);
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
