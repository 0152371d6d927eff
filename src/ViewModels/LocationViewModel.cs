/*
 * Copies the first stored event's name, location, address and map into bindable properties once,
 * at construction. With no stored event all four stay null. An event whose EventMap64 is null gets
 * an image decoded from a base64 constant instead.
 */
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
    /// Where the entered event takes place and its map image, read from the stored event.
    /// </summary>
    public class LocationViewModel : ObservableBaseObject
    {
        public LocationViewModel()
        {
            var dataService = new DataService();
            var myEvent = dataService.First<EventModel>(false);
            if (myEvent == null)
            {
                return;
            }

            Name = myEvent.Name;
            Location = myEvent.Location;
            Address = myEvent.Address;
            EventMap = myEvent.EventMap64 ?? ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(Constant.Ejemplobanner)));
        }

        public string Name { get; set; }
        public string Location { get; set; }
        public string Address { get; set; }
        public ImageSource EventMap { get; set; }
    }
}
