/*
 * Contact form page that gets its view model from the XAML resources, sends the message through
 * it, and opens RootPage when no Result text comes back.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FamilyTree.ViewModels;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUsPage : ContentPage
    {
        private ContactUsViewModel viewModel;

        public ContactUsPage()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which loads the "viewModel" resource.
            viewModel = (ContactUsViewModel)Resources["viewModel"];
        }

        private async void SendButton_Clicked(object sender, EventArgs e)
        {
            await viewModel.SendContactUs();

            // An empty or null Result counts as success; any text keeps the user on this page.
            if (String.IsNullOrEmpty(viewModel.Result))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Application.Current.MainPage = new RootPage();
                });
            }
        }
    }
}
