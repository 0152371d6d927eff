/*
 * Checks which page the app shows first for each combination of stored session settings, with the
 * service URL pointed at a loopback port so only local state decides. Launch sets SecondTime,
 * starts the app, captures MainPage right away so the first page is recorded before anything can
 * navigate on, and then settles. The test also counts device registrations across its four
 * launches.
 */
using MelbeTor.Helpers;
using MelbeTor.Host;
using MelbeTor.Models;
using MelbeTor.SQLiteData;
using MelbeTor.Views;
using Xamarin.Forms;
using Xunit;

namespace MelbeTor.Tests
{
    public class StartTests : PhoneTest
    {
        static Page Launch(bool secondTime = true)
        {
            Settings.SecondTime = secondTime;
            Phone.Start();
            // The page is captured before Settle, so later navigation does not replace what the
            // first page was.
            var page = Application.Current.MainPage;
            Phone.Settle(1000);
            return page;
        }

        [Fact]
        public void FirstPageFollowsTheStoredSessionAndTheDeviceRegistersOnEveryLaunch()
        {
            var server = Constant.UrlGeneralService;
            Constant.UrlGeneralService = "http://127.0.0.1:9/";
            // The registration count is taken as a baseline, so registrations made before this
            // test do not matter.
            var registrations = Phone.Registrations;

            // A first launch (SecondTime false) starts on SplashPage.
            Assert.IsType<SplashPage>(Launch(false));

            Settings.EventCode = Settings.EventPrevious = "1001";
            // The current and previous event codes match, but no event row is stored, so the
            // launch goes to SyncPage.
            Assert.IsType<SyncPage>(Launch());

            Settings.EventCode = Settings.EventPrevious = "1001";
            new SQLiteEvent().AddEvent(new EventModel { EventId = 1001, EventCode = "1001" });
            // The same codes with the event row stored give Splash2Page.
            Assert.IsType<Splash2Page>(Launch());

            Settings.EventPrevious = "1001";
            Settings.EventCode = "1003";
            // A current code that differs from the previous one starts on SplashPage again.
            Assert.IsType<SplashPage>(Launch());

            // Each of the four launches added one registration, even though the service URL could
            // not be reached.
            Assert.Equal(registrations + 4, Phone.Registrations);
            Constant.UrlGeneralService = server;
        }
    }
}
