/*
 * Shows a dashboard that, on each appearance, decodes the ad fetched by its resource-declared view
 * model from base64 into an image; the gift button swaps the app's main page.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using FamilyTree.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RootPageDetail : ContentPage
    {
        private DashboardViewModel viewModel;

        public RootPageDetail()
        {
            InitializeComponent();
            // The view model is read from the page's XAML resources, so this line must come after
            // InitializeComponent.
            viewModel = (DashboardViewModel)Resources["viewModel"];

        }
        async void ContentPage_Appearing(object sender, EventArgs e)
        {
            await viewModel.LoadAd();
            // The stream factory decodes Ad when the image reads it, so Ad must hold base64 text
            // by then.
            AdImage.Source = ImageSource.FromStream(() => { return new MemoryStream(Convert.FromBase64String(viewModel.Ad)); });

        }



        void GiftButton_Clicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                Application.Current.MainPage = new RootPage(new NavigationPage(new BuyTreePage()));
            });

        }
    }
}
