/*
 * Page for adding details to a picked or captured image, which passes the image source and media
 * file to a new AddDetailsImageViewModel as its binding context.
 */
using Plugin.Media.Abstractions;
using MelbeTor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeTor.Views
{
    public partial class AddDetailsImagePage : ContentPage
    {
        public AddDetailsImagePage(ImageSource imageSource, MediaFile file)
        {
            InitializeComponent();
            this.BindingContext = new AddDetailsImageViewModel(imageSource, file);
        }

    }
}
