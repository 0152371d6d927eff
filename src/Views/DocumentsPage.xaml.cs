/*
 * Lists documents from a new DocumentsViewModel. Tapping a cell sets that cell's view background
 * to white.
 */
using System;

using Xamarin.Forms;
using MelbeTor.ViewModels;

namespace MelbeTor.Views
{
	public partial class DocumentsPage : ContentPage
	{
		public DocumentsPage()
		{
			DocumentsViewModel _DocumentsViewModel = new DocumentsViewModel();
			InitializeComponent();

			this.BindingContext = _DocumentsViewModel;
		}

		private void ViewCell_Tapped(object sender, EventArgs e)
		{
			ViewCell vc = ((ViewCell)sender);
			// Cells with no View are skipped, so the colour assignment cannot throw.
			if (vc.View != null)
				vc.View.BackgroundColor = Color.White;
		}
	}
}
