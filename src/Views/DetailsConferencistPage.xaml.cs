/*
 * Shows one speaker by passing the given model to a new DetailsConferencistViewModel, which
 * becomes the binding context.
 */
using MelbeTor.Models;
using MelbeTor.ViewModels;
using Xamarin.Forms;

namespace MelbeTor.Views
{
    public partial class DetailsConferencistPage : ContentPage
    {
        public DetailsConferencistPage(ConferencistModel model)
        {
            InitializeComponent();
            this.BindingContext = new DetailsConferencistViewModel(model);
        }
    }
}
