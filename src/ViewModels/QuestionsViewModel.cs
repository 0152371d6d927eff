using System.Collections.ObjectModel;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    public class QuestionsViewModel : ObservableBaseObject
    {
        public QuestionsViewModel()
        {
        }

        static QuestionsViewModel instance;
        public static QuestionsViewModel GetInstance()
        {
            return instance ?? new QuestionsViewModel();
        }
        public void LoadQuestions()
        {
        }
        public bool IsBusy { get; set; }
        public ObservableCollection<Question> ListQuestions { get; set; }
        public Question SelectedQuestion { get; set; }
    }
}
