/*
 * Loads the schedule entries for one day, or for one location and day, into a bindable collection,
 * and picks the agenda icon from locally stored icons. The constructor chooses the load path from
 * tipo: 1 queries the web service when connected and falls back to the local store offline, 2
 * reads only the local store, and any other value leaves the list empty. Both loaders raise IsBusy
 * while running and clear it in finally. Setting SelectedSchedule pushes a detail page for that
 * entry onto App.Navigator.
 */
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using MelbeTor.Helpers;
using MelbeTor.Models;
using MelbeTor.Services;
using MelbeTor.Views;
using MelbeTor.WebServices;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using static Xamarin.Forms.Grid;

namespace MelbeTor.ViewModels
{
    public class ScheduleViewModel : INotifyPropertyChanged
    {
        bool Busy;
     
        ObservableCollection<ScheduleModel> _Scheduls;
        ImageSource _IconAgenda;
     
        public bool IsBusy
        {
            get { return Busy; }
            set
            {
                Busy = value;
                OnPropertyChanged("IsBusy");
            }
        }      

        public ObservableCollection<ScheduleModel> Scheduls
        {
            get { return _Scheduls; }
            set
            {
                _Scheduls = value;
                OnPropertyChanged("Scheduls");
            }
        }

        public ImageSource IconAgenda
        {
            get { return _IconAgenda; }
            set
            {
                _IconAgenda = value;
                OnPropertyChanged("IconAgenda");
            }
        }

        /// <summary>
        /// Filter is a day description when tipo is 1 and a location description when tipo is 2;
        /// dayFilter is only read when tipo is 2.
        /// </summary>
        public ScheduleViewModel(string Filter, int tipo, string dayFilter="")
        {
            this.Scheduls = new ObservableCollection<ScheduleModel>();          

            // RunSync drives the asynchronous loader from this synchronous constructor; the
            // location loader is already synchronous and is called directly.
            if (tipo == 1)
                AsyncHelpers.RunSync(() => LoadScheduls(Filter));
            else if (tipo == 2)
                LoadSchedulsByLocation(Filter, dayFilter);            

            var dataServices = new DataService();
            var GeneralIcons = dataServices.Get<GeneralIconsModel>(false);
            if (GeneralIcons.Count > 0)
            {
                try
                {
                    // Icon names are trimmed before an exact, case-sensitive comparison with
                    // IconoAgenda. If none match, FirstOrDefault yields null, reading IconImage
                    // throws, and the empty catch leaves IconAgenda unset.
                    var IconsOfPublish = GeneralIcons.FindAll(p => p.NameIcon.Trim().Equals("IconoAgenda"));
                    IconAgenda = IconsOfPublish.FirstOrDefault().IconImage;
                }catch(Exception)
                {

                }
            }
        }

        /// <summary>
        /// Reads only local ScheduleModel rows, with no network call. A row matches when both its
        /// LocationDescription and DayDescription equal the arguments after trimming and
        /// upper-casing, so " room a " matches "ROOM A"; matches are appended to the existing
        /// collection in StartingHour order.
        /// </summary>
        void LoadSchedulsByLocation(string Location, string day )
        {
            try
            {
                IsBusy = true;
                var ScheduleWebServices = new ScheduleWebServices();
                var dataServices = new DataService();
                var SchedulesOfLocation = dataServices.Get<ScheduleModel>(false);
                if (SchedulesOfLocation.Count > 0)
                {
                    var ListSchedules = SchedulesOfLocation.FindAll(p => p.LocationDescription.Trim().ToUpper().Equals(Location.Trim().ToUpper()) && p.DayDescription.Trim().ToUpper().Equals(day.Trim().ToUpper())).OrderBy(p => p.StartingHour);                           
                    foreach (var item in ListSchedules)
                    {
                        Scheduls.Add(item);
                    }
                }
                else
                {
                    IsBusy = false;
                }

            }
            catch (Exception)
            {
                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        private ScheduleModel _SelectedSchedule;
        /// <summary>
        /// Write-only property: a view binding can set it, but nothing reads it back. A null value,
        /// such as a cleared list selection, raises the change event without navigating.
        /// </summary>
        public ScheduleModel SelectedSchedule
        {
            set
            {
                _SelectedSchedule = value;
                OnPropertyChanged("SelectedSchedule");

                //Navegar al detalle de la cartelera
                if (_SelectedSchedule != null)
                    App.Navigator.PushAsync(new DetailsSchedulePage(_SelectedSchedule));
            }
        }

        /// <summary>
        /// When connected, the server list for day and Settings.EventCode replaces Scheduls in the
        /// order it is returned, with no local filter or sort. Offline, local rows whose trimmed,
        /// upper-cased DayDescription equals day are appended in StartingHour order. An empty
        /// result in either path leaves the collection unchanged.
        /// </summary>
        async Task LoadScheduls(string day)
        {
            try
            {
                IsBusy = true;
                var ScheduleWebServices = new ScheduleWebServices();
                var dataService = new DataService();
                if (CrossConnectivity.Current.IsConnected)
                {
                    var ListSchedules = new List<ScheduleModel>();
                    ListSchedules = await ScheduleWebServices.GetAllScheduleByDay(day, Settings.EventCode);
                    if (ListSchedules.Count > 0)
                    {
                        // Assigning a new collection goes through the setter, which raises
                        // Scheduls so bound lists rebind; the offline path instead adds to the
                        // existing collection.
                        Scheduls = new ObservableCollection<ScheduleModel>(ListSchedules);                       
                    }else
                        IsBusy = false;
                }
                else
                {
                    var LocalSchedulesOffline = dataService.Get<ScheduleModel>(false);
                    if(LocalSchedulesOffline.Count>0)
                    {
                        var ListSchedules = LocalSchedulesOffline.FindAll(p =>p.DayDescription.Trim().ToUpper().Equals(day.Trim().ToUpper()) ).OrderBy(p => p.StartingHour);
                        foreach (var item in ListSchedules)
                        {
                            Scheduls.Add(item);
                        }
                    }                   
                    else
                        IsBusy = false;
                }
            }
            catch (Exception)
            { IsBusy = false; }
            finally
            {
                IsBusy = false;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The setters pass explicit names, so CallerMemberName only supplies the caller's name
        /// when the method is called with no argument.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string name = "")
        {
            if (PropertyChanged == null)
                return;

            PropertyChanged.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
