/*
 * Page listing a menu bound to a new MainViewModel.
 */
using MelbeTor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeTor.Views
{
    public partial class MainDinamicPage : ContentPage
    {
        public MainDinamicPage()
        {
            InitializeComponent();

            this.BindingContext = new MainViewModel();
        }

        /// <summary>
        /// Clearing the selection stops the row from staying highlighted and lets the same item be
        /// tapped again later.
        /// </summary>
        void listMenu_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
