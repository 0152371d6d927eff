/*
 * Edits the logged-in person's profile. The constructor starts LoadPerson, which asks the login
 * web service for the person with Settings.PersonId and falls back to the first stored Person when
 * the call throws or returns null. With neither, it shows an error and replaces the main page with
 * MasterPage. The loaded object is kept in a field and its values are copied into the five bound
 * properties. Save writes those properties back onto the same object, sends it to the server, and
 * rewrites the stored row only when the server reports success.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using MelbeTor.Helpers;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using MelbeTor.Services;
using MelbeTor.Views;
using MelbeTor.WebServices;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    /// <summary>
    /// The logged-in person's data: read from the server, or the row stored at login when that
    /// fails; saving sends it back to the server and keeps it as the stored row.
    /// </summary>
    public class MyProfileViewModel : ObservableBaseObject
    {
        private DataService dataService;
        private DialogService dialogService;
        /// <summary>
        /// LoadPerson sets this object. Save writes the edited values onto it before sending it.
        /// </summary>
        private Person person;
        private string names;
        private string surnames;
        private string email;
        private string phone;
        private string company;
        private bool isBusy;

        public MyProfileViewModel()
        {
            dataService = new DataService();
            dialogService = new DialogService();
            LoadPerson();
        }

        public string Names { get { return names; } set { names = value; OnPropertyChanged("Names"); } }
        public string Surnames { get { return surnames; } set { surnames = value; OnPropertyChanged("Surnames"); } }
        public string Email { get { return email; } set { email = value; OnPropertyChanged("Email"); } }
        public string Phone { get { return phone; } set { phone = value; OnPropertyChanged("Phone"); } }
        public string Company { get { return company; } set { company = value; OnPropertyChanged("Company"); } }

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

        private async void LoadPerson()
        {
            IsBusy = true;
            try
            {
                person = await new LoginWebServices().GetPersonById(Settings.PersonId, Settings.EventCode);
            }
            catch (Exception)
            {
                // A failed request is handled like a missing person, so the stored fallback below
                // applies.
                person = null;
            }
            IsBusy = false;

            person = person ?? dataService.First<Person>(false);
            if (person == null)
            {
                await dialogService.ShowMessage("Error", "No se han cargado sus datos. Inicie sesion e intente de nuevo.");
                Application.Current.MainPage = new MasterPage();
                return;
            }

            Names = person.Names;
            Surnames = person.Surnames;
            Email = person.Email;
            Phone = person.Phone;
            Company = person.Company;
        }

        private async void Save()
        {
            // Only the email is validated; the other fields may be left empty.
            if (string.IsNullOrEmpty(Email) || !RegexUtilities.IsValidEmail(Email))
            {
                await dialogService.ShowMessage("Información", "Debe ingresar un correo valido.");
                return;
            }

            // The edits are applied before the request. The stored row is rewritten only after the
            // server reports success.
            person.Names = Names;
            person.Surnames = Surnames;
            person.Email = Email;
            person.Phone = Phone;
            person.Company = Company;

            Response response;
            IsBusy = true;
            try
            {
                response = await new LoginWebServices().UpdatePerson(person, Settings.EventCode);
            }
            catch (Exception)
            {
                IsBusy = false;
                await dialogService.ShowMessage("Información", "No se pudieron guardar sus datos. Verifica la conexión a internet y intenta de nuevo.");
                return;
            }
            IsBusy = false;

            // When the server refuses the change, its own message is shown and the local save is
            // skipped.
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Información", response.Message);
                return;
            }

            dataService.DeleteAllAndInsert(person);
            await dialogService.ShowMessage("Información", "Sus datos fueron actualizados con exito");
        }
    }
}
