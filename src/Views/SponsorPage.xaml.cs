/*
 * Sponsor list page bound to a SponsorViewModel that is created before the XAML loads.
 */
using MelbeTor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeTor.Views
{
    public partial class SponsorPage : ContentPage
    {
        public SponsorPage()
        {
            SponsorViewModel sponsorVM = new SponsorViewModel();

            InitializeComponent();
            this.BindingContext = sponsorVM;
        }
    }
}
