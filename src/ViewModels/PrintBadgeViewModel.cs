/*
 * Drives the badge printing screen. The user enters the event code, and a single command checks
 * connectivity and compares the code with the stored event. It then either asks the web service
 * where an already requested badge can be collected, or files a new print request and polls for
 * the printer name. The persisted Settings.PrintBadge flag records that a request succeeded and
 * switches the button label from print to query. IsBusy, BtnImprimir, NameBusy and NameBtn are
 * bound state that the finally block resets on every exit.
 */
namespace MelbeTor.ViewModels
{
    using INotifyProperty;
    using Models;
    using Plugin.Connectivity;
    using Services;
    using MelbeTor.Views;
    using System;
    using System.Threading.Tasks;
    using WebServices;
    using Xamarin.Forms;

    using Helpers;

    public class PrintBadgeViewModel : ObservableBaseObject
    {
        #region attributtes
        private bool _isBusy;
        private string _inserCodePrint;
        /// <summary>
        /// Backing flag for whether the print button is enabled; it is cleared while a request
        /// runs.
        /// </summary>
        private bool _BtnImprimir;
        /// <summary>
        /// Status text shown during the busy phase, naming the current step of the request.
        /// </summary>
        private string nameBusy;
        private string _nameBtn;
        #endregion
        #region Propiedades
        public Command PrintBadgeCommand { get; private set; }
        public bool BtnImprimir
        {
            get { return _BtnImprimir; }
            set
            {
                _BtnImprimir = value;
                OnPropertyChanged("BtnImprimir");
            }
        }
        public string NameBusy { get { return nameBusy; }
            set
            {
                nameBusy = value;
                OnPropertyChanged("NameBusy");
            }
        }
        public string NameBtn
        {
            get { return _nameBtn; }
            set
            {
                _nameBtn = value;
                OnPropertyChanged("NameBtn");
            }
        }
        public string InsertCodePrint
        {
            get { return _inserCodePrint; }
            set
            {
                _inserCodePrint = value;
                OnPropertyChanged("InsertCodePrint");
            }
        }
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }
        #endregion

        #region Constructor
        public PrintBadgeViewModel()
        {
            // Starts enabled with no status text. The label follows the stored flag, so a user
            // whose request already succeeded on this device sees the query action.
            BtnImprimir = true;
            NameBusy = "";
            // The command runs PrintBadge with whatever parameter the view passes; the handler
            // ignores that parameter.
            PrintBadgeCommand = new Command(PrintBadge);
            if (Settings.PrintBadge)
            {
                NameBtn = "Consultar # impresora";
            }
            else
            {
                NameBtn = "Imprimir";
            }
           
        }

        #endregion
        #region Metodos
        /// <summary>
        /// async void because it is the command handler: nothing awaits it, so all errors are
        /// caught here. It reads Settings.PersonId and Settings.EventCode, and an empty PersonId
        /// leads to the login prompt instead of any request.
        /// </summary>
        private async void PrintBadge(object obj)
        {
            try
            {
                IsBusy = true;
                // Disables the button through the bound BtnImprimir flag for the duration of the
                // call.
                BtnImprimir = false;
                // With no network, only an alert is shown, and finally restores the button.
                if (!CrossConnectivity.Current.IsConnected)
                {
                    await Application.Current.MainPage.DisplayAlert(Lenguages.Title, "Para este modulo se requiere internet, Verifique su conexión.", Lenguages.Accept);
                }
                else
                {
                    // With empty input, the UI is reset before the message is awaited, so the
                    // button is usable again while the dialog is open; finally repeats the same
                    // reset.
                    if (string.IsNullOrEmpty(InsertCodePrint))
                    {
                        DialogService dialog = new DialogService();
                        if (Settings.PrintBadge)
                        {
                            NameBtn = "Consultar # impresora";
                        }
                        else
                        {
                            NameBtn = "Imprimir";
                        }
                        IsBusy = false;
                        BtnImprimir = true;
                        await dialog.ShowMessage(Lenguages.Title, "Debe ingresar un código valido");
                    }
                    else
                    {

                        DataService dataService = new DataService();
                        PrintBadgeWebServices _Service = new PrintBadgeWebServices();
                        // The locally stored event supplies the code to compare against. If this
                        // returns null, the access below throws into the empty catch, and finally
                        // resets the UI without any message.
                        var myEvent = dataService.First<EventModel>(false);

                        if (!string.IsNullOrEmpty(InsertCodePrint))
                        {
                            // Both sides are trimmed, so " ABC " matches "ABC"; the comparison
                            // stays case-sensitive.
                            if (InsertCodePrint.Trim() == myEvent.EventCode.Trim())
                            {
                                BtnImprimir = false;
                                NameBusy = string.Empty;
                                NameBusy = "Solicitando servicio";
                                if (!string.IsNullOrEmpty(Settings.PersonId))
                                {
                                    // Once a request has succeeded on this device, the service is
                                    // first asked where the badge is. A non-null answer ends the
                                    // call: either a printer name is announced, or the user is
                                    // offered another query. A null answer falls through and files
                                    // a new request.
                                    if (Settings.PrintBadge)
                                    {
                                        var printByUser = await _Service.GetPrintByUser(Settings.PersonId, Settings.EventCode);

                                        if (printByUser != null)
                                        {
                                            if (!string.IsNullOrEmpty(printByUser.NamePrint))
                                            {
                                                await Application.Current.MainPage.DisplayAlert(Lenguages.Title, $"Puede recoger su escarapela en la {printByUser.NamePrint}", Lenguages.Accept);
                                            }
                                            else
                                            {
                                                // On "Si" the handler restarts without awaiting. The
                                                // new run executes until its first await; then this
                                                // run returns, and its finally resets IsBusy and the
                                                // button while the new query is still pending.
                                                var userReaction = await Application.Current.MainPage
                                                    .DisplayAlert(Lenguages.Title, "Su escarapela aun se encuentra" +
                                                    " en estado de Impresión. ¿Desea consultar de nuevo?", "Si", "No");

                                                if (userReaction)
                                                    PrintBadge(null);
                                            }
                                            // Returning still runs finally, which restores the
                                            // label and the button.
                                            return;
                                        }
                                    }

                                    // Clears the button text so that only the status text
                                    // describes progress.
                                    NameBtn = string.Empty;
                                    NameBusy = "Generando impresión";
                                    // Files the print request; the code in the response selects
                                    // which message follows.
                                    var response = await _Service.AddPrintBadge(
                                        Settings.PersonId, Settings.PersonId,
                                        Settings.EventCode, myEvent.EventCode);

                                    // Waits a fixed ten seconds, with "Generando impresión" on
                                    // screen, before reading the response code and querying the
                                    // printer.
                                    await Task.Delay(10000);
                                    NameBtn = string.Empty;
                                    NameBusy = "Imprimiendo";
                                    // Code 1 means the request was accepted. The printer name is
                                    // queried, and if it is still empty it is queried once more
                                    // after one second. Every combination of answers ends in a
                                    // success message and sets the stored flag, so the next tap
                                    // queries instead of printing. By their messages, codes 2 and
                                    // 3 report an earlier print, with 3 carrying the pickup place
                                    // in Message; 0 reports an error, and any other code shows
                                    // nothing.
                                    if (response.Code.Equals(1))
                                    {

                                        var responseprint = await _Service.GetPrintByUser(Settings.PersonId, Settings.EventCode);
                                        NameBusy = "Imprimiendo";
                                        if (responseprint != null)
                                        {

                                            if (!string.IsNullOrEmpty(responseprint.NamePrint))
                                            {
                                                await Application.Current.MainPage.DisplayAlert(Lenguages.Title, $"Solicitud de impresión enviada con exito, puede recoger su escarapela en la {responseprint.NamePrint}", Lenguages.Accept);
                                            }
                                            else
                                            {
                                                await Task.Delay(1000);
                                                var result = await _Service.GetPrintByUser(Settings.PersonId, Settings.EventCode);
                                                // A null second result reports success without
                                                // a location.
                                                if (!string.IsNullOrEmpty(result?.NamePrint))
                                                {
                                                    await Application.Current.MainPage.DisplayAlert(Lenguages.Title, $"Solicitud de impresión enviada con exito, puede recoger su escarapela en la {result.NamePrint}", Lenguages.Accept);
                                                }
                                                else
                                                {
                                                    await Application.Current.MainPage.DisplayAlert(Lenguages.Title, "Solicitud de impresión enviada con exito", Lenguages.Accept);
                                                }
                                            }
                                            // Set only when a printer record came back; the
                                            // assignment after this branch covers the null case as
                                            // well.
                                            Settings.PrintBadge = true;
                                        }
                                        else
                                        {
                                            await Application.Current.MainPage.DisplayAlert(Lenguages.Title, "Solicitud de impresión enviada con exito", Lenguages.Accept);
                                        }
                                        
                                        Settings.PrintBadge = true;
                                        NameBtn = "Consultar # impresora";
                                    }
                                    else if (response.Code.Equals(2))
                                    {
                                        await Application.Current.MainPage.DisplayAlert(Lenguages.Title, "Su escarapela ya fue impresa previamete en registro, dirijase alli para mas información", Lenguages.Accept);
                                    }
                                    else if (response.Code.Equals(3))
                                    {
                                        // Message is shown as the place where the badge can be
                                        // collected.
                                        await Application.Current.MainPage.DisplayAlert(Lenguages.Title, $"Su escarapela ya fue impresa desde su dispositivo, puede recogerla en la {response.Message}", Lenguages.Accept);
                                    }
                                    else if (response.Code.Equals(0))
                                    {
                                        await Application.Current.MainPage.DisplayAlert(Lenguages.Title, "Ocurrio un error inesperado, por favor intenta de nuevo", Lenguages.Accept);
                                    }
                                }
                                else
                                {
                                    // Reached only when no PersonId is stored. Accepting opens the
                                    // login page with arguments naming this screen and the master
                                    // page.
                                    var answer = await Application.Current.MainPage.DisplayAlert(Lenguages.Title, "Para realizar esta acción debe iniciar sesion primero", "Iniciar sesion", "Cancelar");

                                    if (answer)
                                    {
                                        await App.Navigator.PushAsync(new Login2Page("PrintBadge", "MasterPage"));

                                    }
                                }
                            }
                            else
                            {
                                // For a wrong event code, the UI is reset before the alert, as for
                                // empty input.
                                if (Settings.PrintBadge)
                                {
                                    NameBtn = "Consultar # impresora";
                                }
                                else
                                {
                                    NameBtn = "Imprimir";
                                }
                              
                                IsBusy = false;
                                BtnImprimir = true;
                                await Application.Current.MainPage.DisplayAlert(Lenguages.Title, "Código de evento invalido... intenta de nuevo", Lenguages.Accept);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                // Runs on every exit, including the early return and swallowed exceptions, and
                // overrides any label set above according to the stored flag.
                if (Settings.PrintBadge)
                {
                    NameBtn = "Consultar # impresora";
                }
                else
                {
                    NameBtn = "Imprimir";
                }
                
                // Re-enables the button even after an unexpected failure, so the user can always
                // try again.
                IsBusy = false;
                BtnImprimir = true;
            }
           
        }
        #endregion
    }
}
