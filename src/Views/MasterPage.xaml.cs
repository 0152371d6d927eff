using Xamarin.Forms;

namespace MelbeTor.Views
{
    /// <summary>
    /// The event's home: the side menu and the home grid inside the navigation that module pages
    /// are pushed on.
    /// </summary>
    public partial class MasterPage : FlyoutPage
    {
        public MasterPage()
        {
            InitializeComponent();
            App.Master = this;
            App.Navigator = Navigator;
        }
    }
}
