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
            // A new GalleryViewModel: its constructor makes it the shared instance that the other
            // gallery pages get.
            this.BindingContext = new GalleryViewModel();
        }
    }
}
