using System.Collections.ObjectModel;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class ChangePasswordViewModel : ObservableBaseObject
    {
        public ChangePasswordViewModel()
        {
        }

        public string CurrentPassword { get; set; }
        public string NewPassword { get; set; }
        public string ConfirmPassword { get; set; }
        public bool IsBusy { get; set; }
        public System.Windows.Input.ICommand ChangePasswordCommand { get; set; }
    }
}
