using System.Collections.ObjectModel;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;

namespace MelbeTor.ViewModels
{
    /// <summary>
    /// The places of one category, as it was loaded on PlaceTypesPage.
    /// </summary>
    public class PlacesViewModel : ObservableBaseObject
    {
        public PlacesViewModel(PlacesType placesType)
        {
            Title = placesType.Name;
            Places = new ObservableCollection<Place>(placesType.Places);
        }

        public string Title { get; set; }
        public ObservableCollection<Place> Places { get; set; }
    }
}
