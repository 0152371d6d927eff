/*
 * Walks the schedule screens of event 1001 as a user does: day tabs, the day to venue to session
 * path, session and speaker details with their ratings and agenda button, grouped speaker search,
 * and participants with their cards. Open returns to the root and runs a home menu entry. Find<T>
 * searches the logical tree depth first. Items flattens grouped or plain list sources, Texts reads
 * one string property of each row by reflection, and Tap selects a row and returns the page
 * App.Navigator then shows. Offline runs put connectivity back to null in finally blocks, even
 * when an assertion fails.
 */
using System.Collections;
using System.Linq;
using MelbeTor.Helpers;
using MelbeTor.Host;
using MelbeTor.Models;
using MelbeTor.Services;
using MelbeTor.ViewModels;
using MelbeTor.Views;
using Plugin.Connectivity;
using Syncfusion.DataSource;
using Xamarin.Forms;
using Xunit;

namespace MelbeTor.Tests
{
    /// <summary>Schedule, my agenda, speakers and participants, from the home menu of event 1001.</summary>
    public class ScheduleTests : PhoneTest
    {
        /// <summary>
        /// Starts the app and enters event 1001 from the upcoming list, the same steps as
        /// GettingInTests.Enter.
        /// </summary>
        static void EnterCongress()
        {
            Phone.Start();
            Phone.Settle();
            var congress = MultiEventViewModel.GetInstance().Events.First(e => e.EventCode == 1001);
            Phone.Do(() => congress.SelectEventCommand.Execute(null));
        }

        /// <summary>Taps the home menu entry with that RootPage (after going back home) and returns the page opened.</summary>
        static Page Open(string rootPage)
        {
            // Popping to the root first means every Open starts from the home menu, whatever page
            // an earlier step left on top.
            Phone.Do(() => App.Navigator.PopToRootAsync(), 500);
            // A new MainViewModel lays the stored entries out in rows; the cells are flattened,
            // empty cells are skipped through ?., and First throws if no entry has that RootPage.
            var menu = new MainViewModel().MenuRows.SelectMany(r => new[] { r.Column1, r.Column2, r.Column3 }).First(m => m?.RootPage == rootPage);
            Phone.Do(() => MenuThreeColumns.GetInstance().GoToOption(menu), 1000);
            return App.Navigator.CurrentPage;
        }

        static T Find<T>(Element element) where T : Element
        {
            // Returns the element itself when it is a T, otherwise the first match found among its
            // logical children in order, searching each child fully before the next; null when the
            // subtree has none.
            return element as T ?? ((IElementController)element).LogicalChildren.Select(Find<T>).FirstOrDefault(e => e != null);
        }

        static object[] Items(Page page)
        {
            // Grouped lists such as the speakers list hold GroupResult items, so each group is
            // replaced by its rows and both kinds read as one flat array in display order.
            return Find<ListView>(page).ItemsSource.Cast<object>().SelectMany(i => i is GroupResult g ? g.Items : new[] { i }).ToArray();
        }

        static string[] Texts(Page page, string property)
        {
            // The property is read by reflection, so each row type must have a string property
            // with that name.
            return Items(page).Select(i => (string)i.GetType().GetProperty(property).GetValue(i)).ToArray();
        }

        /// <summary>Taps the list row whose property has that text and returns the page opened.</summary>
        static Page Tap(Page page, string property, string text)
        {
            // String == compares by value, so the text must match exactly, accents and case
            // included; First throws when no row matches.
            var item = Items(page).First(i => (string)i.GetType().GetProperty(property).GetValue(i) == text);
            // Setting SelectedItem fires the list's selection handling as a tap would, which is
            // what opens the next page.
            Phone.Do(() => Find<ListView>(page).SelectedItem = item, 1000);
            return App.Navigator.CurrentPage;
        }

        [Fact]
        public void ScheduleTabsShowEachDaysSessionsOnlineAndFromStorageOffline()
        {
            EnterCongress();
            var tabs = Assert.IsType<ScheduleTabbedPage>(Open("ScheduleTabbedPage"));
            // Tab titles are trimmed before comparing, so padding around the day names does not
            // matter.
            Assert.Equal(new[] { "Día 1", "Día 2" }, tabs.Children.Select(c => c.Title.Trim()));
            Assert.Equal(new[] { "Apertura", "Desarrollo móvil", "Nube y datos" }, Texts(tabs.Children[0], "Title"));

            var details = Assert.IsType<DetailsSchedulePage>(Tap(tabs.Children[0], "Title", "Apertura"));
            Assert.Equal("Apertura", ((DetailsScheduleViewModel)details.BindingContext).Schedule.Title);

            // The tabs opened online stored the sessions, and this second visit must show them
            // offline from those stored rows.
            CrossConnectivity.Offline = true;
            try
            {
                tabs = Assert.IsType<ScheduleTabbedPage>(Open("ScheduleTabbedPage"));
                Assert.Equal(new[] { "Día 1", "Día 2" }, tabs.Children.Select(c => c.Title.Trim()));
                Assert.Equal(new[] { "Taller de Xamarin", "Clausura" }, Texts(tabs.Children[1], "Title"));
            }
            finally
            {
                CrossConnectivity.Offline = null;
            }
        }

        [Fact]
        public void DayThenVenueThenSessionFromTheStoredRows()
        {
            EnterCongress();
            // Offline from the start, this whole path runs on the rows stored when the event was
            // entered.
            CrossConnectivity.Offline = true;
            try
            {
                var days = Open("ScheduleDayPage");
                Assert.Equal(new[] { "Día 1", "Día 2" }, Texts(days, "Description"));

                var venues = Assert.IsType<ScheduleLocationPage>(Tap(days, "Description", "Día 1"));
                // The venue page title is built from "AGENDA" and the chosen day, and the session
                // page title from the day and the venue.
                Assert.Equal("AGENDA Día 1", venues.Title);
                Assert.Equal(new[] { "Auditorio principal", "Sala 1", "Sala 2" }, Texts(venues, "LocationDescription"));

                var sessions = Assert.IsType<SchedulePage>(Tap(venues, "LocationDescription", "Sala 1"));
                Assert.Equal("Día 1 Sala 1", sessions.Title);
                Assert.Equal(new[] { "Desarrollo móvil" }, Texts(sessions, "Title"));

                Assert.IsType<DetailsSchedulePage>(Tap(sessions, "Title", "Desarrollo móvil"));
            }
            finally
            {
                CrossConnectivity.Offline = null;
            }
        }

        [Fact]
        public void SessionDetailsShowSpeakersTakeOneRatingAndAddToMyAgendaOnce()
        {
            EnterCongress();
            var tabs = (ScheduleTabbedPage)Open("ScheduleTabbedPage");
            var details = Tap(tabs.Children[0], "Title", "Apertura");
            // Describe collects the texts on the details page, and both speakers of the opening
            // session must be among them.
            var texts = Phone.Describe(details);
            Assert.Contains("Andrea Castro", texts);
            Assert.Contains("Martín Rojas", texts);

            // The picker takes one rating: enabled before, disabled once index 4 is chosen, and a
            // single row is stored with schedule 1 and value 4.
            var rating = Find<Picker>(details);
            Assert.True(rating.IsEnabled);
            Phone.Do(() => rating.SelectedIndex = 4, 1000);
            Assert.False(rating.IsEnabled);
            var stored = Assert.Single(new DataService().Get<CalificationScheduleModel>(false));
            Assert.Equal((1, 4), (stored.ScheduleId, stored.Value));

            var add = (IButtonController)Find<Button>(details);
            // Only messages shown after this count are compared, so the first click reports the
            // session as added and the second as already in the agenda, leaving one stored agenda
            // row.
            var seen = Phone.Shown.Count;
            Phone.Do(() => add.SendClicked(), 1000);
            Phone.Do(() => add.SendClicked(), 1000);
            Assert.Equal(new[] { "[alerta] Mi agenda: La sesión se agregó a su agenda. -> Aceptar", "[alerta] Mi agenda: Esta sesión ya está en su agenda. -> Aceptar" }, Phone.Shown.Skip(seen));
            Assert.Equal(1, Assert.Single(new DataService().Get<MyScheduleModel>(false)).ScheduleId);

            tabs = (ScheduleTabbedPage)Open("ScheduleTabbedPage");
            rating = Find<Picker>(Tap(tabs.Children[0], "Title", "Apertura"));
            // Opening the session again reads the stored rating, so the picker comes back at 4 and
            // stays disabled.
            Assert.Equal((4, false), (rating.SelectedIndex, rating.IsEnabled));
        }

        [Fact]
        public void MyAgendaShowsTheSessionsAddedSinceItWasLastOpened()
        {
            EnterCongress();
            // A new phone's agenda starts empty.
            Assert.Empty(Items(Open("MySchedulePage")));

            var tabs = (ScheduleTabbedPage)Open("ScheduleTabbedPage");
            var details = Tap(tabs.Children[1], "Title", "Clausura");
            // The first Button found on the details page is the add-to-agenda button.
            Phone.Do(() => ((IButtonController)Find<Button>(details)).SendClicked(), 1000);

            var agenda = Assert.IsType<MySchedulePage>(Open("MySchedulePage"));
            Assert.Equal(new[] { "Clausura" }, Texts(agenda, "Title"));
            details = Assert.IsType<DetailsSchedulePage>(Tap(agenda, "Title", "Clausura"));
            // The agenda row opens the details of schedule 5, the closing session added above.
            Assert.Equal(5, ((DetailsScheduleViewModel)details.BindingContext).Schedule.ScheduleId);
        }

        [Fact]
        public void SpeakersAreGroupedByInitialSearchedAndOpened()
        {
            EnterCongress();
            EventModulesTests.SyncUntilLater(() => Settings.SyncConferencist = true, () => Settings.SyncConferencist = false);
            var speakers = Assert.IsType<ConferencistGroupPage>(Open("ConferencistPage"));
            // The lambda reads the list source again on each call, so it reflects whatever the
            // search left in place.
            var groups = () => Find<ListView>(speakers).ItemsSource.Cast<GroupResult>().Select(g => g.Key).ToArray();
            Assert.Equal(new object[] { "A", "M", "S" }, groups());

            var search = Find<SearchBar>(speakers);
            // The search text has a leading space and is lower case, yet only the S group remains,
            // holding one speaker.
            Phone.Do(() => { search.Text = " sof"; ((ISearchBarController)search).OnSearchButtonPressed(); }, 1000);
            Assert.Equal(new object[] { "S" }, groups());
            Assert.Equal(new[] { "Sofía Vargas" }, Texts(speakers, "CompleteNames"));

            var details = Assert.IsType<DetailsConferencistPage>(Tap(speakers, "CompleteNames", "Sofía Vargas"));
            Assert.Equal("Sofía Vargas", ((DetailsConferencistViewModel)details.BindingContext).CompleteNames);
        }

        [Fact]
        public void SpeakerShowsFieldsAndTalksTakesOneRatingAndOpensATalk()
        {
            EnterCongress();
            var details = Tap(Open("ConferencistPage"), "CompleteNames", "Martín Rojas");
            var speaker = (DetailsConferencistViewModel)details.BindingContext;
            // A speaker's company and job fields are shown, and both icons are set.
            Assert.Equal(("Apps Ltda.", "Desarrollador móvil"), (speaker.Company, speaker.Job));
            Assert.NotNull(speaker.IconCompany);
            Assert.NotNull(speaker.IconAgenda);
            // Talk titles are sorted before comparing, since the test does not depend on their
            // order.
            Assert.Equal(new[] { "Apertura", "Desarrollo móvil", "Taller de Xamarin" }, Texts(details, "Title").OrderBy(t => t));

            var rating = Find<Picker>(details);
            // Choosing rating 5 disables the picker and stores one row for speaker 2 with value 5.
            Phone.Do(() => rating.SelectedIndex = 5, 1000);
            Assert.False(rating.IsEnabled);
            var stored = Assert.Single(new DataService().Get<CalificationConferencistModel>(false));
            Assert.Equal((2, 5), (stored.ConferencistId, stored.Value));

            var talk = Assert.IsType<DetailsSchedulePage>(Tap(details, "Title", "Taller de Xamarin"));
            // Tapping one of the speaker's talks opens its session details, schedule 4.
            Assert.Equal(4, ((DetailsScheduleViewModel)talk.BindingContext).Schedule.ScheduleId);

            // Opening the speaker again shows the stored rating, still disabled, and adds no
            // second row.
            rating = Find<Picker>(Tap(Open("ConferencistPage"), "CompleteNames", "Martín Rojas"));
            Assert.Equal((5, false), (rating.SelectedIndex, rating.IsEnabled));
            Assert.Single(new DataService().Get<CalificationConferencistModel>(false));
        }

        [Fact]
        public void ParticipantsOpenTheirCard()
        {
            EnterCongress();
            var participants = Assert.IsType<ParticipantsPage>(Open("ParticipantsPage"));
            // The participants are listed in this order.
            Assert.Equal(new[] { "Ana Gómez", "Bruno Díaz", "Carla Ruiz" }, Texts(participants, "CompleteNames"));

            var card = Assert.IsType<DetailsParticipantPage>(Tap(participants, "CompleteNames", "Carla Ruiz"));
            var texts = Phone.Describe(card);
            // The card shows the participant's company, email and role.
            Assert.Contains("Empresa Carla", texts);
            Assert.Contains("carla@example.org", texts);
            Assert.Contains("Conferencista", texts);
        }

        [Fact]
        public void ParticipantsNotStoredAreFetchedAndShown()
        {
            EnterCongress();
            var dataService = new DataService();
            // With no stored persons, the participants page must get them from the event's person
            // service.
            dataService.DeleteAll<PersonModel>();

            // With the participants' service out of reach the page stays, empty and no longer busy.
            var stored = dataService.First<EventModel>(false);
            var address = stored.PersonWebService;
            // The service address is saved, then pointed at a loopback port so the fetch fails.
            stored.PersonWebService = "http://127.0.0.1:9/GetAllPerson";
            dataService.Update(stored);
            var failed = (PersonViewModel)Open("ParticipantsPage").BindingContext;
            Assert.Empty(failed.ListPerson);
            // After the failed fetch the list is empty and IsBusy is false, so the failure clears
            // the busy flag.
            Assert.False(failed.IsBusy);

            // With the saved address restored, the same page fills from the server.
            stored.PersonWebService = address;
            dataService.Update(stored);
            var participants = Open("ParticipantsPage");
            Assert.Equal(new[] { "Ana Gómez", "Bruno Díaz", "Carla Ruiz" }, Texts(participants, "CompleteNames"));
        }
    }
}
