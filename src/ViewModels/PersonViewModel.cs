/*
 * Supplies the participant list. It shows the people cached in local SQLite storage, and when none
 * are cached it downloads them through the web service value of the first stored event. Tapping a
 * person pushes that participant's detail page. Loading starts in the constructor and continues
 * asynchronously.
 */
namespace MelbeTor.ViewModels
{
    using GalaSoft.MvvmLight.Command;
    using Helpers;
    using INotifyProperty;
    using Models;
    using SQLiteData;
    using MelbeTor.Views;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using WebServices;
    using Xamarin.Forms;
    public class PersonViewModel : ObservableBaseObject
    {
        #region Attribute
        private bool Busy;
        private PersonModel _SelectedPerson;
        #endregion

        #region Propierties

        public bool IsBusy
        {
            get { return Busy; }
            set { Busy = value; OnPropertyChanged("IsBusy"); }
        }

        /// <summary>
        /// Write-only: each non-null value pushes a participant detail page, while null only raises
        /// a notice.
        /// </summary>
        public PersonModel SelectedPerson
        {
            set
            {
                _SelectedPerson = value;
                OnPropertyChanged("SelectedConferencist");
                if (_SelectedPerson != null)
                    App.Navigator.PushAsync(new DetailsParticipantPage(_SelectedPerson));
            }
        }

        public ObservableCollection<PersonModel> ListPerson { get; set; }
        #endregion

        #region Constructor
        public PersonViewModel()
        {
            ListPerson = new ObservableCollection<PersonModel>();
            this.LoadPerson();
        }
        #endregion


        #region Metthod

        /// <summary>
        /// Runs as async void from the constructor, so the constructor returns before any download
        /// finishes and nothing can await it; every exception is caught inside.
        /// </summary>
        private async void LoadPerson()
        {
            try
            {
                this.IsBusy = true;
                SQLitePerson sqLite = new SQLitePerson();
                List<PersonModel> ItemReceived = sqLite.GetPerson();

                // Cached people take priority; the web service is consulted only when the local
                // table is empty.
                if (ItemReceived.Count > 0)
                {
                    // Replaces the collection instead of filling it; the property raises no change
                    // notice, which is fine here since this runs before the page binds.
                    ListPerson = new ObservableCollection<PersonModel>(ItemReceived);
                }
                else
                {
                    SQLiteEvent sQLiteEvent = new SQLiteEvent();
                    List<EventModel> ListEvent = sQLiteEvent.GetEvent();
                    if (ListEvent.Count > 0)
                    {
                        // Only the first stored event is used, and its PersonWebService value is
                        // what GetAllPerson receives.
                        EventModel itemEvent = ListEvent.FirstOrDefault();
                        PersonServices personServices = new PersonServices();
                        List<PersonModel> _ListPerson = await personServices.GetAllPerson(itemEvent.PersonWebService);
                        ListPerson = new ObservableCollection<PersonModel>(_ListPerson);
                        // This notice is needed because the download finishes after construction,
                        // once the first, empty collection is already exposed, and ListPerson
                        // itself raises no notice.
                        OnPropertyChanged("ListPerson");
                    }
                    else
                    {
                        // Reached when neither people nor events are stored locally, which leaves
                        // the list empty.
                        await Application.Current.MainPage.DisplayAlert(Lenguages.Title, "No se cargaron datos", Lenguages.Accept);
                    }
                }
            }
            catch (Exception)
            {
                // A failed download leaves the list empty; finally clears IsBusy.
            }
            finally
            {
                this.IsBusy = false;
            }
        }
        #endregion


    }
}
