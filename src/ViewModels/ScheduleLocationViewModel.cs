/*
 * Builds a list with one schedule entry per location for a given day from locally stored
 * schedules, and opens a schedule page when the user picks one. The constructor sets both titles
 * and then loads the list synchronously, so the collection is already filled when the view binds
 * to it. Picking an entry passes its location description, the fixed value 2 and the day title to
 * SchedulePage.
 */
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using MelbeTor.Services;
using MelbeTor.Views;
using MelbeTor.WebServices;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class ScheduleLocationViewModel : ObservableBaseObject
    {
        /// <summary>
        /// Holds the first schedule of each location group; it is filled once from the constructor
        /// and never cleared here.
        /// </summary>
        public ObservableCollection<ScheduleModel> ListLoCationBySchedules { get; set; }

        public ScheduleModel SelectedLocation
        {
            set
            {
                _SelectedLocation = value;
                OnPropertyChanged("SelectedLocation");
                // A null selection only raises the change and does not navigate.
                if (_SelectedLocation != null) { App.Navigator.PushAsync(new SchedulePage(_SelectedLocation.LocationDescription, 2, this.Title)); }
            }
        }
        string _LocationTitle;
        public string LocationTitle { get { return _LocationTitle; } set { _LocationTitle = value; OnPropertyChanged("LocationTitle"); } }
        string _Title;
        public string Title { get { return _Title; } set { _Title = value; OnPropertyChanged("Title"); } }
        bool isRefreshing;
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                if (isRefreshing != value)
                {
                    isRefreshing = value;
                    OnPropertyChanged("IsRefreshing");
                }
            }
        }
        public ScheduleLocationViewModel(string dayDescription)
        {
            ListLoCationBySchedules = new ObservableCollection<ScheduleModel>();
            // With dayDescription "Lunes" the heading becomes "AGENDA Lunes", while Title keeps
            // the bare day to hand on to the next page.
            LocationTitle = "AGENDA "+ dayDescription;
            this.Title = dayDescription;
            LoadLocatiosByScheduls(dayDescription);
        }

        private void LoadLocatiosByScheduls(string dayDescription)
        {
            try
            {
                this.IsRefreshing = true;
                var _Service = new ScheduleWebServices();
                var _DataService = new DataService();
                // Reads the schedules cached by the local data service; no network call is made
                // here.
                var source = _DataService.Get<ScheduleModel>(false);
                if (source.Count > 0)
                {
                    // Day matching ignores surrounding spaces and case, so " lunes" matches "LUNES
                    // ". Sorting before grouping keeps the groups in location order: schedules at
                    // B, A, A become groups [A, A] and [B], and the loop adds one entry for A,
                    // then one for B.
                    var _ListGroupByDayHotel = source.FindAll(p => p.DayDescription.Trim().ToUpper().Equals(dayDescription.Trim().ToUpper()
                    )).OrderBy(p => p.LocationDescription).GroupBy(p => p.LocationDescription).Select(grp => grp.ToList()).ToList();
                    foreach (var item in _ListGroupByDayHotel)
                    {
                        ListLoCationBySchedules.Add(item.FirstOrDefault());
                    }

                }
                else
                {
                    IsRefreshing = false;
                }
            }
            catch (Exception ex)
            {
                IsRefreshing = false;
            }
            finally
            {
                // IsRefreshing ends false on every path, including an empty cache and an error.
                this.IsRefreshing = false;
            }
        }
        ScheduleModel _SelectedLocation;
    }
}
