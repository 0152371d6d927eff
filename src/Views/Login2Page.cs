using System.CodeDom.Compiler;
using MelbeTor.ViewModels;
using Xamarin.Forms;

namespace MelbeTor.Views
{
	public class Login2Page : ContentPage
	{
		public Login2Page(string returnPageAccept,string returnPageCancel)
		{
			InitializeComponent ();

			BindingContext = new Login2ViewModel (returnPageAccept,returnPageCancel);
		}
		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
		void InitializeComponent()
		{
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof (Login2Page));
		}

		}
}
