/*
 * Lets the user log in with a code. The view model is taken from the page's XAML resources, and
 * clicking the button checks the code field, shows an alert if it is empty, or else calls Login
 * and closes the modal page.
 */
using FamilyTree.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginWithCodePage : ContentPage
    {
        LoginWithCodeViewModel viewModel;

        public LoginWithCodePage()
        {
            InitializeComponent();

            // The cast throws unless the XAML declares a resource keyed "viewModel" of this type.
            viewModel = (LoginWithCodeViewModel)Resources["viewModel"];
        }

        async void LoginButton_Clicked(object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(CodeText.Text))
            {
                await DisplayAlert("", Translator.Translate("Code"), "OK");
                return;
            }

            // The page closes once Login returns.
            viewModel.Login();

            await Navigation.PopModalAsync();
        }
    }
}
