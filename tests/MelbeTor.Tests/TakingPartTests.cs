/*
 * Drives the gallery, voting, notifications, badge printing and profile screens of event 1001
 * through the home menu. Open runs a stored menu entry. Where an entry needs a user, LogIn fills
 * the login page the app shows, and the app then comes back to the gated page. Said captures the
 * messages shown while an action runs. Select and Click expect the current page to be a
 * ContentPage whose content is a StackLayout holding the list or button. The password test puts
 * the old password back on the shared server in finally, so later logins with it still work.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MelbeTor.Helpers;
using MelbeTor.Host;
using MelbeTor.Models;
using MelbeTor.Services;
using MelbeTor.ViewModels;
using MelbeTor.Views;
using MelbeTor.WebServices;
using Plugin.Media;
using Xamarin.Forms;
using Xunit;

namespace MelbeTor.Tests
{
    /// <summary>
    /// Gallery, voting, notifications, badge printing and configuration, each opened from the home
    /// menu of event 1001 as a user does.
    /// </summary>
    public class TakingPartTests : PhoneTest
    {
        [Fact]
        public void APhotoAddedFromTheGalleryIsListedInBothTabs()
        {
            EnterCongress();
            Open("GalleryTabbedPage");
            // The gallery view model is fetched after the menu entry runs, so it is the instance
            // the open page uses.
            var gallery = GalleryViewModel.GetInstance();
            Assert.IsType<GalleryAllPage>(Phone.CurrentPage());
            Assert.Equal(new[] { "Registro", "Auditorio" }, gallery.ListGallery.Select(g => g.Title));
            // Before anyone logs in, the user's own gallery is empty.
            Assert.Empty(gallery.ListMyGallery);

            // NextPhotoPath is set before the command runs, so picking a photo returns this file;
            // the file is written from an image constant.
            CrossMedia.NextPhotoPath = Path.Combine(Phone.DataFolder, "foto.png");
            File.WriteAllBytes(CrossMedia.NextPhotoPath, Convert.FromBase64String(Constant.Ejemplobanner));
            // The queued answer picks the gallery when the app asks for the image source, and that
            // question must appear in the messages.
            Phone.Answers.Enqueue("Galería");
            var said = Said(() => Phone.Do(() => gallery.AddPhotoCommand.Execute(null), 1000));
            Assert.Contains(Lenguages.SourceImageQuestion, said);
            var add = (AddDetailsImageViewModel)Assert.IsType<AddDetailsImagePage>(Phone.CurrentPage()).BindingContext;
            add.Title = "Taller";
            add.Description = "Foto del taller";

            // Nobody has logged in yet: sending offers the login, which comes back to this page.
            said = Said(() => Phone.Do(() => add.SaveCommand.Execute(null), 1000));
            Assert.Contains("debe iniciar sesion", said);
            // After logging in, the app returns to the add-details page with the title and
            // description still set.
            LogIn("ana@example.org", "ana123");
            Assert.IsType<AddDetailsImagePage>(Phone.CurrentPage());

            said = Said(() => Phone.Do(() => add.SaveCommand.Execute(null), 1000));
            Assert.Contains("publicada", said);
            Assert.IsType<GalleryAllPage>(Phone.CurrentPage());
            Assert.Contains("Taller", gallery.ListGallery.Select(g => g.Title));
            // The new photo is in the full list, and the user's own list now shows it after an
            // earlier photo of that user.
            Assert.Equal(new[] { "Registro", "Taller" }, gallery.ListMyGallery.Select(g => g.Title));

            // The new photo is the last in the full list, and opening it shows its description.
            Phone.Do(() => gallery.ListGallery.Last().SelectPictureCommand.Execute(null), 1000);
            var shown = Assert.IsType<ShowDetailsImagePage>(Phone.CurrentPage());
            Assert.Contains("Foto del taller", Phone.Describe(shown));
        }

        [Fact]
        public void AnAnswerIsSentOnceAndAQuestionAlreadyAnsweredSaysSo()
        {
            EnterCongress();
            Open("VotePage");
            // Voting is behind the login gate, so the login page is answered before the questions
            // show.
            LogIn("ana@example.org", "ana123");
            var questions = QuestionsViewModel.GetInstance();
            Assert.IsType<QuestionsPage>(Phone.CurrentPage());
            Assert.Equal(2, questions.ListQuestions.Count);

            // Choosing question 1 opens its answers page, which holds three answers in this order.
            Select(questions.ListQuestions.First(q => q.QuestionId == 1));
            var answers = (AnswersViewModel)Assert.IsType<AnswersPage>(Phone.CurrentPage()).BindingContext;
            Assert.Equal(new[] { "Apertura", "Desarrollo móvil", "Nube y datos" }, answers.ListAnswers.Select(a => a.Description));

            var said = Said(() => Select(answers.ListAnswers[1]));
            Assert.Contains("registrada", said);
            // The answer is stored locally, keyed by question 1, with answer id 2.
            Assert.Equal(2, new DataService().Find<QuestionAnswer>(1, false).AnswerId);

            // Answered on this phone (the stored row), then as if from another phone (the server's code 2).
            said = Said(() => Select(answers.ListAnswers[2]));
            Assert.Contains("ya respondió", said);
            // With the local row deleted, the refusal below can only come from the server.
            new DataService().DeleteAll<QuestionAnswer>();
            said = Said(() => Select(answers.ListAnswers[0]));
            Assert.Contains("ya respondió", said);
            // A refused answer stores no local row.
            Assert.Null(new DataService().Find<QuestionAnswer>(1, false));

            // Going back reloads the questions.
            Phone.Do(() => questions.ListQuestions.Clear(), 100);
            Phone.Do(() => App.Navigator.SendBackButtonPressed(), 1000);
            Assert.IsType<QuestionsPage>(Phone.CurrentPage());
            Assert.Equal(2, questions.ListQuestions.Count);
        }

        [Fact]
        public void NotificationsShowTheEventsNotifications()
        {
            EnterCongress();
            Open("NotificationsPage");
            var page = Assert.IsType<NotificationsPage>(Phone.CurrentPage());
            var text = Phone.Describe(page);
            Assert.Contains("Bienvenida", text);
            Assert.Contains("Cambio de sala", text);
            // One title is absent, so not every notification the server holds is listed for this
            // event.
            Assert.DoesNotContain("Recordatorio", text);
        }

        [Fact]
        public void ABadgeIsPrintedAfterTheCodeAndTheLoginAndThenItsPrinterIsFound()
        {
            EnterCongress();
            // The badge entry as the server may send it, without its own login gate.
            var menu = MenuRow("PrintBadge");
            menu.LoginActive = false;
            // The discard consumes the task GoToOption returns, so the lambda is a statement.
            Phone.Do(() => _ = MenuThreeColumns.GetInstance().GoToOption(menu), 1000);
            var badge = (PrintBadgeViewModel)Assert.IsType<PrintBadgePage>(Phone.CurrentPage()).BindingContext;

            // An empty code, an unknown event code and the right code without a user each give
            // their own message, in that order of checks.
            Assert.Contains("código valido", Tap(badge, ""));
            Assert.Contains("Código de evento invalido", Tap(badge, "9999"));
            Assert.Contains("debe iniciar sesion", Tap(badge, "1001"));
            LogIn("ana@example.org", "ana123");
            Assert.IsType<PrintBadgePage>(Phone.CurrentPage());

            var said = Said(() =>
            {
                // Printing answers later, so the test waits ten seconds and then settles before
                // reading the messages.
                Phone.Do(() => badge.PrintBadgeCommand.Execute(null), 1000);
                Thread.Sleep(10000);
                Phone.Settle(1000);
            });
            Assert.Contains("enviada con exito, puede recoger su escarapela en la Impresora 1", said);
            // After a badge is sent, the button switches to looking up the printer, and a second
            // tap reports where to collect the badge.
            Assert.Equal("Consultar # impresora", badge.NameBtn);
            Assert.Contains("Puede recoger su escarapela en la Impresora 1", Tap(badge, "1001"));
        }

        [Fact]
        public void TheProfileIsSavedWithAValidEmailAndTheNewPasswordWorksAtTheNextLogin()
        {
            EnterCongress();
            Open("ConfigurationPage");
            LogIn("carla@example.org", "carla123");
            var configuration = Assert.IsType<ConfigurationPage>(Phone.CurrentPage());

            Click(configuration, "Mi perfil");
            var profile = (MyProfileViewModel)Assert.IsType<MyProfileView>(Phone.CurrentPage()).BindingContext;
            Assert.Equal("Carla", profile.Names);
            // An incomplete email is rejected, and nothing is saved.
            profile.Email = "carla@";
            Assert.Contains("correo valido", Said(() => Phone.Do(() => profile.SaveCommand.Execute(null), 1000)));
            profile.Email = "carla@example.org";
            profile.Phone = "3005559999";
            Assert.Contains("actualizados", Said(() => Phone.Do(() => profile.SaveCommand.Execute(null), 1000)));
            // The saved phone number is in the locally stored Person.
            Assert.Equal("3005559999", new DataService().First<Person>(false).Phone);

            Phone.Do(() => App.Navigator.PopAsync(), 1000);
            Click(configuration, "Cambiar contraseña");
            var password = (ChangePasswordViewModel)Assert.IsType<ChangePasswordPage>(Phone.CurrentPage()).BindingContext;
            password.CurrentPassword = "carla123";
            password.NewPassword = "carla#&%+456";
            // A confirmation that differs from the new password is rejected before anything is
            // sent.
            password.ConfirmPassword = "carla465";
            Assert.Contains("no coinciden", Said(() => Phone.Do(() => password.ChangePasswordCommand.Execute(null), 1000)));
            password.ConfirmPassword = "carla#&%+456";
            try
            {
                Assert.Contains("actualizada", Said(() => Phone.Do(() => password.ChangePasswordCommand.Execute(null), 1000)));
                var login = new LoginWebServices();
                // Through the server, the new password now logs in and the old one no longer does.
                Assert.NotNull(OnServer(() => login.Login("carla@example.org", "carla#&%+456", "1001")));
                Assert.Null(OnServer(() => login.Login("carla@example.org", "carla123", "1001")));
            }
            finally
            {
                // Runs even if an assertion fails: puts back the original password for person 3 so
                // other tests can still log in with it.
                OnServer(() => new LoginWebServices().ChangePassword("3", "carla#&%+456", "carla123", "1001"));
            }
        }

        static void EnterCongress()
        {
            Phone.Start();
            Phone.Settle();
            var congress = MultiEventViewModel.GetInstance().Events.First(e => e.EventCode == 1001);
            Phone.Do(() => congress.SelectEventCommand.Execute(null));
            // Unlike the copy in ScheduleTests, this one also asserts that the event's home page
            // was reached.
            Assert.IsType<MasterPage>(Application.Current.MainPage);
        }

        /// <summary>
        /// First throws when no stored menu entry has that RootPage.
        /// </summary>
        static Models.Menu MenuRow(string rootPage) => new DataService().Get<Models.Menu>(false).First(m => m.RootPage == rootPage);

        static void Open(string rootPage) => Phone.Do(() => _ = MenuThreeColumns.GetInstance().GoToOption(MenuRow(rootPage)), 1000);

        static void LogIn(string email, string password)
        {
            // Fails unless the current page is the login page; after the command the app goes on
            // to the page that asked for login.
            var login = (Login2ViewModel)Assert.IsType<Login2Page>(Phone.CurrentPage()).BindingContext;
            login.Email = email;
            login.Password = password;
            Phone.Do(() => login.LoginCommand.Execute(null), 1000);
        }

        /// <summary>A tap on an item of the list of the page shown.</summary>
        static void Select(object item)
        {
            // Takes the first ListView directly in the page's StackLayout; any other layout throws
            // on the casts.
            var list = ((StackLayout)((ContentPage)Phone.CurrentPage()).Content).Children.OfType<ListView>().First();
            Phone.Do(() => list.SelectedItem = item, 1000);
        }

        static void Click(Page page, string text)
        {
            // Finds the button by its exact text among the StackLayout's children and raises
            // Clicked as a tap would.
            var button = ((StackLayout)((ContentPage)page).Content).Children.OfType<Button>().First(b => b.Text == text);
            Phone.Do(() => ((IButtonController)button).SendClicked(), 1000);
        }

        static string Tap(PrintBadgeViewModel badge, string code)
        {
            // Sets the code the user would type, runs the print command and returns only the
            // messages it produced.
            badge.InsertCodePrint = code;
            return Said(() => Phone.Do(() => badge.PrintBadgeCommand.Execute(null), 1000));
        }

        /// <summary>A web-service call off the app's thread, which the test holds.</summary>
        static T OnServer<T>(Func<Task<T>> call) => Task.Run(call).Result;

        /// <summary>What the user was shown while the action ran.</summary>
        static string Said(Action action)
        {
            // Messages already shown before the action are skipped; the rest are joined with
            // newlines, so Contains checks can match any one of them.
            var mark = Phone.Shown.Count;
            action();
            return string.Join("\n", Phone.Shown.Skip(mark));
        }
    }
}
