using System;
using System.Collections.ObjectModel;
using MelbeTor.Helpers;
using MelbeTor.INotifyProperty;
using MelbeTor.Models;
using MelbeTor.Services;
using MelbeTor.WebServices;
using Xamarin.Forms;

namespace MelbeTor.ViewModels
{
    /// <summary>
    /// The answers of one question; choosing one votes for it once, and the vote is kept as a
    /// QuestionAnswer row.
    /// </summary>
    public class AnswersViewModel : ObservableBaseObject
    {
        private DataService dataService;
        private DialogService dialogService;
        private bool isBusy;
        private Answer selectedAnswer;

        public AnswersViewModel(Question question)
        {
            Question = question;
            dataService = new DataService();
            dialogService = new DialogService();
            ListAnswers = new ObservableCollection<Answer>();
            LoadAnswers();
        }

        public Question Question { get; set; }

        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        public ObservableCollection<Answer> ListAnswers { get; set; }

        public Answer SelectedAnswer
        {
            get { return selectedAnswer; }
            set
            {
                selectedAnswer = value;
                OnPropertyChanged("SelectedAnswer");
                // A non-null answer sends the vote; setting null only clears the selection.
                if (selectedAnswer != null) { SendAnswer(selectedAnswer); }
            }
        }

        /// <summary>
        /// Called from the constructor and not awaited. Any failure is swallowed and leaves the
        /// list empty with no message.
        /// </summary>
        private async void LoadAnswers()
        {
            try
            {
                IsBusy = true;
                var answers = await new QuestionsWebServices().GetAllAnswer(Question.QuestionId, Settings.EventCode);
                foreach (var item in answers)
                {
                    ListAnswers.Add(item);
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

        private async void SendAnswer(Answer answer)
        {
            // QuestionAnswer is found by the question's id as its key, so one stored row blocks
            // further votes from this device.
            if (dataService.Find<QuestionAnswer>(Question.QuestionId, false) != null)
            {
                await dialogService.ShowMessage("Información", "Usted ya respondió esta pregunta");
                return;
            }

            Response response;
            IsBusy = true;
            try
            {
                response = await new QuestionsWebServices().AddQuestionAnswer(Settings.PersonId, Question.QuestionId, answer.AnswerId, Settings.EventCode);
            }
            catch (Exception)
            {
                // Busy is cleared before the alert, so the indicator stops during the message.
                IsBusy = false;
                await dialogService.ShowMessage("Información", "No se pudo enviar su respuesta. Verifica la conexión a internet y intenta de nuevo.");
                return;
            }
            IsBusy = false;

            // Code 1 means the vote was recorded, and only then is it stored locally. Code 2 means
            // the server already has a vote. Any other code shows the server's message.
            if (response.Code.Equals(1))
            {
                // Stored only after the server confirms, so a failed send can be tried again.
                dataService.Insert(new QuestionAnswer { QuestionId = Question.QuestionId, AnswerId = answer.AnswerId });
                await dialogService.ShowMessage("Información", "Su respuesta fue registrada con exito");
            }
            else if (response.Code.Equals(2))
            {
                await dialogService.ShowMessage("Información", "Usted ya respondió esta pregunta");
            }
            else
            {
                await dialogService.ShowMessage("Información", response.Message);
            }
        }
    }
}
