using System.Collections.ObjectModel;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class AddDetailsImageViewModel : ObservableBaseObject
    {
        public AddDetailsImageViewModel(ImageSource imageSource, Plugin.Media.Abstractions.MediaFile file)
        {
        }

        public ImageSource Image { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public bool IsBusy { get; set; }
        public System.Windows.Input.ICommand SaveCommand { get; set; }
    }
}
