/*
 * Builds the user's personal agenda from local storage. At construction it reads the saved entries
 * and the full schedule records, orders the entries by start date and then by start hour, and
 * fills Scheduls with the matching schedule records in that order. Selecting an item pushes its
 * detail page. A static instance is kept so other code can reach the same view model through
 * GetInstance.
 */
namespace MelbeTor.ViewModels
{
    using GalaSoft.MvvmLight.Command;
    using Helpers;
    using INotifyProperty;
    using Models;
    using Services;
    using SQLiteData;
    using MelbeTor.Views;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Xamarin.Forms;
    public class MyScheduleViewModel : ObservableBaseObject
    {
        #region Attribute
        private ObservableCollection<ScheduleModel> _Scheduls;
        private ScheduleModel _SelectedSchedule;
        private bool Busy;

        #endregion


        #region Propierties
        public ObservableCollection<ScheduleModel> Scheduls
        {
            get { return _Scheduls; }
            set
            {
                _Scheduls = value;
                OnPropertyChanged("Scheduls");
            }
        }

        /// <summary>
        /// Write-only: the bound list sets it on tap, and each non-null value pushes a new detail
        /// page for that schedule, while null only raises the change notice.
        /// </summary>
        public ScheduleModel SelectedSchedule
        {
            set
            {
                _SelectedSchedule = value;
                OnPropertyChanged("SelectedSchedule");
                if (_SelectedSchedule != null)
                    App.Navigator.PushAsync(new DetailsSchedulePage(_SelectedSchedule));
            }
        }

        public bool IsBusy
        {
            get { return Busy; }
            set { Busy = value; OnPropertyChanged("IsBusy"); }
        }

        #endregion

        #region Constructor
        public MyScheduleViewModel()
        {
            // The object records itself before loading, so GetInstance returns it from then on.
            // Calling GetInstance while none exists builds one, and that new object is stored the
            // same way.
            instance = this;
            Scheduls = new ObservableCollection<ScheduleModel>();
            this.LoadMySchedule();
        }
        #endregion

        #region Instance
        private static MyScheduleViewModel instance;

        public static MyScheduleViewModel GetInstance()
        {
            if (instance == null)
            {
                return new MyScheduleViewModel();
            }
            else { return instance; }
        }
        #endregion

        #region Metthods

        private void LoadMySchedule()
        {
            try
            {
                // Sets the field, not IsBusy, so no change notice goes out at the start; only the
                // reset in finally notifies.
                this.Busy = true;
                DataService dataService = new DataService();
                List<MyScheduleModel> ListMySchedule = dataService.Get<MyScheduleModel>(false);
                List<ScheduleModel> ListSchedule = dataService.Get<ScheduleModel>(false);
                // If either list is empty, nothing is added and Scheduls stays empty.
                if (ListMySchedule.Count > 0 && ListSchedule.Count > 0)
                {
                    foreach (var item in ListMySchedule.OrderBy(p => p.StartingDate).ThenBy(p => p.StartingHour).ToList())
                    {
                        // Joins on ScheduleId: an entry with no matching schedule is skipped, and
                        // a duplicated id yields the first match. For example, entries ordered as
                        // ids 5 then 2 put schedule 5 first, whatever that schedule's own fields
                        // hold.
                        ScheduleModel itemSchdleSelected = ListSchedule.FindAll(p => p.ScheduleId == item.ScheduleId).FirstOrDefault();

                        if (itemSchdleSelected != null)
                        {
                            Scheduls.Add(itemSchdleSelected);
                        }
                    }
                }
            }
            catch (Exception)
            {
                this.IsBusy = false;
            }
            finally
            {
                this.IsBusy = false;
            }
        }
        #endregion

    }
}
