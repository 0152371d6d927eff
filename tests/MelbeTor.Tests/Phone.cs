using System;
using System.IO;
using System.Linq;
using MelbeTor.Helpers;
using MelbeTor.StandIn;
using Microsoft.AspNetCore.Builder;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelbeTor.Tests
{
    /// <summary>
    /// The stand-in server on a free loopback port, shared by the tests, with the app pointed at it.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        readonly WebApplication server;

        public ServerFixture()
        {
            server = StandInServer.Build(0);
            server.StartAsync().Wait();
            Constant.UrlGeneralService = server.Urls.First() + "/";
        }

        public void Dispose()
        {
            server.StopAsync().Wait();
        }
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<ServerFixture>
    {
    }

    /// <summary>
    /// Each test gets a new phone: a fresh data folder (database and settings) set up as the Host does.
    /// </summary>
    [Collection("app")]
    public abstract class PhoneTest
    {
        protected PhoneTest()
        {
            Host.Phone.SetUp(Path.Combine(Path.GetTempPath(), "melbetor-tests", Guid.NewGuid().ToString("N")));
            Plugin.Connectivity.CrossConnectivity.Offline = null;
            Host.Phone.Answers.Clear();
            Host.Phone.Shown.Clear();
        }
    }
}
