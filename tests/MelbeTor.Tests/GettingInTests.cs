/*
 * Drives the app's entry flow end to end through the Phone host: launching, the upcoming and past
 * event lists, entering an event, favourites, login, the refresh on reopening and on sleep, and
 * leaving an event. Each test begins on a new phone from the PhoneTest base, so settings and
 * database start empty. Enter and Menu are the shared steps: Enter reaches an event's home menu by
 * tapping it in the list, and Menu wraps a stored menu entry so its command can be run. Assertions
 * check both the page shown and what the app stored through DataService and Settings.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MelbeTor.Helpers;
using MelbeTor.Host;
using MelbeTor.Models;
using MelbeTor.Services;
using MelbeTor.ViewModels;
using MelbeTor.Views;
using MelbeTor.WebServices;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xunit;

namespace MelbeTor.Tests
{
    public class GettingInTests : PhoneTest
    {
        /// <summary>Starts the app, waits for the event list and taps the event with that code.</summary>
        internal static void Enter(int eventCode)
        {
            // The event list is read only after Start and Settle, so the startup load has had its
            // chance to fill it before the lookup below.
            Phone.Start();
            Phone.Settle();
            // First throws when no upcoming event has that code, which fails the test at this step
            // rather than later.
            var chosen = MultiEventViewModel.GetInstance().Events.First(e => e.EventCode == eventCode);
            Phone.Do(() => chosen.SelectEventCommand.Execute(null));
        }

        /// <summary>
        /// Looks up the stored menu entry with that RootPage (First throws when none matches) and
        /// puts it in Column1 of a new row, so a test can run Column1Command as a tap on that
        /// entry; Column2 and Column3 stay null.
        /// </summary>
        static MenuThreeColumns Menu(string rootPage)
        {
            var menu = new DataService().Get<Models.Menu>(false).First(m => m.RootPage == rootPage);
            return new MenuThreeColumns { Column1 = menu };
        }

        [Fact]
        public void SplashShowsTheEventListOnlineAndFromTheStoredClientOffline()
        {
            Phone.Start();
            Phone.Settle();
            Assert.IsType<MultiEventPage>(Phone.CurrentPage());

            // Same data folder, now offline: the second launch can only show event 1001 from the
            // client stored by the first launch.
            CrossConnectivity.Offline = true;
            Phone.Start();
            Phone.Settle();
            Assert.IsType<MultiEventPage>(Phone.CurrentPage());
            Assert.Contains(MultiEventViewModel.GetInstance().Events, e => e.EventCode == 1001);

            // A folder never used holds no stored client, so offline the app stays on SplashPage
            // and shows the no-connection warning instead of the event list.
            Phone.SetUp(Phone.DataFolder + "-new");
            Phone.Start();
            Phone.Settle(1000);
            Assert.IsType<SplashPage>(Application.Current.MainPage);
            Assert.Contains(Phone.Shown, s => s.StartsWith("[aviso] No hay conexión"));
        }

        [Fact]
        public void EventListsSplitUpcomingAndPastAndFilterByName()
        {
            Phone.Start();
            Phone.Settle();
            var lists = MultiEventViewModel.GetInstance();

            // Order is asserted, so a change in how upcoming events are sorted fails here; 1002 is
            // the only past event.
            Assert.Equal(new[] { 1001, 1004, 1003 }, lists.Events.Select(e => e.EventCode));
            Assert.Equal(new[] { 1002 }, lists.Past.Select(e => e.EventCode));
            // The name filter narrows the upcoming list to 1003, and an empty filter brings all
            // three back.
            lists.FilterEvent = "CUMBRE";
            Assert.Equal(new[] { 1003 }, lists.Events.Select(e => e.EventCode));
            lists.FilterEvent = "";
            Assert.Equal(new[] { 1001, 1004, 1003 }, lists.Events.Select(e => e.EventCode));
            // The past list holds only 1002, and this filter leaves it out.
            lists.FilterPast = "cumbre";
            Assert.Empty(lists.Past);

            // Offline with no stored client the lists stay empty, filtered or not.
            Phone.SetUp(Phone.DataFolder + "-new");
            CrossConnectivity.Offline = true;
            // The tabbed page is built directly on a folder with no stored data, so neither the
            // server nor storage can fill the lists.
            Phone.Do(() => Application.Current.MainPage = new NavigationPage(new MultiEventTabbedPage()), 500);
            lists = MultiEventViewModel.GetInstance();
            lists.FilterEvent = "CUMBRE";
            lists.FilterPast = "";
            lists.FilterFavorite = "c";
            Assert.Empty(lists.Events.Concat(lists.Past).Concat(lists.Favorites));
        }

        [Fact]
        public void EnteringAnEventMakesItFavouriteDownloadsItAndOpensTheHomeMenu()
        {
            Enter(1001);

            Assert.IsType<MasterPage>(Application.Current.MainPage);
            // App.Master must refer to the same MasterPage instance that is now the main page.
            Assert.Same(Application.Current.MainPage, App.Master);
            // Entering stores the event code setting, a Favorite keyed by the event id, and the
            // event's speakers.
            Assert.Equal("1001", Settings.EventCode);
            Assert.NotNull(new DataService().Find<Favorite>(1001, false));
            Assert.NotEmpty(new DataService().Get<ConferencistModel>(false));
            var home = (MainViewModel)Phone.CurrentPage().BindingContext;
            // The non-null cells across all three-column rows add up to the number of stored menu
            // entries, so laying the entries out in rows drops none.
            Assert.Equal(new DataService().Get<Models.Menu>(false).Count, home.MenuRows.Sum(r => new[] { r.Column1, r.Column2, r.Column3 }.Count(m => m != null)));

            Phone.Do(() => Menu("InformationPage").Column1Command.Execute(null), 1000);
            Assert.IsType<InformationPage>(App.Navigator.CurrentPage);

            // Tapping the same event again when its stored rows are gone downloads it again.
            new DataService().DeleteAll<EventModel>();
            // Goes back to the event list without restarting the app, so the tap below runs with
            // the rest of the session still in place.
            Phone.Do(() => Application.Current.MainPage = new NavigationPage(new MultiEventTabbedPage()));
            var again = MultiEventViewModel.GetInstance().Events.First(e => e.EventCode == 1001);
            Phone.Do(() => again.SelectEventCommand.Execute(null));
            Assert.IsType<MasterPage>(Application.Current.MainPage);
            // The first stored EventModel is again event 1001, which shows that the tap downloaded
            // it after the delete.
            Assert.Equal("1001", new DataService().First<EventModel>(false).EventCode);
        }

        [Fact]
        public void RemovingAFavouriteAsksAndDeletesIt()
        {
            Enter(1001);
            Phone.Do(() => Application.Current.MainPage = new NavigationPage(new MultiEventTabbedPage()));
            // Single also checks that entering one event produced exactly one favourite.
            var favourite = MultiEventViewModel.GetInstance().Favorites.Single();

            // The queued No answers the delete confirmation, so the Favorite row stays.
            Phone.Answers.Enqueue(Lenguages.No);
            Phone.Do(() => favourite.DeleteFavoriteCommand.Execute(null), 500);
            Assert.NotNull(new DataService().Find<Favorite>(1001, false));

            // With nothing queued the confirmation does not refuse, and both the stored row and
            // the list entry go.
            Phone.Do(() => favourite.DeleteFavoriteCommand.Execute(null), 500);
            Assert.Null(new DataService().Find<Favorite>(1001, false));
            Assert.Empty(MultiEventViewModel.GetInstance().Favorites);
        }

        [Fact]
        public void LoginChecksTheCredentialsAndReopeningRefreshesWhatChanged()
        {
            // Event 1003 opens on the login page rather than the home menu, so the main page's
            // binding context is the login view model.
            Enter(1003);
            var login = (Login2ViewModel)Application.Current.MainPage.BindingContext;
            // An empty form is rejected with the missing-email message before any credentials are
            // checked.
            Phone.Do(() => login.LoginCommand.Execute(null), 500);
            Assert.Contains(Phone.Shown, s => s.Contains("Debe ingresar el correo"));
            login.Email = "diego@example.org";
            login.Password = "mal";
            Phone.Do(() => login.LoginCommand.Execute(null), 500);
            Assert.Contains(Phone.Shown, s => s.Contains("incorrectos"));
            login.Password = "diego123";
            // The right password replaces the main page with MasterPage, stores person id "4" and
            // sets the remember flag.
            Phone.Do(() => login.LoginCommand.Execute(null), 500);
            Assert.IsType<MasterPage>(Application.Current.MainPage);
            Assert.Equal("4", Settings.PersonId);
            Assert.True(Settings.IsRemembered);

            // The server's speakers change; the stored event has no splash logo, so the client's
            // banner of the event is shown while the changed entities are downloaded again.
            var dataService = new DataService();
            var stored = dataService.First<EventModel>(false);
            stored.LogoSplash = null;
            dataService.Update(stored);
            // The phone's version list is one entity short of the server's.
            dataService.Delete(dataService.Get<VersionsAppModel>(false).First(v => v.EntityModel == "Menu"));
            var speakers = new ConferencistWebServices();
            // The speaker is added on the server only; Task.Run keeps the call off the app's
            // thread, and Result blocks until the server answers.
            Assert.True(Task.Run(() => speakers.AddConferencist(91, 1003, new ConferencistModel { ConferencistId = 91, Name = "Nuevo" })).Result);
            Phone.Start();
            // This check runs before Settle: with an event stored, the first page is Splash2Page.
            Assert.IsType<Splash2Page>(Application.Current.MainPage);
            Phone.Settle();
            Assert.IsType<MasterPage>(Application.Current.MainPage);
            // After settling, speaker 91 is in local storage, so the refresh downloaded the
            // changed speakers.
            Assert.Contains(dataService.Get<ConferencistModel>(false), c => c.ConferencistId == 91);

            // The same refresh runs when the app goes to sleep.
            Assert.True(Task.Run(() => speakers.AddConferencist(92, 1003, new ConferencistModel { ConferencistId = 92, Name = "Otro" })).Result);
            Application.Current.SendSleep();
            // The refresh after SendSleep has nothing to await, so storage is polled every 200 ms
            // for up to 20 seconds; the assertion after the loop reports a timeout.
            var end = DateTime.UtcNow.AddSeconds(20);
            while (DateTime.UtcNow < end && !dataService.Get<ConferencistModel>(false).Any(c => c.ConferencistId == 92))
            {
                Thread.Sleep(200);
            }
            Assert.Contains(dataService.Get<ConferencistModel>(false), c => c.ConferencistId == 92);
        }

        [Fact]
        public void LeavingTheEventClearsTheSessionAndShowsTheEventList()
        {
            Enter(1001);
            // Runs the exit entry of the home menu as a tap would.
            Phone.Do(() => Menu("ExitPage").Column1Command.Execute(null));

            Assert.IsType<MultiEventPage>(Phone.CurrentPage());
            // Leaving clears the event code to an empty string and resets SecondTime, so the next
            // launch starts from the event list.
            Assert.Equal("", Settings.EventCode);
            Assert.False(Settings.SecondTime);
        }
    }
}
