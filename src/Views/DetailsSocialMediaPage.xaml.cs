using MelbeTor.Models;
using MelbeTor.ViewModels;
using Xamarin.Forms;

namespace MelbeTor.Views
{
    public partial class DetailsSocialMediaPage : ContentPage
    {
        public DetailsSocialMediaPage(string url, string name)
        {
            InitializeComponent();
            this.Title = name;
            this.BindingContext = new { Url = url };
        }
    }
}
