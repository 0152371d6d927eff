/*
 * Backs the detail view of one session. The constructor looks for a rating already stored for this
 * ScheduleId to set CanRate and the starting RatingValue, then starts the speaker fetch without
 * waiting for it. Setting RatingValue is what records a rating: the setter writes a local row with
 * the device id as the user, clears CanRate, and posts the rating when the device is connected.
 * AddMyScheduleCommand copies the session into the local agenda table unless a row with the same
 * ScheduleId is already there.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using MelbeTor.Helpers;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using MelbeTor.Services;
using MelbeTor.WebServices;
using Plugin.Connectivity;
using Plugin.DeviceInfo;

namespace MelbeTor.ViewModels
{
    /// <summary>
    /// One session: its speakers (online), the attendee's rating, stored once, and adding it to
    /// my agenda.
    /// </summary>
    public class DetailsScheduleViewModel : ObservableBaseObject
    {
        ScheduleModel _Schedule;
        int _RatingValue;
        bool _CanRate;
        bool Busy;
        DataService dataService = new DataService();
        DialogService dialogService = new DialogService();

        public DetailsScheduleViewModel(ScheduleModel model)
        {
            Schedule = model;
            ListConferencist = new ObservableCollection<ConferencistModel>();
            AddMyScheduleCommand = new RelayCommand(AddMySchedule);

            // A session already rated on this device shows its rating and cannot be rated again.
            var calification = dataService.Get<CalificationScheduleModel>(false).FirstOrDefault(p => p.ScheduleId == model.ScheduleId);
            // CanRate goes through its property so bound controls are notified. The rating is
            // written straight to the field, so during construction the setter's notify-and-store
            // path never runs.
            CanRate = calification == null;
            _RatingValue = calification == null ? 0 : calification.Value;

            // Not awaited, so the constructor returns while the request is still running;
            // ListConferencist starts empty and fills in when the call completes.
            LoadConferencist(model.ScheduleId);
        }

        public ScheduleModel Schedule
        {
            get { return _Schedule; }
            set { _Schedule = value; OnPropertyChanged("Schedule"); }
        }

        public ObservableCollection<ConferencistModel> ListConferencist { get; set; }

        /// <summary>
        /// A rating other than 0 is stored and, when online, sent; then the session can't be rated
        /// again.
        /// </summary>
        public int RatingValue
        {
            get { return _RatingValue; }
            set
            {
                _RatingValue = value;
                OnPropertyChanged("RatingValue");

                // The CanRate check makes the first nonzero value the only one that is stored. For
                // example, choosing 4 inserts a row with Value 4 and clears CanRate, so a later
                // change to 5 only updates the displayed value.
                if (_RatingValue != 0 && CanRate)
                {
                    // The device id is used as the rating's user id, both in the stored row and in
                    // the request.
                    var userId = CrossDeviceInfo.Current.Id;
                    dataService.Insert(new CalificationScheduleModel { ScheduleId = Schedule.ScheduleId, UserId = userId, Value = _RatingValue });
                    CanRate = false;

                    // The local row is written before this check. An offline rating is therefore
                    // still kept and still blocks re-rating, but it is not sent from here.
                    if (CrossConnectivity.Current.IsConnected)
                        AddCalification(userId, Schedule.ScheduleId, _RatingValue);
                }
            }
        }

        public bool CanRate
        {
            get { return _CanRate; }
            set { _CanRate = value; OnPropertyChanged("CanRate"); }
        }

        public bool IsBusy
        {
            get { return Busy; }
            set { Busy = value; OnPropertyChanged("IsBusy"); }
        }

        public ICommand AddMyScheduleCommand { get; set; }

        /// <summary>
        /// Nothing waits on this call, so the setter returns at once. The local row exists whatever
        /// the server answers.
        /// </summary>
        private async void AddCalification(string user, int scheduleId, int value)
        {
            await new ScheduleWebServices().AddCalificationBySchedule(user, scheduleId, value, Settings.EventCode);
        }

        private async void LoadConferencist(int scheduleId)
        {
            // The speakers of a session are only known to the server.
            if (!CrossConnectivity.Current.IsConnected)
                return;

            // IsBusy is reset in finally, so a failed request still hides the busy indicator.
            // Speakers added before a failure stay in the list.
            try
            {
                IsBusy = true;
                var list = await new ConferencistWebServices().GetConferencistBySchedule(scheduleId, Settings.EventCode);
                foreach (var conferencist in list)
                {
                    ListConferencist.Add(conferencist);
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

        private async void AddMySchedule()
        {
            // The lookup by ScheduleId is the duplicate check: this path adds at most one agenda
            // row per session, and a repeat only shows a message.
            if (dataService.Find<MyScheduleModel>(Schedule.ScheduleId, false) != null)
            {
                await dialogService.ShowMessage("Mi agenda", "Esta sesión ya está en su agenda.");
                return;
            }

            // Only the id and the start date and hour are copied into the agenda row.
            dataService.Insert(new MyScheduleModel { ScheduleId = Schedule.ScheduleId, StartingDate = Schedule.StartingDate, StartingHour = Schedule.StartingHour });
            await dialogService.ShowMessage("Mi agenda", "La sesión se agregó a su agenda.");
        }
    }
}
