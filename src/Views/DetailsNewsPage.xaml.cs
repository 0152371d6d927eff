/*
 * Shows one news item by binding the page to a DetailsNewsViewModel built from the given model.
 */
using MelbeTor.Models;
using MelbeTor.ViewModels;
using Xamarin.Forms;

namespace MelbeTor.Views
{
    public partial class DetailsNewsPage : ContentPage
    {
        public DetailsNewsPage(NewsModel model)
        {
            InitializeComponent();
            this.BindingContext = new DetailsNewsViewModel(model);
        }
    }
}
