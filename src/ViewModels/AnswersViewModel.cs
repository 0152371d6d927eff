using System.Collections.ObjectModel;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class AnswersViewModel : ObservableBaseObject
    {
        public AnswersViewModel(Question question)
        {
        }

        public Question Question { get; set; }
        public bool IsBusy { get; set; }
        public ObservableCollection<Answer> ListAnswers { get; set; }
        public Answer SelectedAnswer { get; set; }
    }
}
