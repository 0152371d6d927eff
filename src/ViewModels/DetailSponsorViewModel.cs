using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    /// <summary>
    /// One sponsor for the details page; its logo falls back to the blank banner.
    /// </summary>
    public class DetailSponsorViewModel : ObservableBaseObject
    {
        public DetailSponsorViewModel(SponsorModel model)
        {
            Name = model.Name;
            Description = model.Description;
            WebPage = model.WebPage;
            Logo = model.LogoImage;
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public string WebPage { get; set; }
        public ImageSource Logo { get; set; }
    }
}
