using System.Collections.ObjectModel;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class GalleryViewModel : ObservableBaseObject
    {
        public GalleryViewModel()
        {
        }

        static GalleryViewModel instance;
        public static GalleryViewModel GetInstance()
        {
            return instance ?? new GalleryViewModel();
        }
        public bool IsBusy { get; set; }
        public ObservableCollection<GalleryModel> ListGallery { get; set; }
        public ObservableCollection<GalleryModel> ListMyGallery { get; set; }
        public System.Windows.Input.ICommand AddPhotoCommand { get; set; }
    }
}
