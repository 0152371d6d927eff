/*
 * Gallery tab whose binding context comes from GalleryViewModel.GetInstance(), the same call the
 * gallery tabbed page makes.
 */
using MelbeTor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeTor.Views
{
    public partial class GalleryMinePage : ContentPage
    {
        public GalleryMinePage()
        {
            InitializeComponent();

            //Singleton design pattern
            this.BindingContext = GalleryViewModel.GetInstance();
        }

    }
}
