/*
 * Second splash screen, bound to a new SplashViewModel2 after the XAML has loaded.
 */
using MelbeTor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeTor.Views
{
    public partial class Splash2Page : ContentPage
    {
        public Splash2Page()
        {
            InitializeComponent();
            SplashViewModel2 splash2ViewModel = new SplashViewModel2();

            this.BindingContext = splash2ViewModel;
        }
    }
}
