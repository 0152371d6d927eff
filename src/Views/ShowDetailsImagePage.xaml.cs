/*
 * Page that shows one gallery item in detail by handing its GalleryModel to a new
 * ShowDetailsImageViewModel.
 */
using MelbeTor.Models;
using MelbeTor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeTor.Views
{
    public partial class ShowDetailsImagePage : ContentPage
    {
        public ShowDetailsImagePage(GalleryModel galleryModel)
        {
            InitializeComponent();
            this.BindingContext = new ShowDetailsImageViewModel(galleryModel);
        }

    }
}
