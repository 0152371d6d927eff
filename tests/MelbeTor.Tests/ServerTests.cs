/*
 * Calls the web-service clients directly against the shared server from the "app" collection,
 * without a phone, to check how the server filters lists and that writes can be read back. Being
 * in that collection, these tests use the service URL set by ServerFixture and run one at a time
 * with the phone tests.
 */
using System.Linq;
using System.Threading.Tasks;
using MelbeTor.Models;
using MelbeTor.WebServices;
using Xunit;

namespace MelbeTor.Tests
{
    [Collection("app")]
    public class ServerTests
    {
        [Fact]
        public async Task ListsAreFilteredByTheRequestAndWritesAreReadBack()
        {
            // The day is sent with surrounding spaces and lower case, yet only "Día 1" sessions
            // come back, in ascending starting hour; an unknown event code gives an empty list.
            var schedules = await new ScheduleWebServices().GetAllScheduleByDay(" día 1 ", "1001");
            Assert.NotEmpty(schedules);
            Assert.All(schedules, s => Assert.Equal("Día 1", s.DayDescription));
            Assert.Equal(schedules.Select(s => s.StartingHour).OrderBy(h => h), schedules.Select(s => s.StartingHour));
            Assert.Empty(await new ScheduleWebServices().GetAllScheduleByDay("Día 1", "9999"));

            var badges = new PrintBadgeWebServices();
            // Before any request the user has no printer name. The first AddPrintBadge answers
            // code 1 and assigns a printer. A repeat answers code 3 with that printer name in
            // Message.
            Assert.Equal("", (await badges.GetPrintByUser("6", "1002")).NamePrint);
            Assert.Equal(1, (await badges.AddPrintBadge("6", "6", "1002", "1002")).Code);
            var printer = (await badges.GetPrintByUser("6", "1002")).NamePrint;
            Assert.NotEmpty(printer);
            var again = await badges.AddPrintBadge("6", "6", "1002", "1002");
            Assert.Equal(3, again.Code);
            Assert.Equal(printer, again.Message);

            var speakers = new ConferencistWebServices();
            // Speaker 93 is added and modified under event 1002; the same id under event 1001
            // reads back null, so speakers are kept per event.
            Assert.True(await speakers.AddConferencist(93, 1002, new ConferencistModel { ConferencistId = 93, Name = "Nueva" }));
            Assert.True(await speakers.ModifyConferencist(93, 1002, new ConferencistModel { ConferencistId = 93, Name = "Nueva Ponente" }));
            Assert.Equal("Nueva Ponente", (await speakers.GetConferencistById(93, 1002)).Name);
            Assert.Null(await speakers.GetConferencistById(93, 1001));
        }
    }
}
