/*
 * Shows a splash image for the current event, optionally synchronizes local tables, then picks the
 * next page. It first tries the stored event's logo, then the banner of the client event matching
 * Settings.EventCode. When an image is shown, it waits two seconds and runs SyncronizeTable
 * through AsyncHelpers.RunSync. Routing then reads the stored event again. An EventStateId of 2
 * leads to the login page unless the user is remembered; all other cases go to MasterPage.
 */
using MelbeTor.Helpers;
using MelbeTor.Models;
using MelbeTor.Services;
using MelbeTor.Views;
using MelbeTor.WebServices;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class SplashViewModel2 : INotifyPropertyChanged
    {
        #region Services

        DataService dataService;
        DialogService dialogService;
       
        #endregion


        #region Properties
        /// <summary>
        /// Backing field for ImageSource; the setter raises PropertyChanged only when the value
        /// changes.
        /// </summary>
        ImageSource imageSource;

        public ImageSource ImageSource
        {
            get
            {
                return this.imageSource;
            }
            set
            {
                if (this.imageSource != value)
                {
                    this.imageSource = value;
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(ImageSource)));
                }
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        public SplashViewModel2()
        {
            this.dataService = new DataService();
            this.dialogService = new DialogService();

            // ShowSplash is async void, so the constructor returns before the image or navigation
            // is set.
            ShowSplash();
           
        }

        private async void ShowSplash()
        {

            // The stored event logo is preferred. Otherwise the banner of the client's event whose
            // EventCode matches Settings.EventCode is used.
            var eventModel = this.dataService.First<EventModel>(false);
            // The check is on LogoSplash, but the value displayed is LogoSplash64.
            if (eventModel != null && !string.IsNullOrEmpty(eventModel.LogoSplash))
            {
                ImageSource = eventModel.LogoSplash64;
                await System.Threading.Tasks.Task.Delay(2000);
                // SyncronizeTable is called only in the two branches that found an image. Without
                // an image, the method goes straight to routing.
                AsyncHelpers.RunSync(() => { return SyncronizeTable(); });
                
            }
            else
            {
                var client = this.dataService.First<Client>(true);
                if (client != null && !string.IsNullOrEmpty(Settings.EventCode))
                {
                    // Settings.EventCode must hold an integer here; int.Parse throws otherwise.
                    var eventId = int.Parse(Settings.EventCode);
                    if (client.Events != null)
                    {
                        var clientEvent = client.Events.Where(e => e.EventCode == eventId).FirstOrDefault();
                        if(clientEvent != null)
                        {
                            ImageSource = clientEvent.BannerImage;
                            await System.Threading.Tasks.Task.Delay(2000);
                            AsyncHelpers.RunSync(() => { return SyncronizeTable(); });
                        }
                    }
                }
            }


            

            // The event is read again after any sync, so routing sees the state written by the
            // synchronization rather than the value read above.
            var eventAfterSync = this.dataService.First<EventModel>(false);
            if (eventAfterSync!=null && eventAfterSync.EventStateId == 2)
            {
               
                // With IsRemembered false, Login2Page is opened with the two page names passed as
                // strings.
                if (!Settings.IsRemembered)
                {
                   Application.Current.MainPage = new Login2Page("MasterPage", "MultiEventPage");
                }
                else
                {
                    Application.Current.MainPage = new MasterPage();
                }

                
            }
            else
            {
                Application.Current.MainPage = new MasterPage();
            }

           
          

        }


        /// <summary>
        /// Synchronizes only when Settings.EventCode is set and CheckConnection succeeds; otherwise
        /// it returns without changing anything.
        /// </summary>
        private async Task SyncronizeTable()
        {
            try
            {               
                if (!string.IsNullOrEmpty(Settings.EventCode))
                {

                    //Sincronizar todas Las tablas
                    var apiService = new ApiService();
                    var respuesta = await apiService.CheckConnection();
                    if (respuesta.IsSuccess)
                    {
                        await SyncWithSQL.StartSync();
                    }
                }
            }
            catch (System.Exception)
            {
                // Any exception during the check or StartSync clears all ten sync flags. Clearing
                // SyncNews also ends NewsViewModel's repeated waiting.
                Settings.SyncConferencist = false;
                Settings.SyncEvent = false;
                Settings.SyncGalery = false;
                Settings.SyncPlaces = false;
                Settings.SyncPublish = false;
                Settings.SyncSchedule = false;
                Settings.SyncDay = false;
                Settings.SyncSponsor = false;
                Settings.SyncNews = false;
                Settings.SyncMenu = false;

            }
        }


    }
}
