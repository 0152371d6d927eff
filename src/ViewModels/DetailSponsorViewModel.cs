using System.Collections.ObjectModel;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class DetailSponsorViewModel : ObservableBaseObject
    {
        public DetailSponsorViewModel(SponsorModel model)
        {
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public string WebPage { get; set; }
        public ImageSource Logo { get; set; }
    }
}
