/*
 * Shows a sponsor's details by wrapping the given SponsorModel in a DetailSponsorViewModel and
 * binding the page to it.
 */
using Xamarin.Forms;
using MelbeTor.ViewModels;
using MelbeTor.Models;
namespace MelbeTor.Views
{
	public partial class DetailsSponsorPage : ContentPage
	{
		public DetailsSponsorPage(SponsorModel Model)
		{
			DetailSponsorViewModel _DetailSponsorViewModel = new DetailSponsorViewModel(Model);
			InitializeComponent();

			this.BindingContext = _DetailSponsorViewModel;
		}
	}
}
