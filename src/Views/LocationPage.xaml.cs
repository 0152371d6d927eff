/*
 * Shows location information by binding the page to a field-held LocationViewModel.
 */
using Xamarin.Forms;
using MelbeTor.ViewModels;

namespace MelbeTor.Views
{
	public partial class LocationPage : ContentPage
	{
		LocationViewModel _LocationViewModel = new LocationViewModel();

		public LocationPage()
		{
			InitializeComponent();

			this.BindingContext = _LocationViewModel;
		}
	}
}
