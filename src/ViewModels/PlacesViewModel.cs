using System.Collections.ObjectModel;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class PlacesViewModel : ObservableBaseObject
    {
        public PlacesViewModel(PlacesType placesType)
        {
        }

        public string Title { get; set; }
        public ObservableCollection<Place> Places { get; set; }
    }
}
