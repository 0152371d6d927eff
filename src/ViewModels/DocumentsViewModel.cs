using System.Collections.ObjectModel;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class DocumentsViewModel : ObservableBaseObject
    {
        public DocumentsViewModel()
        {
        }

        public bool IsBusy { get; set; }
        public ObservableCollection<DocumentsModel> ListDocuments { get; set; }
        public DocumentsModel SelectedDocument { get; set; }
    }
}
