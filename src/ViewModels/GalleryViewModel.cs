/*
 * Fills two bound photo lists. ListGallery takes every photo, and ListMyGallery takes only those
 * whose PersonId matches Settings.PersonId. LoadGallery runs from the constructor and is public so
 * it can run again; each run clears both lists and refills them from the web service when online,
 * or from the local store when not. Every constructor overwrites the static instance, so
 * GetInstance returns the newest view model, or builds one that then becomes the instance.
 * AddPhotoCommand gets a picture from the camera or the library and pushes AddDetailsImagePage
 * with it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using MelbeTor.Helpers;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using MelbeTor.Services;
using MelbeTor.Views;
using MelbeTor.WebServices;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    /// <summary>
    /// The event's photos (all, and the logged-in person's) for the gallery tabs. The last
    /// constructed instance is the one GetInstance returns.
    /// </summary>
    public class GalleryViewModel : ObservableBaseObject
    {
        static GalleryViewModel instance;
        private ApiService apiService;
        private DataService dataService;
        private bool isBusy;

        public GalleryViewModel()
        {
            instance = this;
            apiService = new ApiService();
            dataService = new DataService();
            ListGallery = new ObservableCollection<GalleryModel>();
            ListMyGallery = new ObservableCollection<GalleryModel>();
            LoadGallery();
        }

        public static GalleryViewModel GetInstance()
        {
            return instance ?? new GalleryViewModel();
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

        public ObservableCollection<GalleryModel> ListGallery { get; set; }
        public ObservableCollection<GalleryModel> ListMyGallery { get; set; }
        /// <summary>
        /// A new RelayCommand is created each time this property is read.
        /// </summary>
        public ICommand AddPhotoCommand { get { return new RelayCommand(AddPhoto); } }

        /// <summary>
        /// Downloads the photos when online; offline it shows the stored ones.
        /// </summary>
        public async void LoadGallery()
        {
            try
            {
                IsBusy = true;
                List<GalleryModel> gallery;
                var connection = await apiService.CheckConnection();
                if (connection.IsSuccess)
                {
                    gallery = await new GalleryWebServices().GetAllGallery(Settings.EventCode);
                }
                else
                {
                    gallery = dataService.Get<GalleryModel>(false);
                }

                // Clearing both lists first keeps a reload from duplicating entries. If the fetch
                // throws before this point, the lists keep their previous contents.
                ListGallery.Clear();
                ListMyGallery.Clear();
                foreach (var item in gallery)
                {
                    ListGallery.Add(item);
                    // Compared as text because Settings.PersonId is a string; for example,
                    // PersonId 17 matches the setting "17".
                    if (item.PersonId.ToString() == Settings.PersonId)
                    {
                        ListMyGallery.Add(item);
                    }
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

        /// <summary>
        /// Asks where the photo comes from, then opens the page that takes its title and
        /// description.
        /// </summary>
        private async void AddPhoto()
        {
            await CrossMedia.Current.Initialize();
            // Returns the tapped button's text, or the cancel text. Only the two option strings
            // below are acted on, so cancelling leaves file null and nothing is pushed.
            var source = await Application.Current.MainPage.DisplayActionSheet(Lenguages.SourceImageQuestion, Lenguages.Cancel, null, "Cámara", "Galería");

            MediaFile file = null;
            // Each source must also be reported as supported by the media plugin. If it is not,
            // file stays null and no message is shown.
            if (source == "Cámara" && CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported)
            {
                file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions { Directory = "Gallery", Name = "photo.jpg" });
            }
            else if (source == "Galería" && CrossMedia.Current.IsPickPhotoSupported)
            {
                file = await CrossMedia.Current.PickPhotoAsync();
            }

            if (file != null)
            {
                // The factory calls file.GetStream() each time the image source is read. The
                // MediaFile itself is passed along as well, so the next page has the file and not
                // only the preview.
                var imageSource = ImageSource.FromStream(() => file.GetStream());
                await App.Navigator.PushAsync(new AddDetailsImagePage(imageSource, file));
            }
        }
    }
}
