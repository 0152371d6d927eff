/*
 * News page bound to a fresh NewsViewModel, with its title passed in by the caller and empty by
 * default.
 */
using MelbeTor.Helpers;
using MelbeTor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeTor.Views
{
    public partial class NewsPage : ContentPage
    {
        public NewsPage(string _Title = "")
        {
         
            InitializeComponent();

            this.BindingContext = new NewsViewModel();
            this.Title = _Title;
        }


    }
}
