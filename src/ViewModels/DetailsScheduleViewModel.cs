using System.Collections.ObjectModel;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class DetailsScheduleViewModel : ObservableBaseObject
    {
        public DetailsScheduleViewModel(ScheduleModel model)
        {
        }

        public ScheduleModel Schedule { get; set; }
        public ObservableCollection<ConferencistModel> ListConferencist { get; set; }
        public int RatingValue { get; set; }
        public bool CanRate { get; set; }
        public System.Windows.Input.ICommand AddMyScheduleCommand { get; set; }
    }
}
