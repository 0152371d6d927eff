/*
 * Tabbed container for the gallery pages, bound through GalleryViewModel.GetInstance() like its
 * child gallery tab.
 */
using MelbeTor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeTor.Views
{
    public partial class GalleryTabbedPage : TabbedPage
    {
        public GalleryTabbedPage()
        {

            InitializeComponent();


            // On iOS the tab bar background and text colours go back to the platform defaults;
            // other platforms keep whatever the XAML sets.
            if (Device.OS == TargetPlatform.iOS)
            {
                this.BarBackgroundColor = Color.Default;
                this.BarTextColor = Color.Default;
             
               
            }

            //Singleton design pattern
            this.BindingContext = GalleryViewModel.GetInstance();
        }
    }
}
