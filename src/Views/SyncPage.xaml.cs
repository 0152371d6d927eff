/*
 * Sync page bound to a SyncViewModel that is created before the XAML loads.
 */
using MelbeTor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeTor.Views
{
    public partial class SyncPage : ContentPage
    {
        public SyncPage()
        {
            SyncViewModel syncVM = new SyncViewModel();
            InitializeComponent();

            this.BindingContext = syncVM;
        }
    }
}
