using System.CodeDom.Compiler;
using MelbeTor.Models;
using MelbeTor.ViewModels;
using Xamarin.Forms;

namespace MelbeTor.Views
{
	public class AnswersPage : ContentPage
	{
		public AnswersPage(Question question)
		{
			InitializeComponent ();
			BindingContext = new AnswersViewModel (question);
		}

		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
		void InitializeComponent()
		{
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof (AnswersPage));
		}

		}
}
