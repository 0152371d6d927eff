using MelbeTor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeTor.Views
{
    public partial class GalleryAllPage : ContentPage
    {
        public GalleryAllPage()
        {
            InitializeComponent();
            // A new GalleryViewModel, separate from the shared instance the other gallery pages
            // use.
            this.BindingContext = new GalleryViewModel();
        }
    }
}
