// Stand-in for the Xamarin.Forms.Maps package (not served here): the map view of the app's
// UbicationsPage. Drawing a map is a platform renderer's job, so this view keeps the pins and the region
// the app asks for, and shows nothing itself.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.Maps
{
    public class Map : View
    {
        MapSpan visibleRegion;

        public IList<Pin> Pins { get; } = new ObservableCollection<Pin>();

        /// <summary>The region last moved to; null until MoveToRegion is called.</summary>
        public MapSpan VisibleRegion
        {
            get => visibleRegion;
            private set
            {
                visibleRegion = value;
                OnPropertyChanged();
            }
        }

        public void MoveToRegion(MapSpan mapSpan)
        {
            VisibleRegion = mapSpan ?? throw new ArgumentNullException(nameof(mapSpan));
        }
    }

    public enum PinType
    {
        Generic,
        Place,
        SavedPin,
        SearchResult,
    }

    public class Pin
    {
        public string Label { get; set; }
        public string Address { get; set; }
        public Position Position { get; set; }
        public PinType Type { get; set; }
    }
}
