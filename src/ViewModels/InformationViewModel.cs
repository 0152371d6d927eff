using System.Collections.ObjectModel;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class InformationViewModel : ObservableBaseObject
    {
        public InformationViewModel()
        {
        }

        public string EventName { get; set; }
        public string Location { get; set; }
        public string EventInformation { get; set; }
        public ImageSource Banner { get; set; }
    }
}
