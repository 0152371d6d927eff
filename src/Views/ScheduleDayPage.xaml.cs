/*
 * Lists schedule days from a new ScheduleDayViewModel. Tapping a cell sets that cell's view
 * background to white.
 */
using System;

using Xamarin.Forms;
using MelbeTor.ViewModels;

namespace MelbeTor.Views
{
	public partial class ScheduleDayPage : ContentPage
	{
		public ScheduleDayPage()
		{
			InitializeComponent();

			this.BindingContext = new ScheduleDayViewModel();
		}

		private void ViewCell_Tapped(object sender, EventArgs e)
		{
			ViewCell vc = ((ViewCell)sender);
			// Cells with no View are skipped.
			if (vc.View != null)
				vc.View.BackgroundColor = Color.White;
		}
	}
}
