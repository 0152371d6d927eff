using System.CodeDom.Compiler;
using MelbeTor.ViewModels;
using Xamarin.Forms;

namespace MelbeTor.Views
{
	public class MyProfileView : ContentPage
	{
		public MyProfileView ()
		{
			InitializeComponent ();
			BindingContext = new MyProfileViewModel ();
		}
		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
		void InitializeComponent()
		{
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof (MyProfileView));
		}

		}
}
