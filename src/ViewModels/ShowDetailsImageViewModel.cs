/*
 * Copies a gallery photo's image, title and description into plain properties once, at
 * construction. No change notifications are raised afterwards.
 */
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    /// <summary>
    /// One gallery photo with its title and description.
    /// </summary>
    public class ShowDetailsImageViewModel : ObservableBaseObject
    {
        public ShowDetailsImageViewModel(GalleryModel galleryModel)
        {
            Photo = galleryModel.PhotoImage;
            Title = galleryModel.Title;
            Description = galleryModel.Description;
        }

        public ImageSource Photo { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
    }
}
