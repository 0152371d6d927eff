/*
 * Page with no code-behind logic beyond loading its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace MelbeTor.Views
{
    public partial class WrapLayoutPage : ContentPage
    {
        public WrapLayoutPage()
        {
            InitializeComponent();
        }
    }
}
