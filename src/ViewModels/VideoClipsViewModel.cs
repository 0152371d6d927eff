/*
 * Loads the event's video clips from the web service when a connection is available, and opens the
 * chosen clip's URL outside the app. Loading starts from the constructor without being awaited.
 * When offline, the list stays empty and no message is shown.
 */
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using MelbeTor.WebServices;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class VideoClipsViewModel : ObservableBaseObject
    {
        private ApiService apiService;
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
        public ObservableCollection<VideoClipsModel> ListVideoClips { get; set; }
        private VideoClipsModel _SelectedVideo;
        public VideoClipsModel SelectedVideo
        {
            set
            {
                _SelectedVideo = value;
                OnPropertyChanged("SelectedVideo");
                // IsBusy is set and cleared around Device.OpenUri within this one setter. A Url
                // that is not a valid absolute URI makes the Uri constructor throw.
                if (_SelectedVideo != null)
                {
                    IsBusy = true;
                    Device.OpenUri(new Uri(_SelectedVideo.Url));
                    IsBusy = false;
                }
            }
        }

        public VideoClipsViewModel()
        {
            apiService = new ApiService();
            ListVideoClips = new ObservableCollection<VideoClipsModel>();
            LoadVideoclips();
        }

        private async void LoadVideoclips()
        {
            try
            {
                IsBusy = true;
                var connection = await apiService.CheckConnection();
                if (connection.IsSuccess)
                {
                    var _webServices = new VideoClipsWebServices();
                    // Passes the event code stored in Settings to the service call.
                    var _listVideoClips = await _webServices.GetAllVideoClips(Helpers.Settings.EventCode);
                    foreach (var item in _listVideoClips)
                    {
                        // Clips are appended without clearing the collection; this class loads
                        // only once, from the constructor.
                        ListVideoClips.Add(item);
                    }
                }
                IsBusy = false;
            }
            catch (Exception)
            {
                IsBusy = false;
            }
        }
    }
}
