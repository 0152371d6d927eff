/*
 * Shows the menu from a new MenuViewModel. Tapping a cell sets that cell's view background to
 * white.
 */
using System;

using Xamarin.Forms;
using MelbeTor.ViewModels;

namespace MelbeTor.Views
{
	public partial class MenuPage : ContentPage
	{
		public MenuPage()
		{
			MenuViewModel _MenuViewModel = new MenuViewModel();
			InitializeComponent();

			this.BindingContext = _MenuViewModel;
		}

		private void ViewCell_Tapped(object sender, EventArgs e)
		{
			ViewCell vc = ((ViewCell)sender);
			// Cells with no View are skipped, so the assignment cannot throw.
			if (vc.View != null)
				vc.View.BackgroundColor = Color.White;
		}
	}
}
