/*
 * Builds the page from its XAML, then binds it to a new SplashViewModel, which takes no arguments.
 */
using MelbeTor.Models;
using MelbeTor.ViewModels;
using Xamarin.Forms;

namespace MelbeTor.Views
{
    public partial class SplashPage : ContentPage
    {
        public SplashPage()
        {
            InitializeComponent();
            this.BindingContext = new SplashViewModel();
        }
    }
}
