/*
 * Exercises the local SQLite layer through DataService and SQLiteConferencist: lookup by key,
 * reading a parent together with its children, replacing a row that has the same key, and emptying
 * a table. Each test starts from the new database the PhoneTest base gives it.
 */
using System.Collections.Generic;
using System.Linq;
using MelbeTor.Models;
using MelbeTor.Services;
using MelbeTor.SQLiteData;
using Xunit;

namespace MelbeTor.Tests
{
    public class StorageTests : PhoneTest
    {
        [Fact]
        public void FindMatchesTheKeyThroughGetHashCode()
        {
            var dataService = new DataService();
            dataService.Insert(new Favorite { FavoriteId = 1001 });
            dataService.Insert(new Favorite { FavoriteId = 1003 });

            // Find returns the row whose key is 1003, and null for a key no inserted row has.
            Assert.Equal(1003, dataService.Find<Favorite>(1003, false).FavoriteId);
            Assert.Null(dataService.Find<Favorite>(1002, false));
        }

        [Fact]
        public void ParentIsReadBackWithItsChildren()
        {
            var dataService = new DataService();
            // DeleteAllAndInsert leaves this client as the only stored row.
            dataService.DeleteAllAndInsert(new Client { ClientId = 1, Name = "C" });
            dataService.Insert(new Event { EventId = 1001, EventCode = 1001, EventName = "A", ClientId = 1 });
            dataService.Insert(new Event { EventId = 1002, EventCode = 1002, EventName = "B", ClientId = 1 });
            // This event belongs to client 2, which is not stored, so it must not show up among
            // client 1's events.
            dataService.Insert(new Event { EventId = 2001, EventCode = 2001, EventName = "Other", ClientId = 2 });

            // Passing true reads the client together with its child events.
            var client = dataService.First<Client>(true);

            // Names are sorted before comparing, since the order of loaded children is not relied
            // on.
            Assert.Equal(new[] { "A", "B" }, client.Events.Select(e => e.EventName).OrderBy(n => n));
            // Reading with children also links each event back to its parent client.
            Assert.Equal(1, dataService.Get<Event>(true).First(e => e.EventId == 1001).Client.ClientId);
        }

        [Fact]
        public void SaveReplacesRowsWithTheSameKeyAndDeleteAllEmptiesTheTable()
        {
            var speakers = new SQLiteConferencist();
            speakers.AddConferencist(new List<ConferencistModel> { new ConferencistModel { ConferencistId = 1, Name = "Ana" } });
            // The second save has the same ConferencistId, so it replaces the first row, leaving
            // one row with the later name.
            speakers.AddConferencist(new List<ConferencistModel> { new ConferencistModel { ConferencistId = 1, Name = "Ana María" } });

            Assert.Equal("Ana María", speakers.GetConferencist().Single().Name);

            // Clearing through DataService empties what SQLiteConferencist reads, so both work on
            // the same table.
            new DataService().DeleteAll<ConferencistModel>();
            Assert.Empty(speakers.GetConferencist());
        }
    }
}
