/*
 * Groups up to three Menu entries into one row of a three-column menu and routes a tapped entry to
 * its destination. Each column command ignores an empty column and hands its Menu to GoToOption.
 * GoToOption closes the master drawer and switches on the entry's RootPage string. Most pages are
 * pushed on App.Navigator, but Login2Page is pushed in their place when the entry needs login and
 * the user is not remembered. Some entries also require a connection, location permission on
 * Android, or a choice between opening a URL externally and an in-app page. The exit entry clears
 * the login and event Settings and replaces the main page with the event list.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using Plugin.Permissions;
using MelbeTor.Helpers;
using MelbeTor.Services;
using MelbeTor.ViewModels;
using MelbeTor.Views;
using Xamarin.Forms;

namespace MelbeTor.Models
{
    public class MenuThreeColumns
    {
        private DialogService dialogService;
        /// <summary>
        /// Static reference to the most recently constructed row; every constructor call overwrites
        /// it.
        /// </summary>
        private static MenuThreeColumns instance;

        public Menu Column1 { get; set; }
        
        public Menu Column2 { get; set; }
       
        public Menu Column3 { get; set; }


        /// <summary>
        /// Each new row registers itself, so GetInstance returns whichever row was built last, not
        /// a dedicated single object.
        /// </summary>
        public MenuThreeColumns()
        {
            instance = this;
            dialogService = new DialogService();
            
        }

        public static MenuThreeColumns GetInstance()
        {
            // When no row exists yet, the new row's constructor stores itself, so later calls
            // return that same object.
            if (instance == null)
            {
                return new MenuThreeColumns();
            }

            return instance;
        }

        /// <summary>
        /// Commands are rebuilt on each read; each handler checks its column for null first, so
        /// tapping an unfilled column does nothing.
        /// </summary>
        public ICommand Column1Command { get { return new RelayCommand(GoColumn1); } }

        private void GoColumn1()
        {
            if (Column1 != null)
            {
                GoToOption(Column1);
            }
        }

        public ICommand Column2Command { get { return new RelayCommand(GoColumn2); } }

        private void GoColumn2()
        {
            if (Column2 != null)
            {
                GoToOption(Column2);
            }
        }

        public ICommand Column3Command { get { return new RelayCommand(GoColumn3); } }

        private void GoColumn3()
        {
            if (Column3 != null)
            {
                GoToOption(Column3);
            }
        }

        public async Task GoToOption(Menu SelectedMenu)
        {
            // The drawer is closed before the switch, so a RootPage value that matches no case
            // still closes it and does nothing else.
            App.Master.IsPresented = false;
            // Cases match the exact RootPage string, which is sometimes different from the page
            // class opened, e.g. ConferencistPage, PlacePage.
            switch (SelectedMenu.RootPage)
            {
                case "InformationPage":
                        // Pattern shared by most cases: an entry flagged LoginActive while
                        // Settings.IsRemembered is false pushes Login2Page with the requested
                        // RootPage and "MasterPage" instead of the page itself.
                        if (SelectedMenu.LoginActive && !Settings.IsRemembered)
                        {
                            await App.Navigator.PushAsync(new Login2Page(SelectedMenu.RootPage, "MasterPage"));
                        }
                        else
                        {
                            await App.Navigator.PushAsync(new InformationPage());
                        }

                    break;
                case "LocationPage":
                        if (SelectedMenu.LoginActive && !Settings.IsRemembered)
                        {
                            await App.Navigator.PushAsync(new Login2Page(SelectedMenu.RootPage, "MasterPage"));
                        }
                        else
                        {
                            await App.Navigator.PushAsync(new LocationPage());
                        }

                    break;
                case "VideoClipsPage":
                        if (SelectedMenu.LoginActive && !Settings.IsRemembered)
                        {
                            await App.Navigator.PushAsync(new Login2Page(SelectedMenu.RootPage, "MasterPage"));
                        }
                        else
                        {
                            await App.Navigator.PushAsync(new VideoClipsPage());
                        }

                    break;

                case "DocumentsPage":
                        if (SelectedMenu.LoginActive && !Settings.IsRemembered)
                        {
                            await App.Navigator.PushAsync(new Login2Page(SelectedMenu.RootPage, "MasterPage"));
                        }
                        else
                        {
                            await App.Navigator.PushAsync(new DocumentsPage());
                        }
                    break;
                case "SocialMediaPage":
                    if (SelectedMenu.LoginActive && !Settings.IsRemembered)
                    {
                        await App.Navigator.PushAsync(new Login2Page(SelectedMenu.RootPage, "MasterPage"));
                    }
                    else
                    {
                        await App.Navigator.PushAsync(new SocialMediaPage());
                    }

                    break;
                case "ScheduleTabbedPage":
                        if (SelectedMenu.LoginActive && !Settings.IsRemembered)
                        {
                            await App.Navigator.PushAsync(new Login2Page(SelectedMenu.RootPage, "MasterPage"));
                        }
                        else
                        {
                            await App.Navigator.PushAsync(new ScheduleTabbedPage());
                        }

                    break;
                case "ScheduleDayPage":
                        if (SelectedMenu.LoginActive && !Settings.IsRemembered)
                        {
                            await App.Navigator.PushAsync(new Login2Page(SelectedMenu.RootPage, "MasterPage"));
                        }
                        else
                        {
                            await App.Navigator.PushAsync(new ScheduleDayPage());
                        }

                    break;
                case "ConferencistPage":
                        if (SelectedMenu.LoginActive && !Settings.IsRemembered)
                        {
                            await App.Navigator.PushAsync(new Login2Page(SelectedMenu.RootPage, "MasterPage"));
                        }
                        else
                        {
                            // The ConferencistPage entry opens ConferencistGroupPage.
                            await App.Navigator.PushAsync(new ConferencistGroupPage());
                        }

                    break;
                case "ParticipantsPage":
                        if (SelectedMenu.LoginActive && !Settings.IsRemembered)
                        {
                            await App.Navigator.PushAsync(new Login2Page(SelectedMenu.RootPage, "MasterPage"));
                        }
                        else
                        {
                            await App.Navigator.PushAsync(new ParticipantsPage());
                        }

                    break;
                case "SponsorPage":
                            if (SelectedMenu.LoginActive && !Settings.IsRemembered)
                            {
                                await App.Navigator.PushAsync(new Login2Page(SelectedMenu.RootPage, "MasterPage"));
                            }
                            else
                            {
                                await App.Navigator.PushAsync(new SponsorPage());
                            }
                    break;
                case "RegisterPage":
                        // RegisterPage has no LoginActive check. DisplayAlert returns true for its
                        // accept button, here "Externo", so true opens the form URL externally and
                        // false ("En App") pushes RegisterPage.
                        if (await Application.Current.MainPage.DisplayAlert(Lenguages.Title, "¿Desea navegar en la Aplicación o en un navegador Externo?", "Externo", "En App"))
                        {
                            DataService dataService = new DataService();
                            // The first stored EventModel row supplies UrlForm, and it is read
                            // before the connectivity check.
                            EventModel Event = dataService.First<EventModel>(false);
                            // Offline, after the alert, the main page is replaced with a new
                            // MasterPage, which drops the current navigation stack, and the method
                            // returns.
                            if (!CrossConnectivity.Current.IsConnected)
                            {
                                await Application.Current.MainPage.DisplayAlert(Lenguages.Title, "Para este modulo se requiere internet, Verifique su conexión.", Lenguages.Accept);
                                Application.Current.MainPage = new MasterPage();
                                return;
                            }
                            // A null event, a null UrlForm and an empty UrlForm all end in the
                            // same "no URL" alert and MasterPage reset; only a non-empty value is
                            // opened.
                            if (Event != null && Event.UrlForm != null)
                            {
                                if (!string.IsNullOrEmpty(Event.UrlForm))
                                {
                                    // The stored string goes to System.Uri unchanged, so it has to
                                    // be an absolute URI.
                                    Device.OpenUri(new System.Uri(Event.UrlForm));
                                }
                                else
                                {
                                    await Application.Current.MainPage.DisplayAlert(Lenguages.Title, "No existe una Url configurada.", Lenguages.Accept);
                                    Application.Current.MainPage = new MasterPage();
                                }
                            }
                            else
                            {
                                await Application.Current.MainPage.DisplayAlert(Lenguages.Title, "No existe una Url configurada.", Lenguages.Accept);
                                Application.Current.MainPage = new MasterPage();
                            }
                        }
                        else
                        {
                            await App.Navigator.PushAsync(new RegisterPage());
                        }
                    break;
                case "SurveyPage":
                        // For surveys the login gate comes first, and the external or in-app
                        // question is asked only after it passes.
                        if (SelectedMenu.LoginActive && !Settings.IsRemembered)
                        {
                            await App.Navigator.PushAsync(new Login2Page(SelectedMenu.RootPage, "MasterPage"));
                        }
                        else
                        {
                            if (await Application.Current.MainPage.DisplayAlert(Lenguages.Title, "¿Desea ver la encuesta en la Aplicación o en un navegador Externo?", "Externo", "En App"))
                            {
                                DataService dataService = new DataService();
                                EventModel Event = dataService.First<EventModel>(false);
                                if (!CrossConnectivity.Current.IsConnected)
                                {
                                    // Same offline handling as the register branch: alert, new
                                    // MasterPage, return.
                                    await Application.Current.MainPage.DisplayAlert(Lenguages.Title, "Para este modulo se requiere internet, Verifique su conexión.", Lenguages.Accept);
                                    Application.Current.MainPage = new MasterPage();
                                    return;
                                }
                                // The messages differ by case: a missing event or a null UrlSurvey
                                // reports that no survey exists, while an empty UrlSurvey reports
                                // that no URL is configured.
                                if (Event != null)
                                {
                                    if (Event.UrlSurvey != null)
                                    {
                                        if (!string.IsNullOrEmpty(Event.UrlSurvey))
                                        {
                                            // Opened with the platform's external handler; the app
                                            // stays on its current page.
                                            Device.OpenUri(new System.Uri(Event.UrlSurvey));
                                        }
                                        else
                                        {
                                            await Application.Current.MainPage.DisplayAlert(Lenguages.Title, "No existe una Url configurada.", Lenguages.Accept);
                                            Application.Current.MainPage = new MasterPage();
                                        }
                                    }
                                    else
                                    {
                                        await Application.Current.MainPage.DisplayAlert(Lenguages.Title, "No existe una encuesta configurada para este evento.", Lenguages.Accept);
                                        Application.Current.MainPage = new MasterPage();
                                    }
                                }
                                else
                                {
                                    await Application.Current.MainPage.DisplayAlert(Lenguages.Title, "No existe una encuesta configurada para este evento.", Lenguages.Accept);
                                    Application.Current.MainPage = new MasterPage();
                                }
                            }
                            else
                            {
                                // Choosing "En App" pushes WebSurveyPage directly, without the
                                // connectivity check of the external path.
                                await App.Navigator.PushAsync(new WebSurveyPage());
                            }

                        }
                    break;
                case "GeneralUrlPage":
                        if (SelectedMenu.LoginActive && !Settings.IsRemembered)
                        {
                            await App.Navigator.PushAsync(new Login2Page(SelectedMenu.RootPage, "MasterPage"));
                        }
                        else
                        {
                            // Here "Si" is the accept button, so true goes on to the external page
                            // and "No" returns without navigating.
                            if (await Application.Current.MainPage.DisplayAlert(Lenguages.Title, "Se abrira una pagina externa con información sobre este modulo. ¿Desea Continuar?", "Si", "No"))
                            {
                                if (!CrossConnectivity.Current.IsConnected)
                                {
                                    await Application.Current.MainPage.DisplayAlert(Lenguages.Title, "Para este modulo se requiere internet, Verifique su conexión.", Lenguages.Accept);
                                    Application.Current.MainPage = new MasterPage();
                                    return;
                                }
                                // The link comes from the menu entry's Font property, not from an
                                // EventModel. An empty value shows the "module not available"
                                // alert and resets the main page.
                                if (!string.IsNullOrEmpty(SelectedMenu.Font))
                                {
                                    Device.OpenUri(new System.Uri(SelectedMenu.Font));

                                }
                                else
                                {
                                    await Application.Current.MainPage.DisplayAlert(Lenguages.Title, "Modulo no disponible, intenta mas tarde", Lenguages.Accept);
                                    Application.Current.MainPage = new MasterPage();
                                }
                            }

                            else
                            {
                                // Declining leaves the current page in place; only the drawer has
                                // been closed.
                                return;
                            }
                        }
                    break;
                case "UbicationsPage":
                    // Location permission is checked only on Android; on other platforms Continue
                    // is set without asking. A refusal shows an alert and navigates nowhere.
                    bool Continue = false;
                    if (Device.OS == TargetPlatform.Android)
                    {
                        if (await LocationGranded())
                        {
                            Continue = true;
                        }
                    }
                    else
                    {
                        Continue = true;
                    }

                    if (Continue)
                    {
                        // The login check runs only after permission is settled, so a user who is
                        // not remembered is asked for permission before logging in.
                        if (SelectedMenu.LoginActive && !Settings.IsRemembered)
                        {
                            await App.Navigator.PushAsync(new Login2Page(SelectedMenu.RootPage, "MasterPage"));
                        }
                        else
                        {
                            await App.Navigator.PushAsync(new UbicationsPage());
                        }
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert(Lenguages.Title, "Debe aceptar el permiso de localización para acceder", Lenguages.Accept);
                    }

                    break;
                case "ConfigurationPage":
                        if (SelectedMenu.LoginActive && !Settings.IsRemembered)
                        {
                            await App.Navigator.PushAsync(new Login2Page(SelectedMenu.RootPage, "MasterPage"));
                        }
                        else
                        {
                            await App.Navigator.PushAsync(new ConfigurationPage());
                        }

                    break;
                case "NewsPage":
                        if (SelectedMenu.LoginActive && !Settings.IsRemembered)
                        {
                            await App.Navigator.PushAsync(new Login2Page(SelectedMenu.RootPage, "MasterPage"));
                        }
                        else
                        {
                            // NewsPage is the only page here that receives the menu entry's Title.
                            await App.Navigator.PushAsync(new NewsPage(SelectedMenu.Title));
                        }

                    break;

                case "GalleryTabbedPage":
                        if (SelectedMenu.LoginActive && !Settings.IsRemembered)
                        {
                            await App.Navigator.PushAsync(new Login2Page(SelectedMenu.RootPage, "MasterPage"));
                        }
                        else
                        {
                            await App.Navigator.PushAsync(new GalleryTabbedPage());
                        }

                    break;
                case "PlacePage":
                    // Same permission gate as UbicationsPage. A separate variable is needed
                    // because C# switch sections share one scope, so declaring Continue again
                    // would not compile.
                    bool Continue1 = false;
                    if (Device.OS == TargetPlatform.Android)
                    {
                        if (await LocationGranded())
                        {
                            Continue1 = true;
                        }
                    }
                    else
                    {
                        Continue1 = true;
                    }

                    if (Continue1)
                    {
                        if (SelectedMenu.LoginActive && !Settings.IsRemembered)
                        {
                            await App.Navigator.PushAsync(new Login2Page(SelectedMenu.RootPage, "MasterPage"));
                        }
                        else
                        {
                            // The PlacePage entry opens PlaceTypesPage.
                            await App.Navigator.PushAsync(new PlaceTypesPage());
                        }
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert(Lenguages.Title, "Debe aceptar el permiso de localización para acceder", Lenguages.Accept);
                    }

                    break;
                case "NotificationsPage":
                        if (SelectedMenu.LoginActive && !Settings.IsRemembered)
                        {
                            await App.Navigator.PushAsync(new Login2Page(SelectedMenu.RootPage, "MasterPage"));
                        }
                        else
                        {
                            await App.Navigator.PushAsync(new NotificationsPage());
                        }

                    break;
                case "MySchedulePage":
                        if (SelectedMenu.LoginActive && !Settings.IsRemembered)
                        {
                            await App.Navigator.PushAsync(new Login2Page(SelectedMenu.RootPage, "MasterPage"));
                        }
                        else
                        {
                            await App.Navigator.PushAsync(new MySchedulePage());
                        }

                    break;
                case "VotePage":
                        if (SelectedMenu.LoginActive && !Settings.IsRemembered)
                        {
                            await App.Navigator.PushAsync(new Login2Page(SelectedMenu.RootPage, "MasterPage"));
                        }
                        else
                        {
                            // VotePage checks connectivity after the login gate. When offline it
                            // only shows the alert and, unlike the URL entries, keeps the current
                            // main page.
                            if (!CrossConnectivity.Current.IsConnected)
                            {
                                await Application.Current.MainPage.DisplayAlert(Lenguages.Title, "Para este modulo se requiere internet, Verifique su conexión.", Lenguages.Accept);
                            }
                            else
                            {
                                await App.Navigator.PushAsync(new QuestionsPage());
                            }
                           
                        }

                    break;

                case "PrintBadge":
                    // Handled like VotePage: login gate, then connectivity, then PrintBadgePage.
                    if (SelectedMenu.LoginActive && !Settings.IsRemembered)
                    {
                        await App.Navigator.PushAsync(new Login2Page(SelectedMenu.RootPage, "MasterPage"));
                    }
                    else
                    {
                        if (!CrossConnectivity.Current.IsConnected)
                        {
                            await Application.Current.MainPage.DisplayAlert(Lenguages.Title, "Para este modulo se requiere internet, Verifique su conexión.", Lenguages.Accept);
                        }
                        else
                        {
                            await App.Navigator.PushAsync(new PrintBadgePage());
                        }

                    }

                    break;
                case "ExitPage":
                        // Exit asks for confirmation and may leave the event menu altogether.
                        await Exit();
                    break;

            }
        }

        /// <summary>
        /// Returns true when location permission is already granted or is granted after asking; any
        /// other result of the request, such as a denial, yields false. GoToOption calls it only on
        /// Android.
        /// </summary>
        public async Task<bool> LocationGranded()
        {
            var IsLocation = false;
            if (await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Location) != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {

                // The request returns a dictionary keyed by permission, so the Location status is
                // read from it.
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Location);
                if (results[Plugin.Permissions.Abstractions.Permission.Location] == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    IsLocation = true;
                }
            }
            else
            {
                // Already granted, so no prompt is shown.
                IsLocation = true;
            }

            return IsLocation;
        }

        private async Task Exit()
        {
            // Cancelling the confirmation changes nothing.
            if (!await dialogService.ShowConfirm("Confirmación", "¿Está seguro de salir de este evento?"))
            {
                return;
            }

            // Clears the same Settings as Event.SelectEvent's failure paths, plus PrintBadge. With
            // EventPrevious empty, SelectEvent's comparison with EventCode is true the next time,
            // so re-entering any event syncs it again.
            Settings.IsRemembered = false;
            Settings.PersonId = string.Empty;
            Settings.EventPrevious = string.Empty;
            Settings.HasEnterEvent = false;
            Settings.EventCode = string.Empty;
            Settings.SecondTime = false;
            Settings.PrintBadge = false;
            
            // The event list becomes the new root inside a NavigationPage with a coloured bar,
            // which replaces the master page and its navigation stack.
            var page = new NavigationPage(new MultiEventTabbedPage())
            {
                BarBackgroundColor = Color.FromHex("#0032A0"),
                BarTextColor = Color.White
            };
		
		    Application.Current.MainPage = page;


        }
    }


}
