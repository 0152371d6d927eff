/*
 * Runs the login form. Login requires both fields, sends the trimmed email and the password to the
 * login web service, and on a returned person stores it, records PersonId and IsRemembered in
 * Settings, then navigates. GoTo turns a page name into navigation: a pushed login page is popped
 * first, then either the app's main page is replaced or a menu module is opened through
 * MenuThreeColumns. Both commands are created fresh on each property read.
 */
namespace MelbeTor.ViewModels
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using GalaSoft.MvvmLight.Command;
    using Helpers;
    using INotifyProperty;
    using Models;
    using Services;
    using Views;
    using WebServices;
    using Xamarin.Forms;

    /// <summary>
    /// Checks the user's credentials with the server, remembers the person and then opens the
    /// page named by returnPageAccept; cancelling opens the page named by returnPageCancel.
    /// </summary>
    public class Login2ViewModel : ObservableBaseObject
    {
        private readonly string returnPageAccept;
        private readonly string returnPageCancel;
        private readonly DialogService dialogService = new DialogService();
        private bool isRunning;

        public string Email { get; set; }

        public string Password { get; set; }

        public bool IsRunning
        {
            get { return isRunning; }
            set
            {
                isRunning = value;
                OnPropertyChanged();
            }
        }

        public ICommand LoginCommand { get { return new RelayCommand(Login); } }

        public ICommand CancelCommand { get { return new RelayCommand(Cancel); } }

        public Login2ViewModel(string returnPageAccept, string returnPageCancel)
        {
            this.returnPageAccept = returnPageAccept;
            this.returnPageCancel = returnPageCancel;
        }

        private async void Login()
        {
            if (string.IsNullOrEmpty(Email) || string.IsNullOrEmpty(Password))
            {
                await dialogService.ShowMessage("Información", "Debe ingresar el correo y la contraseña.");
                return;
            }

            Person person;
            IsRunning = true;
            try
            {
                // Only the email is trimmed; the password is sent as typed. A thrown exception is
                // reported as a connection problem, while a null result means wrong credentials.
                person = await new LoginWebServices().Login(Email.Trim(), Password, Settings.EventCode);
            }
            catch (Exception)
            {
                IsRunning = false;
                await dialogService.ShowMessage("Información", "No podemos validar sus datos. Verifica la conexión a internet y intenta de nuevo.");
                return;
            }
            IsRunning = false;

            if (person == null)
            {
                await dialogService.ShowMessage("Información", "Correo o contraseña incorrectos.");
                return;
            }

            // Settings are written only after the person is stored, so PersonId and IsRemembered
            // change only on a successful login.
            new DataService().DeleteAllAndInsert(person);
            Settings.PersonId = person.PersonId.ToString();
            Settings.IsRemembered = true;
            await GoTo(returnPageAccept);
        }

        private async void Cancel()
        {
            await GoTo(returnPageCancel);
        }

        /// <summary>
        /// Root pages replace the whole app page; a menu page is opened from the event's home,
        /// where the login page was pushed.
        /// </summary>
        private async Task GoTo(string page)
        {
            // When the main page is not the login page itself, the login page is treated as pushed
            // onto App.Navigator and is popped before moving on.
            var pushed = !(Application.Current.MainPage is Login2Page);
            if (pushed)
            {
                await App.Navigator.PopAsync();
            }

            switch (page)
            {
                case "MasterPage":
                    // After a pop, the page underneath is already showing, so MasterPage is not
                    // rebuilt. When the login page is the root, a new MasterPage replaces it.
                    if (!pushed)
                    {
                        Application.Current.MainPage = new MasterPage();
                    }
                    break;
                case "Splash2Page":
                    Application.Current.MainPage = new Splash2Page();
                    break;
                case "MultiEventPage":
                    Application.Current.MainPage = new NavigationPage(new MultiEventTabbedPage());
                    break;
                case "PrintBadge":
                    // If a badge page is already current after the pop, the view stays there;
                    // otherwise the badge page is opened like any other menu entry.
                    if (App.Navigator.CurrentPage is PrintBadgePage)
                    {
                        break;
                    }
                    goto default;
                default:
                    // Finds the stored menu entry whose RootPage matches. With no match, a bare
                    // Menu holding only RootPage is passed, so a name such as "Agenda" with no
                    // stored row still reaches GoToOption.
                    var menu = new DataService().Get<Models.Menu>(false).FirstOrDefault(m => m.RootPage == page) ?? new Models.Menu { RootPage = page };
                    await MenuThreeColumns.GetInstance().GoToOption(menu);
                    break;
            }
        }
    }
}
