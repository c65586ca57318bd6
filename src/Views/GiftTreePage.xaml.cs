/*
 * Code-behind for a page that takes its view model from the XAML resources, refreshes it each time
 * the page appears, and on a button click runs the gift action, then shows the view model's Result
 * in an alert.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GiftTreePage : ContentPage
    {
        FamilyTree.ViewModels.GiftTreeViewModel viewModel;

        public GiftTreePage()
        {
            InitializeComponent();

            // This must follow InitializeComponent, which loads the resources; the cast throws if
            // the resource has another type.
            viewModel = (FamilyTree.ViewModels.GiftTreeViewModel)Resources["viewModel"];
        }

        private async void GiftButton_Clicked(object sender, EventArgs e)
        {
            await viewModel.GiftTree();
            // This reads Result only after GiftTree has finished.
            await DisplayAlert("", viewModel.Result, Translator.Translate("OK"));
        }

        private async void ContentPage_Appearing(object sender, EventArgs e)
        {
            await viewModel.SetBinding();
        }
    }
}
