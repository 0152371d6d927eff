using System.Collections.ObjectModel;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class ShowDetailsImageViewModel : ObservableBaseObject
    {
        public ShowDetailsImageViewModel(GalleryModel galleryModel)
        {
        }

        public ImageSource Photo { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
    }
}
