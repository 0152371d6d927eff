/*
 * Builds the page from its XAML, then binds it to a new MyScheduleViewModel, which takes no
 * arguments.
 */
using MelbeTor.Models;
using MelbeTor.ViewModels;
using Xamarin.Forms;

namespace MelbeTor.Views
{
    public partial class MySchedulePage : ContentPage
    {
        public MySchedulePage()
        {
            InitializeComponent();
            this.BindingContext = new MyScheduleViewModel();
        }
    }
}
