/*
 * Multi-event list page whose binding context is whatever MultiEventViewModel.GetInstance()
 * returns, as on the past and tabbed pages.
 */
using MelbeTor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeTor.Views
{
    public partial class MultiEventPage : ContentPage
    {
        public MultiEventPage()
        {
            InitializeComponent();

            //Singleton design pattern
            this.BindingContext = MultiEventViewModel.GetInstance();

        }

      
    }
}
