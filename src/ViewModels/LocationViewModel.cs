using System.Collections.ObjectModel;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class LocationViewModel : ObservableBaseObject
    {
        public LocationViewModel()
        {
        }

        public string Name { get; set; }
        public string Location { get; set; }
        public string Address { get; set; }
        public ImageSource EventMap { get; set; }
    }
}
