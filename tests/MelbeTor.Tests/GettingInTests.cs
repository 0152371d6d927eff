using System.Linq;
using MelbeTor.Helpers;
using MelbeTor.Host;
using MelbeTor.Models;
using MelbeTor.ViewModels;
using MelbeTor.Views;
using Xamarin.Forms;
using Xunit;

namespace MelbeTor.Tests
{
    public class GettingInTests : PhoneTest
    {
        [Fact]
        public void EnteringAnEventDownloadsItAndOpensTheHomeMenu()
        {
            Phone.Start();
            Phone.Settle();
            var list = Assert.IsType<MultiEventPage>(Phone.CurrentPage());
            var congress = MultiEventViewModel.GetInstance().Events.First(e => e.EventCode == 1001);

            Phone.Do(() => congress.SelectEventCommand.Execute(null));

            var home = Assert.IsType<MasterPage>(Application.Current.MainPage);
            Assert.Equal("1001", Settings.EventCode);
            var rows = ((MainViewModel)Phone.CurrentPage().BindingContext).MenuRows;
            Assert.Contains(rows, r => r.Column1.RootPage == "InformationPage" || r.Column2?.RootPage == "InformationPage" || r.Column3?.RootPage == "InformationPage");
        }
    }
}
