/*
 * Survey page that shows a web view bound to a WebsurveyViewModel and reveals the form once the
 * page has loaded.
 */
using MelbeTor.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeTor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WebSurveyPage : ContentPage
	{
        public WebSurveyPage ()
		{
			InitializeComponent ();

            this.BindingContext = new WebsurveyViewModel();

        }

        /// <summary>
        /// The busy indicator is hidden and the form shown only when navigation succeeds; on
        /// failure, cancel or timeout both stay as they were.
        /// </summary>
        private void webView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            if (e.Result == WebNavigationResult.Success)
            {
                busysurvey.IsVisible = false;
                formwebSurvey.IsVisible = true;
            }
        }

    }
}
