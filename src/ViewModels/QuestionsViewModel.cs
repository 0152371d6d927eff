/*
 * Holds the event's voting questions. The constructor loads nothing: LoadQuestions is public and
 * must be called to fill ListQuestions. Every constructor overwrites the static instance, so
 * GetInstance returns the newest view model, or builds one. Setting SelectedQuestion to a question
 * pushes AnswersPage for it.
 */
using System;
using System.Collections.ObjectModel;
using MelbeTor.Helpers;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using MelbeTor.Services;
using MelbeTor.Views;
using MelbeTor.WebServices;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    /// <summary>
    /// The event's voting questions, read from the server each time the page appears; choosing
    /// one opens its answers. The last constructed instance is the one GetInstance returns.
    /// </summary>
    public class QuestionsViewModel : ObservableBaseObject
    {
        static QuestionsViewModel instance;
        private ApiService apiService;
        private DialogService dialogService;
        private bool isBusy;
        private Question selectedQuestion;

        public QuestionsViewModel()
        {
            instance = this;
            apiService = new ApiService();
            dialogService = new DialogService();
            ListQuestions = new ObservableCollection<Question>();
        }

        public static QuestionsViewModel GetInstance()
        {
            return instance ?? new QuestionsViewModel();
        }

        public async void LoadQuestions()
        {
            try
            {
                IsBusy = true;
                var connection = await apiService.CheckConnection();
                if (connection.IsSuccess)
                {
                    var questions = await new QuestionsWebServices().GetAllQuestion(Settings.EventCode);
                    // Cleared only after a successful response. A failed or offline call keeps the
                    // questions already shown, and repeated calls do not duplicate entries.
                    ListQuestions.Clear();
                    foreach (var item in questions)
                    {
                        ListQuestions.Add(item);
                    }
                }
                else
                {
                    await dialogService.ShowMessage("Información", "Este modulo requiere conexion a internet, verifique e ingrese nuevamente");
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        public ObservableCollection<Question> ListQuestions { get; set; }

        public Question SelectedQuestion
        {
            get { return selectedQuestion; }
            set
            {
                selectedQuestion = value;
                OnPropertyChanged("SelectedQuestion");
                // The push is not awaited, so the setter returns before navigation finishes. A
                // null selection does nothing.
                if (selectedQuestion != null) { App.Navigator.PushAsync(new AnswersPage(selectedQuestion)); }
            }
        }
    }
}
