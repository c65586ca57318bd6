/*
 * Each sign-in route (saved credentials on appearing, the login button, a tree code, Facebook or
 * Twitter) runs a view model call with Busy raised, checks SignedIn, and on success swaps
 * Application.Current.MainPage for RootPage. State passes through the view model declared in the
 * XAML resources and through the static LoginUser. Only the email-and-password route, LoginAsync,
 * writes credentials to Application.Properties.
 */
using FamilyTree.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FamilyTree.Views
{
    /// <summary>
    /// The sign-in screen: email and password, tree code, Facebook or Twitter. A password sign-in
    /// is remembered in Application.Properties, so the next start signs in by itself until logout
    /// clears it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        LoginViewModel viewModel;

        public LoginPage()
        {
            InitializeComponent();
            // The view model is the instance the XAML declares under the key "viewModel", so this
            // lookup works only after InitializeComponent has loaded the resources.
            viewModel = (LoginViewModel)Resources["viewModel"];
        }

        async void ContentPage_Appearing(object sender, EventArgs e)
        {
            var properties = Application.Current.Properties;
            // Both entries must be present and be strings; a missing or other-typed value skips
            // the automatic sign-in and leaves the form as it is.
            if (properties.TryGetValue("loggedUserEmail", out object email) && email is string
                && properties.TryGetValue("Password", out object password) && password is string)
            {
                viewModel.LoginName = (string)email;
                viewModel.Password = (string)password;
                await LoginAsync();
            }
        }

        async void LoginButton_Clicked(object sender, EventArgs e)
        {
            await LoginAsync();
        }

        async Task LoginAsync()
        {
            viewModel.Busy = true;
            // Busy wraps only the server call, so the indicator is off before the result is
            // checked.
            await viewModel.LoginAsync();
            viewModel.Busy = false;
            // On failure nothing is saved, so this method stores credentials only after they have
            // signed in.
            if (!SignedIn())
                return;

            Application.Current.Properties["loggedUserEmail"] = viewModel.LoginName;
            Application.Current.Properties["Password"] = viewModel.Password;
            // The properties are persisted before leaving the page, so the next start finds them
            // in ContentPage_Appearing.
            await Application.Current.SavePropertiesAsync();
            ShowRootPage();
        }

        bool SignedIn()
        {
            // Both conditions must hold: an error text in Result counts as not signed in, and so
            // does an empty Result with CurrentUser still 0.
            return string.IsNullOrEmpty(viewModel.Result) && LoginUser.CurrentUser != 0;
        }

        void ShowRootPage()
        {
            // Replacing MainPage instead of pushing a page leaves no way back to this page;
            // posting to the main thread lets this run from whatever thread the awaited call
            // resumed on.
            Device.BeginInvokeOnMainThread(() => Application.Current.MainPage = new RootPage());
        }

        void ForgetPassword_Tapped(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => Application.Current.MainPage = new ResetPasswordPage());
        }

        void SignUp_Tapped(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => Application.Current.MainPage = new RegistrationPage());
        }

        async void CodeButton_Clicked(object sender, EventArgs e)
        {
            var codePage = new LoginWithCodePage();
            // The code page closes itself once a code is entered; the sign-in follows.
            codePage.Disappearing += async (s, a) =>
            {
                // Disappearing also fires when the code page is closed without a code; an empty
                // LoginUser.TreeCode ends the handler here with no sign-in attempt.
                if (string.IsNullOrEmpty(LoginUser.TreeCode))
                    return;
                viewModel.Busy = true;
                await viewModel.TreeCodeLoginAsync();
                viewModel.Busy = false;
                // The error text is shown only when the tree-code sign-in returned one.
                viewModel.ShowResult = !string.IsNullOrEmpty(viewModel.Result);
                if (SignedIn())
                    ShowRootPage();
            };
            await Navigation.PushModalAsync(codePage);
        }

        async void FacebookButton_Clicked(object sender, EventArgs e)
        {
            var profile = await DependencyService.Get<ISocialLogin>().FacebookLoginAsync();
            // A null profile (no social sign-in completed) ends the handler with LoginUser
            // untouched.
            if (profile == null)
                return;
            LoginUser.FbProfile = profile;
            // The number becomes LoginUser.SocialLoginType: 1 for Facebook here, 2 for Twitter
            // below.
            await SocialLoginAsync(1);
        }

        async void TwitterButton_Clicked(object sender, EventArgs e)
        {
            var profile = await DependencyService.Get<ISocialLogin>().TwitterLoginAsync();
            if (profile == null)
                return;
            LoginUser.TProfile = profile;
            await SocialLoginAsync(2);
        }

        /// <summary>
        /// Signs in with the social account; an account the backend does not know yet goes to
        /// RegistrationPage, which registers it and comes back here.
        /// </summary>
        async Task SocialLoginAsync(int socialLoginType)
        {
            // These flags stay set after the call whatever its outcome; nothing on this page
            // clears them.
            LoginUser.IsSocialLogin = true;
            LoginUser.SocialLoginType = socialLoginType;
            viewModel.Busy = true;
            await viewModel.SocialLoginAsync();
            viewModel.Busy = false;
            // Any failure, not only an account the backend does not know, sends the user to
            // RegistrationPage.
            if (SignedIn())
                ShowRootPage();
            else
                Device.BeginInvokeOnMainThread(() => Application.Current.MainPage = new RegistrationPage());
        }
    }
}
