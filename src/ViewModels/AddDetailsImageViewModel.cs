using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using MelbeTor.Helpers;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using MelbeTor.Services;
using MelbeTor.Views;
using MelbeTor.WebServices;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    /// <summary>
    /// Sends a picked photo with its title and description to the event's gallery.
    /// </summary>
    public class AddDetailsImageViewModel : ObservableBaseObject
    {
        /// <summary>
        /// Kept so Save can read the photo bytes; the page itself only shows Image.
        /// </summary>
        private MediaFile file;
        private DialogService dialogService;
        private bool isBusy;

        public AddDetailsImageViewModel(ImageSource imageSource, MediaFile file)
        {
            Image = imageSource;
            this.file = file;
            dialogService = new DialogService();
        }

        public ImageSource Image { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }

        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        public ICommand SaveCommand { get { return new RelayCommand(Save); } }

        /// <summary>
        /// The photo is sent in the name of the signed-in person; without one the user is offered
        /// the login page, which comes back here.
        /// </summary>
        private async void Save()
        {
            // PersonId is parsed with int.Parse below, so an empty value has to stop here.
            if (string.IsNullOrEmpty(Settings.PersonId))
            {
                var answer = await Application.Current.MainPage.DisplayAlert(Lenguages.Title, "Para realizar esta acción debe iniciar sesion primero", "Iniciar sesion", "Cancelar");
                if (answer)
                {
                    await App.Navigator.PushAsync(new Login2Page("MasterPage", "MasterPage"));
                }
                // Saving does not continue after login; the user has to tap Save again.
                return;
            }

            Response response;
            IsBusy = true;
            try
            {
                // ReadFully puts the whole photo in the request. A non-numeric PersonId throws
                // FormatException, which lands in the catch below.
                var photo = new GalleryModel
                {
                    Photo = FilesHelper.ReadFully(file.GetStream()),
                    PersonId = int.Parse(Settings.PersonId),
                    Visible = true,
                    Title = Title,
                    Description = Description,
                };
                response = await new GalleryWebServices().AddGallery(photo, Settings.EventCode);
            }
            catch (Exception)
            {
                // Busy is cleared before the alert, so the indicator stops while the message is
                // up.
                IsBusy = false;
                await dialogService.ShowMessage(Lenguages.Title, "No se pudo enviar la foto. Verifica la conexión a internet y intenta de nuevo.");
                return;
            }
            IsBusy = false;

            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage(Lenguages.Title, response.Message);
                return;
            }

            await dialogService.ShowMessage(Lenguages.Title, "Su foto fue publicada con exito");
            // Reloads the last gallery view model so the new photo appears. If none exists yet,
            // GetInstance builds one, and that one loads on construction.
            GalleryViewModel.GetInstance().LoadGallery();
            await App.Navigator.PopAsync();
        }
    }
}
