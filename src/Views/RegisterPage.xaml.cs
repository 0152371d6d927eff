/*
 * Hosts a web registration form bound to a WebRegisterViewModel. The busy indicator stays up until
 * loading succeeds.
 */
using Xamarin.Forms;
using MelbeTor.ViewModels;

namespace MelbeTor.Views
{
	public partial class RegisterPage : ContentPage
	{
		public RegisterPage()
		{
			InitializeComponent();

			this.BindingContext = new WebRegisterViewModel();
		}

		void webView_Navigated(object sender, WebNavigatedEventArgs e)
		{
			// On any other result, busy stays visible and formweb stays hidden.
			if (e.Result == WebNavigationResult.Success)
			{
				busy.IsVisible = false;
				formweb.IsVisible = true;
			}
		}
	}
}
