using Xamarin.Forms;

namespace MelbeTor.Views
{
    /// <summary>
    /// Shows one of the event's social networks in a WebView, titled with its name.
    /// </summary>
    public partial class DetailsSocialMediaPage : ContentPage
    {
        public DetailsSocialMediaPage(string url, string name)
        {
            InitializeComponent();
            this.Title = name;
            socialWeb.Source = url;
        }
    }
}
