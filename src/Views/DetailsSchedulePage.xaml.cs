/*
 * Builds the page from its XAML, then binds it to a DetailsScheduleViewModel made from the given
 * schedule entry.
 */
using MelbeTor.Models;
using MelbeTor.ViewModels;
using Xamarin.Forms;

namespace MelbeTor.Views
{
    public partial class DetailsSchedulePage : ContentPage
    {
        public DetailsSchedulePage(ScheduleModel model)
        {
            InitializeComponent();
            this.BindingContext = new DetailsScheduleViewModel(model);
        }
    }
}
