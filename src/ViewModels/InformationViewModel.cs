using System;
using System.IO;
using MelbeTor.Helpers;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using MelbeTor.Services;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    /// <summary>
    /// The entered event's header and description, read from the stored event when built, so
    /// InformationPage.LoadView can use them at once.
    /// </summary>
    public class InformationViewModel : ObservableBaseObject
    {
        public InformationViewModel()
        {
            var dataService = new DataService();
            var myEvent = dataService.First<EventModel>(false);
            if (myEvent == null)
            {
                return;
            }

            EventName = myEvent.Name;
            Location = myEvent.Location;
            EventInformation = myEvent.Description;
            Banner = myEvent.Banner64 ?? ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(Constant.Ejemplobanner)));
        }

        public string EventName { get; set; }
        public string Location { get; set; }
        public string EventInformation { get; set; }
        public ImageSource Banner { get; set; }
    }
}
