/*
 * Splash page: each time it appears it waits five seconds, then swaps the app's main page for the
 * login page.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FamilyTree.Views
{
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // In development mode the delay is skipped, so the login page replaces this page at
            // once.
            if (!Constants.developmentMode)
                await Task.Delay(5000);

            Device.BeginInvokeOnMainThread(() => Application.Current.MainPage = new LoginPage());
        }
    }
}
