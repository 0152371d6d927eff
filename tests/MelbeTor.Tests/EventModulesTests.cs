/*
 * Drives the phone host through the home-menu modules of event 1001 and checks what each page
 * shows or opens. Each test first calls EnterCongress, which clears the recorded output and queued
 * answers, starts the phone and selects the event; Tap then finds the stored menu row by its
 * RootPage and runs that option. Phone.Do is given an action and a time in milliseconds,
 * Phone.Shown is searched for messages and for "[abre]" entries naming opened addresses, and
 * Phone.Answers holds replies queued before the tap that prompts. Settings sync flags and
 * Constant.UrlGeneralService are shared static state, so tests that change them clear or restore
 * them.
 */
using System.Linq;
using MelbeTor.Helpers;
using MelbeTor.Host;
using MelbeTor.Models;
using MelbeTor.Services;
using MelbeTor.ViewModels;
using MelbeTor.Views;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xunit;

namespace MelbeTor.Tests
{
    /// <summary>
    /// The event modules opened from the home menu of event 1001.
    /// </summary>
    public class EventModulesTests : PhoneTest
    {
        [Fact]
        public void InformationShowsTheEventHeaderAndDescription()
        {
            EnterCongress();

            Tap("InformationPage");

            var text = Phone.Describe(Assert.IsType<InformationPage>(Phone.CurrentPage()));
            Assert.Contains("Congreso de Tecnología", text);
            Assert.Contains("Centro de Convenciones Ágora", text);
            Assert.Contains("Descripción de Congreso de Tecnología.", text);
        }

        [Fact]
        public void LocationShowsTheAddressAndTheMapPinsTheEventAndZooms()
        {
            EnterCongress();

            Tap("LocationPage");
            var location = Phone.Describe(Assert.IsType<LocationPage>(Phone.CurrentPage()));
            Assert.Contains("Centro de Convenciones Ágora", location);
            Assert.Contains("Calle 26 # 59-51", location);

            Tap("UbicationsPage");
            // FindByName looks the map up by its x:Name in the page's name scope, so renaming
            // MyMap in the XAML breaks this lookup.
            var map = Assert.IsType<UbicationsPage>(Phone.CurrentPage()).FindByName<Map>("MyMap");
            // Assert.Single fails on zero pins or more than one, so showing the page must not add
            // the event's pin twice.
            var pin = Assert.Single(map.Pins);
            Assert.Equal("Congreso de Tecnología", pin.Label);
            Assert.Equal(4.6097, pin.Position.Latitude);
            Assert.Equal(-74.0817, pin.Position.Longitude);
            // The region height is compared as an exact double, so the page must produce this
            // quotient bit for bit; a rounded value fails.
            Assert.Equal(360 / 512.0, map.VisibleRegion.LatitudeDegrees);
        }

        [Fact]
        public void SponsorsListRefreshesAndOpensASponsor()
        {
            EnterCongress();

            Tap("SponsorPage");
            var sponsors = (SponsorViewModel)Assert.IsType<SponsorPage>(Phone.CurrentPage()).BindingContext;
            // A refresh while the sync is downloading the sponsors waits for it to end.
            SyncUntilLater(() => Settings.SyncSponsor = true, () => Settings.SyncSponsor = false);
            Phone.Do(() => sponsors.RefreshCommand.Execute(null), 1000);
            // The names are compared as an ordered sequence, so the list must keep this order
            // after the refresh.
            Assert.Equal(new[] { "Nubes S.A.", "Apps Ltda." }, sponsors.ListSponsor.Select(s => s.Name));
            // Setting SelectedSponsor, not a command, is what opens the detail page.
            Phone.Do(() => sponsors.SelectedSponsor = sponsors.ListSponsor.First(s => s.Name == "Apps Ltda."), 1000);

            var text = Phone.Describe(Assert.IsType<DetailsSponsorPage>(Phone.CurrentPage()));
            // The doubled full stop is the sponsor name's own period followed by the sentence's.
            Assert.Contains("Patrocinador Apps Ltda..", text);

            // An event with no sponsors keeps none of this one's.
            Tap("ExitPage");
            // ExitPage leads back to the event list, whose Past collection holds event 1002.
            var past = MultiEventViewModel.GetInstance().Past.Single(e => e.EventCode == 1002);
            Phone.Do(() => past.SelectEventCommand.Execute(null), 1000);
            Assert.Equal("1002", Settings.EventCode);
            // Reading the stored sponsors after switching events proves that the previous event's
            // rows were removed, not merely hidden.
            Assert.Empty(new DataService().Get<SponsorModel>(false));
        }

        [Fact]
        public void NewsOpensAnArticleItsVideoAndItsLink()
        {
            EnterCongress();

            Tap("NewsPage");
            var newsPage = Assert.IsType<NewsPage>(Phone.CurrentPage());
            Assert.Equal("Noticias", newsPage.Title);
            SyncUntilLater(() => Settings.SyncNews = true, () => Settings.SyncNews = false);
            Phone.Do(() => ((NewsViewModel)newsPage.BindingContext).RefreshCommand.Execute(null), 1000);
            // Each row shows Video and Enlace only when its address is set.
            var rows = ((ListView)newsPage.Content).TemplatedItems.Cast<ViewCell>().ToList();
            // Finds the cell bound to the given NewsId, takes the third child of its outer
            // StackLayout, and joins the text of its visible buttons with spaces; for example,
            // article 2, which has both addresses, gives "Video Enlace", and article 1, which has
            // no video, gives "Enlace".
            string Buttons(int newsId) => string.Join(" ", ((StackLayout)((StackLayout)rows.Single(c => ((NewsModel)c.BindingContext).NewsId == newsId).View).Children[2])
                .Children.Where(b => b.IsVisible).Select(b => ((Button)b).Text));
            Assert.Equal("Enlace", Buttons(1));
            Assert.Equal("Video Enlace", Buttons(2));
            var article = ((NewsViewModel)newsPage.BindingContext).NewsList.First(n => n.NewsId == 2);
            Phone.Do(() => article.SelectedNewsCommand.Execute(null), 1000);

            var web = (WebView)Assert.IsType<DetailsNewsPage>(Phone.CurrentPage()).Content;
            // The detail page shows LongDescription as inline HTML rather than loading an address.
            Assert.Equal(article.LongDescription, ((HtmlWebViewSource)web.Source).Html);

            // Both commands run inside one Do, so both addresses must be recorded within that
            // single wait.
            Phone.Do(() =>
            {
                article.ShowVideoCommand.Execute(null);
                article.ShowUrlCommand.Execute(null);
            }, 500);
            Assert.Contains("[abre] https://www.youtube.com/watch?v=dQw4w9WgXcQ", Phone.Shown);
            Assert.Contains("[abre] https://example.org/noticias", Phone.Shown);
        }

        [Fact]
        public void PlacesGoFromCategoryToPlaceAndARefreshKeepsOneRowPerPlace()
        {
            EnterCongress();

            Tap("PlacePage");
            var types = (PlaceTypesViewModel)Assert.IsType<PlaceTypesPage>(Phone.CurrentPage()).BindingContext;
            // A second download re-saves the places over the stored ones.
            Phone.Do(() => types.RefreshCommand.Execute(null), 1000);
            // Three rows after a second download show that places are saved over existing rows,
            // not appended beside them.
            Assert.Equal(3, new DataService().Get<Place>(false).Count);

            Phone.Do(() => types.PlaceTypes.First(t => t.Name == "Restaurantes").SelectPlacesTypeCommand.Execute(null), 1000);
            var placesPage = Assert.IsType<PlacesPage>(Phone.CurrentPage());
            Assert.Equal("Restaurantes", placesPage.Title);
            var places = ((PlacesViewModel)placesPage.BindingContext).Places;
            Assert.Equal(new[] { "Restaurante Central", "Café del Parque" }, places.Select(p => p.Name));

            // Index 1 is Café del Parque, by the order asserted just above.
            Phone.Do(() => places[1].SelectPlaceCommand.Execute(null), 1000);
            var text = Phone.Describe(Assert.IsType<DetailsPlacePage>(Phone.CurrentPage()));
            Assert.Contains("Lugar: Café del Parque.", text);
            Assert.Contains("Calle 93 # 11-20", text);
        }

        [Fact]
        public void VideoClipOpensOutside()
        {
            EnterCongress();

            Tap("VideoClipsPage");
            var clips = (VideoClipsViewModel)Assert.IsType<VideoClipsPage>(Phone.CurrentPage()).BindingContext;
            Assert.Equal(2, clips.ListVideoClips.Count);
            Phone.Do(() => clips.SelectedVideo = clips.ListVideoClips[0], 500);

            Assert.Contains("[abre] https://www.youtube.com/watch?v=dQw4w9WgXcQ", Phone.Shown);

            // With the server out of reach the page stays, empty and no longer busy.
            var server = Constant.UrlGeneralService;
            // An address on the local machine that the test expects nothing to answer, so loading
            // the clips fails.
            Constant.UrlGeneralService = "http://127.0.0.1:9/";
            try
            {
                Tap("VideoClipsPage");
            }
            finally
            {
                // Restoring in finally keeps the shared address correct for later tests even if
                // Tap throws.
                Constant.UrlGeneralService = server;
            }
            // A new page instance is read here; the earlier view model is not reused.
            var failed = (VideoClipsViewModel)Assert.IsType<VideoClipsPage>(Phone.CurrentPage()).BindingContext;
            Assert.Empty(failed.ListVideoClips);
            Assert.False(failed.IsBusy);
        }

        [Fact]
        public void SocialNetworkOpensInTheApp()
        {
            EnterCongress();

            Tap("SocialMediaPage");
            var social = (SocialMediaViewModel)Assert.IsType<SocialMediaPage>(Phone.CurrentPage()).BindingContext;
            Phone.Do(() => social.SelectedSocialMedia = social.ListSocialMedia.First(s => s.Name == "Twitter"), 1000);

            var page = Assert.IsType<DetailsSocialMediaPage>(Phone.CurrentPage());
            Assert.Equal("Twitter", page.Title);
            Assert.Equal("https://twitter.com/example", ((UrlWebViewSource)((WebView)page.Content).Source).Url);
        }

        [Fact]
        public void DocumentsAreListedAndOneOpensOutside()
        {
            EnterCongress();

            Tap("DocumentsPage");
            var page = Assert.IsType<DocumentsPage>(Phone.CurrentPage());
            var text = Phone.Describe(page);
            Assert.Contains("- Programa", text);
            Assert.Contains("- Mapa del recinto", text);
            Assert.DoesNotContain("Reglamento", text);
            var documents = (DocumentsViewModel)page.BindingContext;
            Phone.Do(() => documents.SelectedDocument = documents.ListDocuments[1], 500);

            Assert.Contains("[abre] https://example.org/docs/mapa.pdf", Phone.Shown);
        }

        [Fact]
        public void RegistrationOpensOutsideOrInTheApp()
        {
            EnterCongress();

            // The answer must be queued before Tap, since the choice is asked for during the tap.
            Phone.Answers.Enqueue("Externo");
            Tap("RegisterPage");
            Assert.Contains("[abre] https://example.org/register", Phone.Shown);

            Phone.Answers.Enqueue("En App");
            Tap("RegisterPage");
            var page = Assert.IsType<RegisterPage>(Phone.CurrentPage());
            // Choosing in-app opens RegisterPage, whose view model carries the event's
            // registration address.
            Assert.Equal("https://example.org/register", ((WebRegisterViewModel)page.BindingContext).SourceUrl);
        }

        [Fact]
        public void SurveyOpensOutsideOrInTheApp()
        {
            EnterCongress();

            Phone.Answers.Enqueue("Externo");
            Tap("SurveyPage");
            Assert.Contains("[abre] https://example.org/survey", Phone.Shown);

            Phone.Answers.Enqueue("En App");
            Tap("SurveyPage");
            var page = Assert.IsType<WebSurveyPage>(Phone.CurrentPage());
            Assert.Equal("https://example.org/survey", ((WebsurveyViewModel)page.BindingContext).SourceUrl);
        }

        [Fact]
        public void OutsideLinkOpensAfterConfirmation()
        {
            EnterCongress();

            // The confirmation reply is queued in advance; without it the link would not open.
            Phone.Answers.Enqueue("Si");
            Tap("GeneralUrlPage");

            Assert.Contains("[abre] https://example.org/", Phone.Shown);
        }

        [Fact]
        public void MissingAddressesShowTheirMessageAndGoBackHome()
        {
            EnterCongress();
            var dataService = new DataService();
            var stored = dataService.First<EventModel>(false);
            // An empty string and a null are both set so that both forms of a missing address are
            // covered.
            stored.UrlForm = "";
            stored.UrlSurvey = null;
            dataService.Update(stored);
            var link = dataService.Get<Models.Menu>(false).First(m => m.RootPage == "GeneralUrlPage");
            // The test treats an empty Font on the link menu row as the link having no address.
            link.Font = "";
            dataService.Update(link);

            // Five cases: each module with each answer the user can give.
            foreach (var (rootPage, choice) in new[] { ("RegisterPage", "Externo"), ("RegisterPage", "En App"), ("SurveyPage", "Externo"), ("SurveyPage", "En App"), ("GeneralUrlPage", "Si") })
            {
                // Taken before the tap so NotSame can show that MainPage was replaced by a new
                // MasterPage rather than left in place.
                var home = Application.Current.MainPage;
                Phone.Shown.Clear();
                Phone.Answers.Enqueue(choice);
                Tap(rootPage);
                // Either message is accepted, since the missing-address texts differ between
                // modules.
                Assert.Contains(Phone.Shown, s => s.Contains("No existe una") || s.Contains("Modulo no disponible"));
                Assert.NotSame(home, Assert.IsType<MasterPage>(Application.Current.MainPage));
                Assert.IsType<MainDinamicPage>(Phone.CurrentPage());
            }
            // Checked once after the loop: no case may have opened any address.
            Assert.DoesNotContain(Phone.Shown, s => s.StartsWith("[abre]"));
        }

        /// <summary>Starts the phone and enters event 1001 from the event list, as a user does.</summary>
        static void EnterCongress()
        {
            // Output and answers are shared across tests, so leftovers from an earlier test are
            // cleared before starting.
            Phone.Shown.Clear();
            Phone.Answers.Clear();
            Phone.Start();
            Phone.Settle();
            // The event is entered through the singleton list's command, as a user's selection
            // would do.
            var congress = MultiEventViewModel.GetInstance().Events.First(e => e.EventCode == 1001);
            Phone.Do(() => congress.SelectEventCommand.Execute(null), 1000);
            Assert.IsType<MasterPage>(Application.Current.MainPage);
        }

        /// <summary>Sets a sync flag as the event refresh does while it downloads, and clears it 1.5 s later.</summary>
        internal static void SyncUntilLater(System.Action set, System.Action clear)
        {
            set();
            // The delayed clear is not awaited; it runs on its own 1.5 s after the flag is set,
            // while the caller goes on.
            System.Threading.Tasks.Task.Delay(1500).ContinueWith(_ => clear());
        }

        /// <summary>Taps the home-menu entry that opens the given RootPage.</summary>
        static void Tap(string rootPage)
        {
            // First throws if no stored menu row has this RootPage, so the name must match the
            // stored menu exactly.
            var menu = new DataService().Get<Models.Menu>(false).First(m => m.RootPage == rootPage);
            // The option is opened through the menu singleton, the same path as a tap on the home
            // menu.
            Phone.Do(() => MenuThreeColumns.GetInstance().GoToOption(menu), 1000);
        }
    }
}
