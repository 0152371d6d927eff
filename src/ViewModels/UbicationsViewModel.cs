using System.Collections.ObjectModel;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class UbicationsViewModel : ObservableBaseObject
    {
        public UbicationsViewModel()
        {
        }

    }
}
