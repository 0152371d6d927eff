using System.CodeDom.Compiler;
using MelbeTor.ViewModels;
using Xamarin.Forms;

namespace MelbeTor.Views
{
	public class ChangePasswordPage : ContentPage
	{
		public ChangePasswordPage ()
		{
			InitializeComponent ();

			BindingContext = new ChangePasswordViewModel ();
		}
		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
		void InitializeComponent()
		{
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof (ChangePasswordPage));
		}

		}
}
