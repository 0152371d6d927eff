/*
 * Video clips list page bound to a VideoClipsViewModel created before the XAML loads.
 */
using MelbeTor.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace MelbeTor.Views
{
    public partial class VideoClipsPage : ContentPage
    {
        public VideoClipsPage()
        {
            VideoClipsViewModel vcVM = new VideoClipsViewModel();
            InitializeComponent();
            this.BindingContext = vcVM;
        }

        /// <summary>
        /// The sender is cast to ViewCell, so this handler must only be wired to ViewCell taps; the
        /// tapped cell's view is set to a white background.
        /// </summary>
        void ViewCell_Tapped(object sender, EventArgs e)
        {
            var viewCell = (ViewCell)sender;
            if (viewCell.View != null)
            {
                viewCell.View.BackgroundColor = Color.White;

            }

        }
    }
}
