using System;
using System.CodeDom.Compiler;
using MelbeTor.Models;
using MelbeTor.ViewModels;
using Xamarin.Forms;

namespace MelbeTor.Views
{
	public class QuestionsPage : ContentPage
	{
		public QuestionsPage ()
		{
			InitializeComponent ();
			BindingContext = new QuestionsViewModel();
		}
		
		protected override void OnAppearing()
		{            
            base.OnAppearing();
            QuestionsViewModel.GetInstance().LoadQuestions();
			
		}
		
		void ViewCell_Tapped(object sender, EventArgs e)
		{
			ViewCell vc = (ViewCell)sender;

			if (vc.View != null)
			{
				vc.View.BackgroundColor = Color.White;
			}
		}
		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
		void InitializeComponent()
		{
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof (QuestionsPage));
		}

		}
}
