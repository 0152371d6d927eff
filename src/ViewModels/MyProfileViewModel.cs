using System.Collections.ObjectModel;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class MyProfileViewModel : ObservableBaseObject
    {
        public MyProfileViewModel()
        {
        }

        public string Names { get; set; }
        public string Surnames { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string Company { get; set; }
        public bool IsBusy { get; set; }
        public System.Windows.Input.ICommand SaveCommand { get; set; }
    }
}
