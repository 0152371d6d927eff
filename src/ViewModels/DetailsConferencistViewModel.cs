/*
 * Backs the details screen for one speaker. The constructor copies the speaker's fields, looks up
 * icons from the local data service and restores a stored rating. It then starts loading the
 * speaker's schedule from the web service. Setting RantingValue saves a new rating to SQLite and,
 * when online, also sends it to the web service. The static calificationActive flag and ReadOnly
 * stop a restored or repeated rating from being saved again. Selecting a schedule entry opens its
 * details page.
 */
using Plugin.Connectivity;
using Plugin.DeviceInfo;
using MelbeTor.Helpers;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using MelbeTor.Services;
using MelbeTor.SQLiteData;
using MelbeTor.Views;
using MelbeTor.WebServices;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class DetailsConferencistViewModel : ObservableBaseObject
    {

        #region Attributes
        /// <summary>
        /// Static, so every instance shares it. The constructor sets it true while it assigns a
        /// stored rating, so the RantingValue setter does not save that rating again, and false
        /// once it is done.
        /// </summary>
        public static bool calificationActive = false;
        bool _readOnly = false;
        ScheduleModel _SelectedSchedule;
        int _RantingValue;
        int _ConferencistId;
        string _completeNames;
        string _company;
        string _biography;
        bool _ListVisible;
        bool _labelNotData;
        bool Busy;
        ImageSource image;
        ImageSource _banner64;
        string _Job;

        ImageSource _IconCompany; ImageSource _IconJob; ImageSource _IconCalification;
        ImageSource _IconBiografia;
        ImageSource _IconAgenda;
        #endregion

        #region Propierties
        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                _readOnly = value;
                OnPropertyChanged("ReadOnly");
            }
        }
        /// <summary>
        /// Set-only. A non-null selection pushes the schedule details page without awaiting it.
        /// </summary>
        public ScheduleModel SelectedSchedule
        {
            set
            {
                _SelectedSchedule = value;
                OnPropertyChanged("SelectedSchedule");

                if (_SelectedSchedule != null)
                {
                    App.Navigator.PushAsync(new DetailsSchedulePage(_SelectedSchedule));
                }
            }
        }

        public int RantingValue
        {
            get { return _RantingValue; }
            set
            {
                _RantingValue = value;
                OnPropertyChanged("RantingValue");

                // A rating of 0 means no rating and is never stored; a speaker is rated once.
                if (_RantingValue != 0 && !calificationActive && !ReadOnly)
                {
                    // The device ID serves as the user ID, so each device can rate each speaker
                    // once.
                    var userId = CrossDeviceInfo.Current.Id;

                    var conferencistId = this.ConferencistId;

                    var CalificationModel = new CalificationConferencistModel()
                    {
                        ConferencistId = conferencistId,
                        UserId = userId,
                        Value = _RantingValue,
                    };

                    // The rating is saved locally first and ReadOnly is set. Any later non-zero
                    // value is then ignored.
                    _SQLiteCalificationConferencist.AddCalifications(CalificationModel);
                    ReadOnly = true;

                    // Sent only when a connection exists. When offline, only the local record is
                    // kept.
                    if (CrossConnectivity.Current.IsConnected)
                        AddCalification(userId, conferencistId, _RantingValue);

                }
            }
        }

        /// <summary>
        /// Async void: the web call is not awaited by the setter, and its outcome does not reach
        /// the caller.
        /// </summary>
        private async void AddCalification(string user, int conferencistId, int Value)
        {
            await _ConferencistWebServices.AddCalificationByConferencist(user, conferencistId, Value, Settings.EventCode);
        }

        private ConferencistWebServices _ConferencistWebServices = new ConferencistWebServices();

        private SQLiteCalificationConferencist _SQLiteCalificationConferencist = new SQLiteCalificationConferencist();

        public int ConferencistId
        {
            get { return _ConferencistId; }
            set
            {
                _ConferencistId = value;
                OnPropertyChanged("ConferencistId");
            }
        }

        public string CompleteNames
        {
            get { return _completeNames; }
            set
            {
                _completeNames = value;
                OnPropertyChanged("CompleteNames");
            }
        }
        public string Company
        {
            get { return _company; }
            set
            {
                _company = value;
                OnPropertyChanged("Company");
            }
        }
        public string Biography
        {
            get { return _biography; }
            set
            {
                _biography = value;
                OnPropertyChanged("Biography");
            }
        }
        public bool ListVisible
        {
            get { return _ListVisible; }
            set
            {
                _ListVisible = value;
                OnPropertyChanged("ListVisible");
            }
        }

        public bool LabelNoData
        {
            get { return _labelNotData; }
            set
            {
                _labelNotData = value;
                OnPropertyChanged("LabelNoData");
            }
        }

        public bool IsBusy
        {
            get { return Busy; }
            set
            {
                Busy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        public ImageSource Image
        {
            get { return image; }
            set
            {
                this.image = value;
                OnPropertyChanged("Image");
            }
        }

        public ImageSource Banner64
        {
            get { return this._banner64; }
            set
            {
                this._banner64 = value;
                OnPropertyChanged("Banner64");
            }
        }
        public string Job
        {
            get { return _Job; }
            set
            {
                _Job = value;
                OnPropertyChanged("Job");
            }
        }

        #region Icons
        public ImageSource IconCompany
        {
            get { return _IconCompany; }
            set
            {
                _IconCompany = value;
                OnPropertyChanged("IconCompany");
            }
        }
        public ImageSource IconJob
        {
            get { return _IconJob; }
            set
            {
                _IconJob = value;
                OnPropertyChanged("IconJob");
            }
        }
        public ImageSource IconCalification
        {
            get { return _IconCalification; }
            set
            {
                _IconCalification = value;
                OnPropertyChanged("IconCalification");
            }
        }
        public ImageSource IconBiografia
        {
            get { return _IconBiografia; }
            set
            {
                _IconBiografia = value;
                OnPropertyChanged("IconBiografia");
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


        #endregion

        #endregion

        #region Constructor

        public ObservableCollection<ScheduleModel> ListScheduleByConferencist
        {
            get;
            set;
        }

        public DetailsConferencistViewModel(ConferencistModel Model)
        {

            DataService dataService = new DataService();

            // If no icons are stored, every icon property stays null.
            var icons = dataService.Get<GeneralIconsModel>(false);

            if (icons.Count > 0)
            {
                try
                {
                    // Each lookup takes the first icon whose trimmed name matches. If a name is
                    // missing, FirstOrDefault returns null and reading IconImage throws. The catch
                    // then leaves that icon and every later one null, while the earlier ones stay
                    // set.
                    IconCompany = icons.FindAll(p => p.NameIcon.Trim().Equals("IconoEmpresa")).FirstOrDefault().IconImage;
                    IconJob = icons.FindAll(p => p.NameIcon.Trim().Equals("IconoCargo")).FirstOrDefault().IconImage;
                    IconCalification = icons.FindAll(p => p.NameIcon.Trim().Equals("IconoCalificacion")).FirstOrDefault().IconImage;
                    IconBiografia = icons.FindAll(p => p.NameIcon.Trim().Equals("IconoBiografia")).FirstOrDefault().IconImage;
                    IconAgenda = icons.FindAll(p => p.NameIcon.Trim().Equals("IconoMiAgenda")).FirstOrDefault().IconImage;
                }
                catch (Exception)
                {

                }

            }



            //Inicializacion en false
            calificationActive = false;
            // ReadOnly is reset because a new instance must allow rating until a stored rating is
            // found.
            ReadOnly = false;


            CompleteNames = Model.CompleteNames;
            Company = Model.Company;
            Job = Model.Job;
            Biography = Model.Biography;
            Image = Model.Image;
            ConferencistId = Model.ConferencistId;

            // Reads every stored rating, for all speakers, and then filters by this speaker.
            var dataCalification = _SQLiteCalificationConferencist.GetAllCalifications();

            if (dataCalification.Count > 0)
            {
                //Puente para no cargar otras listas
                calificationActive = true;

                try
                {
                    // If this speaker has no stored rating, FirstOrDefault returns null and the
                    // property read throws. The catch sets 0, which means no rating and is never
                    // stored. ReadOnly is set only when a rating was found.
                    RantingValue = dataCalification.FindAll(p => p.ConferencistId == Model.ConferencistId).FirstOrDefault().Value;
                    ReadOnly = true;
                }
                catch (Exception)
                {
                    RantingValue = 0;
                }


            }
            else
            {
                // Zero is never stored, so this assignment saves nothing even though the guard
                // flag is false here.
                RantingValue = 0;
            }
            // The banner image comes from a base64 constant. The factory decodes it into a new
            // stream each time the image source asks for one.
            Banner64 = ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(Constant.Ejemplobanner)));

            ListScheduleByConferencist = new ObservableCollection<ScheduleModel>();

            // Async void: it runs until its first await and then returns here. The guard below is
            // therefore released before the schedule arrives.
            LoadScheduleByConferencist(Model.ConferencistId);

            //Se libera el puente para cargar otras listas
            calificationActive = false;

        }

        #endregion

        #region Methods
        /// <summary>
        /// Fetches this speaker's sessions for Settings.EventCode and appends them to
        /// ListScheduleByConferencist. It sets ListVisible and LabelNoData to show either the list
        /// or the empty-data label.
        /// </summary>
        private async void LoadScheduleByConferencist(int ConferencistId)
        {
            try
            {
                IsBusy = true;

                ScheduleWebServices scheduleWebServices = new ScheduleWebServices();

                var myList = await scheduleWebServices.GetScheduleByConferencist(ConferencistId, Settings.EventCode);

                // With results, the list is shown and the label hidden. With none, only the label
                // is turned on, and ListVisible keeps its prior value.
                if (myList.Count > 0)
                {

                    ListVisible = true;
                    LabelNoData = false;

                    foreach (var schedule in myList)
                    {
                        ListScheduleByConferencist.Add(schedule);
                    }
                }
                else
                {
                    LabelNoData = true;
                }

            }
            catch (Exception ex)
            {
                // On failure no flag changes and the list stays empty. IsBusy is also cleared in
                // the finally block.
                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion


    }

}
