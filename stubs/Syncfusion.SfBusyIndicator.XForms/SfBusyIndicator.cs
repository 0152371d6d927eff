// Stand-in for the Syncfusion SfBusyIndicator control for Xamarin.Forms (not served here): the
// "loading" indicator of the app's WebSurveyPage. The animation is drawn by a platform renderer, so this
// view only holds the settings XAML gives it.
using Xamarin.Forms;

namespace Syncfusion.SfBusyIndicator.XForms
{
    public enum AnimationTypes
    {
        MovieTimer,
    }

    public class SfBusyIndicator : View
    {
        public string Title { get; set; }

        public AnimationTypes AnimationType { get; set; }

        public double ViewBoxWidth { get; set; }

        public double ViewBoxHeight { get; set; }

        public Color TextColor { get; set; }
    }
}
