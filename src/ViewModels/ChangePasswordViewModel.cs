using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using MelbeTor.Helpers;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using MelbeTor.Services;
using MelbeTor.WebServices;

namespace MelbeTor.ViewModels
{
    /// <summary>
    /// Changes the logged-in person's password on the server; the new one is asked twice.
    /// </summary>
    public class ChangePasswordViewModel : ObservableBaseObject
    {
        private DialogService dialogService;
        private bool isBusy;

        public ChangePasswordViewModel()
        {
            dialogService = new DialogService();
        }

        public string CurrentPassword { get; set; }
        public string NewPassword { get; set; }
        public string ConfirmPassword { get; set; }

        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        public ICommand ChangePasswordCommand { get { return new RelayCommand(ChangePassword); } }

        /// <summary>
        /// Both checks run before any server call. A network exception gets its own message, and a
        /// server refusal shows the server's text.
        /// </summary>
        private async void ChangePassword()
        {
            // ConfirmPassword is not checked for empty here. The next check still catches it,
            // since it must equal a non-empty NewPassword.
            if (string.IsNullOrEmpty(CurrentPassword) || string.IsNullOrEmpty(NewPassword))
            {
                await dialogService.ShowMessage("Información", "Debe ingresar la contraseña actual y la nueva.");
                return;
            }

            // Ordinal, case-sensitive comparison.
            if (NewPassword != ConfirmPassword)
            {
                await dialogService.ShowMessage("Información", "La nueva contraseña y su confirmación no coinciden.");
                return;
            }

            Response response;
            IsBusy = true;
            try
            {
                response = await new LoginWebServices().ChangePassword(Settings.PersonId, CurrentPassword, NewPassword, Settings.EventCode);
            }
            catch (Exception)
            {
                // Busy is cleared before the alert, so the indicator stops during the message.
                IsBusy = false;
                await dialogService.ShowMessage("Información", "No se pudo cambiar la contraseña. Verifica la conexión a internet y intenta de nuevo.");
                return;
            }
            IsBusy = false;

            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Información", response.Message);
                return;
            }

            await dialogService.ShowMessage("Información", "Su contraseña fue actualizada con exito");
        }
    }
}
