/*
 * Lists the agenda days from local storage, sorted by their ListOrder value. Tapping a day opens
 * the location page for that day's description. Loading happens synchronously in the constructor,
 * so the list is complete when construction returns.
 */
namespace MelbeTor.ViewModels
{
    using Helpers;
    using INotifyProperty;
    using Models;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using WebServices;
    using Xamarin.Forms;
    using MelbeTor.Views;
    /// <summary>
    /// Clase que controla la vista de los dias de la agenda
    /// </summary>
    public class ScheduleDayViewModel : ObservableBaseObject
    {
        #region attributtes
        private bool isRefreshing;
        private DayModel _SelectedDay;
        private string _LocationTitle; 


        /// <summary>
        /// Gets and sets property of days.
        /// </summary>
        public ObservableCollection<DayModel> ListDay { get; set; }

        #endregion
        #region Propierties

        /// <summary>
        /// Write-only: each non-null value pushes a ScheduleLocationPage built from the day's
        /// Description, while null only raises the notice.
        /// </summary>
        public DayModel SelectedDay
        {
            set
            {
                _SelectedDay = value;
                OnPropertyChanged("SelectedDay");
                if (_SelectedDay != null)
                    App.Navigator.PushAsync(new ScheduleLocationPage(_SelectedDay.Description));
            }
        }
        public string LocationTitle
        {
            get { return _LocationTitle; }
            set
            {
                _LocationTitle = value;
                OnPropertyChanged("LocationTitle");
            }
        }
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                // Notifies only on an actual change, so the repeated false assignments in LoadDays
                // raise at most one notice.
                if (isRefreshing != value)
                {
                    isRefreshing = value;
                    OnPropertyChanged("IsRefreshing");
                }
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Carga las propiedas o inicializa la lista asocianda de los dias
        /// </summary>
        public ScheduleDayViewModel()
        {
            ListDay = new ObservableCollection<DayModel>();
            LoadDays();
        }

        #endregion
        #region Methods

        /// <summary>
        /// metodo para la carga de los dias
        /// </summary>
        private void LoadDays()
        {
            try
            {
                // Raises the refresh indicator for the duration of the read; both the empty branch
                // and finally clear it.
                this.IsRefreshing = true;
                ScheduleWebServices scheduleWebServices = new ScheduleWebServices();
                Services.DataService dataService = new Services.DataService();
                List<DayModel>  listDay = dataService.Get<DayModel>(false);
                // An empty table leaves ListDay empty, with no message to the user.
                if (listDay.Count>0)
                {
                    // Sorts ascending, so days with ListOrder 3, 1, 2 appear as 1, 2, 3. Days with
                    // equal values keep their stored relative order, because OrderBy is stable.
                    foreach (var item in listDay.OrderBy(p => p.ListOrder).ToList())
                    {
                        ListDay.Add(item);
                    }
                }
                else
                {
                    this.IsRefreshing = false;
                }
            }
            catch (Exception)
            {
                // A failure keeps whatever days were already added before the exception.
                this.IsRefreshing = false;
            }
            finally
            {
                this.IsRefreshing = false;
            }
        }


        #endregion
    }
}
