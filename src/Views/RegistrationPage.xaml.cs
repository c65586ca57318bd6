/*
 * Code-behind for a registration page that hands user input to the view model from the page
 * resources. A button click runs RegisterAsync and shows Result in an alert when it is non-empty.
 * When the page appears after a social login, it fills RegisterUser from the stored profile for
 * type 1 or 2, registers at once and replaces the main page with LoginPage. The sign-in tap also
 * swaps the main page to LoginPage.
 */
using FamilyTree.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationPage : ContentPage
    {
        RegisterViewModel viewModel;
        public RegistrationPage()
        {
            InitializeComponent();
            // This must be the same instance the XAML grid binds to, so values typed into the
            // entries reach RegisterAsync.
            viewModel = (RegisterViewModel)Resources["viewModel"];
        }

        private async void RegisterButton_Clicked(object sender, EventArgs e)
        {
            await viewModel.RegisterAsync();
            // A null or empty Result shows no alert, so the click can finish with no visible
            // feedback.
            if (!string.IsNullOrEmpty(viewModel.Result))
            {
                await DisplayAlert("", viewModel.Result, "OK");
            }

        }

        private async void ContentPage_Appearing(object sender, EventArgs e)
        {
            if (LoginUser.IsSocialLogin)
            {
                // Any other SocialLoginType leaves RegisterUser unchanged, yet RegisterAsync below
                // still runs with whatever the view model holds.
                switch (LoginUser.SocialLoginType)
                {
                    case 1:
                        viewModel.RegisterUser = new Models.User
                        {
                            FirstName = LoginUser.FbProfile.FirstName,
                            LastName = LoginUser.FbProfile.LastName,
                            LanguageId = (int)Languages.Arabic,
                            SocialType = 1,
                            SocialId = LoginUser.FbProfile.Id
                        };
                        break;
                    case 2:
                        // Only a first name is set here, so LastName keeps the User default.
                        viewModel.RegisterUser = new Models.User
                        {
                            FirstName = LoginUser.TProfile.name,
                            LanguageId = (int)Languages.Arabic,
                            SocialType = 2,
                            SocialId = LoginUser.TProfile.id_str
                        };
                        break;
                }
                await viewModel.RegisterAsync();
                // Navigation happens whatever Result holds, and Result is never shown on this
                // path.
                Device.BeginInvokeOnMainThread(() => Application.Current.MainPage = new LoginPage());
            }
        }

        private void SignInTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => Application.Current.MainPage = new LoginPage());
        }
    }
}
