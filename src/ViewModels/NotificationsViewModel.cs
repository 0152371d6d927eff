using System.Collections.ObjectModel;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class NotificationsViewModel : ObservableBaseObject
    {
        public NotificationsViewModel()
        {
        }

        public bool IsBusy { get; set; }
        public ObservableCollection<Notification> ListNotifications { get; set; }
    }
}
