/*
 * A settings page whose two buttons push the profile editor or the change-password page onto
 * App.Navigator.
 */
using System;
using Xamarin.Forms;

namespace MelbeTor.Views
{
    public partial class ConfigurationPage : ContentPage
    {
        public ConfigurationPage()
        {
            InitializeComponent();
        }

        async void Profile_Clicked(object sender, EventArgs e)
        {
            await App.Navigator.PushAsync(new MyProfileView());
        }

        async void Password_Clicked(object sender, EventArgs e)
        {
            await App.Navigator.PushAsync(new ChangePasswordPage());
        }
    }
}
