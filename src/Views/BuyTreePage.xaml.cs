using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BuyTreePage : ContentPage
    {
        public BuyTreePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Validation stops at the first empty field, so only one alert is shown and the cost is
        /// checked only after a number is entered.
        /// </summary>
        async void BuyButton_Clicked(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(number.Text))
            {
                // A null translation falls back to an empty message.
                await DisplayAlert("Error", Translator.Translate("EnterNumber") ?? "", "OK");
                return;
            }
            if (String.IsNullOrEmpty(Cost.Text))
            {
                await DisplayAlert("Error", Translator.Translate("EnterCost") ?? "", "OK");
                return;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                // Replacing MainPage discards the current navigation stack, so the app restarts
                // from AddFamilyTreePage inside a fresh NavigationPage.
                Application.Current.MainPage = new RootPage(new NavigationPage(new AddFamilyTreePage()));
            });
        }
    }
}
