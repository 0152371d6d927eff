/*
 * Sets up the app at launch: it creates the API, data and dialog services, registers the device
 * through a platform service, and picks the first page from stored settings and the local event
 * table. On first run, or when the stored previous event code differs from the current one, the
 * splash page is shown. Otherwise a local event table with rows leads to the second splash page,
 * and an empty one leads to the sync page. When the app sleeps with an event code stored and a
 * connection up, a background sync starts.
 */
using System;
using MelbeTor.Helpers;
using MelbeTor.Interfaces;
using MelbeTor.Services;
using MelbeTor.SQLiteData;
using MelbeTor.ViewModels;
using MelbeTor.WebServices;
using Xamarin.Forms;

namespace MelbeTor
{
    using System.Threading.Tasks;
    using Models;
    using Plugin.Connectivity;
    using Views;

    public partial class App : Xamarin.Forms.Application
    {
        private ApiService apiService;

        private DataService dataService;

        private DialogService dialogService;

        /// <summary>
        /// Navigator and Master are static with setters internal to this assembly, so other code
        /// reaches them through App.
        /// </summary>
        public static NavigationPage Navigator
        {
            get;
            internal set;
        }

        public static MasterPage Master
        {
            get;
            internal set;
        }

        public App()
        {
            InitializeComponent();

            apiService = new ApiService();
            dataService = new DataService();
            dialogService = new DialogService();

            // Runs before the first page is chosen; DependencyService resolves the platform's
            // IRegisterDevice implementation.
            RegisterDevice();

            if (Settings.SecondTime)
            {
                var events = new SQLiteEvent().GetEvent();

                if (Settings.EventPrevious == Settings.EventCode)
                {
                    if (events.Count > 0)
                    {
                        MainPage = new Splash2Page();
                    }
                    else
                    {
                        Current.MainPage = new SyncPage();
                    }
                }
                else
                {
                    Current.MainPage = new SplashPage();
                }
            }
            else
            {
                MainPage = new SplashPage();
            }
        }

        public void RegisterDevice()
        {
            DependencyService.Get<IRegisterDevice>().RegisterDevice();
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
            try
            {
                if (!string.IsNullOrEmpty(Settings.EventCode) && CrossConnectivity.Current.IsConnected)
                {
                    // Task.Run lets OnSleep return without waiting for the sync to finish.
                    Task.Run(async () =>
                    {
                        await SyncWithSQL.StartSync();
                    });
                }
            }
            catch (Exception)
            {
                // Reached only if starting the sync throws, since faults inside the running task
                // do not reach this catch; it clears each sync flag.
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

        protected override void OnResume()
        {

        }

        void ViewCell_Tapped(object sender, EventArgs e)
        {
            // The sender must be a ViewCell or the cast throws; a cell with no View is left
            // unchanged.
            var viewCell = (ViewCell)sender;
            if (viewCell.View != null)
            {
                viewCell.View.BackgroundColor = Color.White;
            }
        }
    }
}
