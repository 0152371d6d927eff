/*
 * Builds the page from its XAML, then binds it to a DetailsPlacesViewModel made from the given
 * place.
 */
using MelbeTor.Models;
using MelbeTor.ViewModels;
using Xamarin.Forms;

namespace MelbeTor.Views
{
    public partial class DetailsPlacePage : ContentPage
    {
        public DetailsPlacePage(Place place)
        {
            InitializeComponent();
            this.BindingContext = new DetailsPlacesViewModel(place);
        }
    }
}
