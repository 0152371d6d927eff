/*
 * Binds the badge-printing page to a new PrintBadgeViewModel once InitializeComponent has built
 * the XAML.
 */
using Xamarin.Forms;
using MelbeTor.ViewModels;

namespace MelbeTor.Views
{
	public partial class PrintBadgePage : ContentPage
	{
		public PrintBadgePage()
		{
			PrintBadgeViewModel _PrintBadgeViewModel = new PrintBadgeViewModel();
			InitializeComponent();

			this.BindingContext = _PrintBadgeViewModel;
		}
	}
}
