/*
 * Shows the stored event's location on a map. At construction the event's coordinates are read
 * from the local data service, and one pin is added with the map centered on it. A slider drives
 * the zoom: each value change recenters the map on its current visible center with a square span
 * derived from the slider. OnAppearing resets the slider to the middle.
 */
using MelbeTor.Models;
using MelbeTor.Services;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace MelbeTor.Views
{
    public partial class UbicationsPage : ContentPage
    {
        #region Attributes

        GeolocatorService geolocatorService;
        DialogService dialogService;
        DataService dataService;

        #endregion

        #region Builder

        public UbicationsPage()
        {
            InitializeComponent();
            BindingContext = new ViewModels.UbicationsViewModel();
            geolocatorService = new GeolocatorService();
            dialogService = new DialogService();
            dataService = new DataService();
            MoveToCurrentLocation();
        }

        #endregion

        #region Methos Ovirrides

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Setting 0.5 raises ValueChanged when it differs from the current value, which sets
            // zoom level 9.
            Slider.Value = 0.5;
        }

        #endregion

        #region Methods
        private void MoveToCurrentLocation()
        {
            ShowPoins();
        }

        private void ShowPoins()
        {
            var evenModel = dataService.First<EventModel>(false);

            // No event, or an empty coordinate, leaves the map without a pin and where it is.
            if (evenModel == null || String.IsNullOrEmpty(evenModel.Latitud) || String.IsNullOrEmpty(evenModel.Longitud))
                return;

            // Commas become dots so that a decimal comma parses under the invariant culture; for
            // example "4,6097" becomes 4.6097.
            string latitudReplace = evenModel.Latitud.Replace(',', '.');

            string longitudReplace = evenModel.Longitud.Replace(',', '.');

            var latitude = Double.Parse(latitudReplace.Replace(',', '.'), CultureInfo.InvariantCulture);

            var longitude = Double.Parse(longitudReplace.Replace(',', '.'), CultureInfo.InvariantCulture);

            // A coordinate of exactly 0 on either axis is taken as not set, and no pin is added.
            if (evenModel != null && latitude != 0 && longitude != 0)
            {
                var position = new Position(latitude, longitude);

                var pin = new Pin
                {
                    Label = evenModel.Name,
                    Position = position,
                    Address = evenModel.Location,
                    Type = PinType.SearchResult

                };

                MyMap.Pins.Add(pin);

                // Centers on the event with a one-mile radius.
                MyMap.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMiles(1)));


            }
        }
        #endregion


        #region Methods Xaml
        private void Handle_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            if (MyMap == null || MyMap.VisibleRegion == null)
                return;

            // The slider value from 0 to 1 maps to a zoom from 0 to 18, rounded by
            // Convert.ToInt16. The span is 360 / 2^zoom degrees. For example, a slider at 0.5
            // gives zoom 9 and 360 / 512 = 0.703125 degrees, while 0 gives the full 360 degrees.
            short zoom = Convert.ToInt16(Slider.Value * 18);
            double LongitudeDegrees = 360 / Math.Pow(2, zoom);

            MyMap.MoveToRegion(new MapSpan(MyMap.VisibleRegion.Center, LongitudeDegrees, LongitudeDegrees));

        }
        #endregion
    }
}
