/*
 * Lists the schedule locations for one day, chosen by the constructor argument. Tapping a cell
 * sets that cell's view background to white.
 */
using System;

using Xamarin.Forms;
using MelbeTor.ViewModels;

namespace MelbeTor.Views
{
	public partial class ScheduleLocationPage : ContentPage
	{
		public ScheduleLocationPage(string dayDescription)
		{
			InitializeComponent();
			// dayDescription is passed unchanged to ScheduleLocationViewModel.
			this.BindingContext = new ScheduleLocationViewModel(dayDescription);
		}

		private void ViewCell_Tapped(object sender, EventArgs e)
		{
			ViewCell vc = ((ViewCell)sender);
			// Cells with no View are skipped, so setting BackgroundColor cannot throw.
			if (vc.View != null)
				vc.View.BackgroundColor = Color.White;
		}
	}
}
