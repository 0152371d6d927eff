/*
 * Builds the page from its XAML, then binds it to a DetailsParticipanViewModel made from the given
 * person.
 */
using MelbeTor.Models;
using MelbeTor.ViewModels;
using Xamarin.Forms;

namespace MelbeTor.Views
{
    public partial class DetailsParticipantPage : ContentPage
    {
        public DetailsParticipantPage(PersonModel model)
        {
            InitializeComponent();
            this.BindingContext = new DetailsParticipanViewModel(model);
        }
    }
}
