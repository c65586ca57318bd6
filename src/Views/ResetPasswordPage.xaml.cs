/*
 * Hosts the password reset screen, whose send button awaits the view model's reset request and
 * then replaces the app's main page with the login page.
 */
using FamilyTree.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResetPasswordPage : ContentPage
    {
        ResetPasswordViewModel viewModel;

        public ResetPasswordPage()
        {
            InitializeComponent();
            // XAML resources exist only after InitializeComponent has run, so this lookup must
            // follow it.
            viewModel = (ResetPasswordViewModel)Resources["viewModel"];
        }

        private async void SendButton_Clicked(object sender, EventArgs e)
        {
            await viewModel.ResetPasswordAsync();
            Device.BeginInvokeOnMainThread(() =>
            {

                Application.Current.MainPage = new LoginPage();
            });

        }
    }
}
