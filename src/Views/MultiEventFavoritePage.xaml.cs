/*
 * Favourites view of the multi-event screens, which builds its own MultiEventViewModel instead of
 * taking the one from GetInstance().
 */
using MelbeTor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeTor.Views
{
    public partial class MultiEventFavoritePage : ContentPage
    {
        public MultiEventFavoritePage()
        {
            InitializeComponent();
            MultiEventViewModel multiEventVM = new MultiEventViewModel();
            this.BindingContext = multiEventVM;
        }
    }
}
