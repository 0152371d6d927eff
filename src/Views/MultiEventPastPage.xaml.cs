/*
 * Past-events page bound through MultiEventViewModel.GetInstance(), the same call used by the
 * other multi-event pages.
 */
using MelbeTor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeTor.Views
{
    public partial class MultiEventPastPage : ContentPage
    {
        public MultiEventPastPage()
        {

            InitializeComponent();

            //Singleton design pattern
            this.BindingContext = MultiEventViewModel.GetInstance();
        }
    }
}
