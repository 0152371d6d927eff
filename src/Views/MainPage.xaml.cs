using Xamarin.Forms;
using MelbeTor.ViewModels;

namespace MelbeTor.Views
{
	public partial class MainPage : ContentPage
	{
		/// <summary>
		/// Binds the main page's XAML to a freshly created MainViewModel.
		/// </summary>
		public MainPage()
		{
			InitializeComponent();
			this.BindingContext = new MainViewModel();
		}
	}
}
