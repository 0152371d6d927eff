/*
 * Binds the participants page to a new PersonViewModel once InitializeComponent has built the
 * XAML.
 */
using Xamarin.Forms;
using MelbeTor.ViewModels;

namespace MelbeTor.Views
{
	public partial class ParticipantsPage : ContentPage
	{
		public ParticipantsPage()
		{
			PersonViewModel _PersonViewModel = new PersonViewModel();
			InitializeComponent();

			this.BindingContext = _PersonViewModel;
		}
	}
}
