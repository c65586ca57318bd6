/*
 * Page that adds a family, forwarding its events to a view model taken from the XAML resources.
 * Next runs AddFamily with Busy set; an empty Result swaps the app's main page to the
 * family-management view, otherwise Result is shown in an alert. The photo buttons have the view
 * model fill NodePhoto, then display those bytes.
 */
using FamilyTree.ViewModels;
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddFamilyTreePage : ContentPage
    {
        AddFamilyViewModel viewModel;
        public AddFamilyTreePage()
        {
            InitializeComponent();
            // The resource keyed "viewModel" exists only after InitializeComponent loads the XAML,
            // so this lookup must follow it.
            viewModel = (AddFamilyViewModel)Resources["viewModel"];
        }

        async void NextButton_Clicked(object sender, EventArgs e)
        {
            viewModel.Busy = true;
            await viewModel.AddFamily();
            viewModel.Busy = false;
            // A null or empty Result counts as success; any text is shown as the error.
            if (string.IsNullOrEmpty(viewModel.Result))
                Device.BeginInvokeOnMainThread(() =>
                {
                    Application.Current.MainPage = new RootPage(new NavigationPage(new ManageFamilyPage()));
                });

            else await this.DisplayAlert("", viewModel.Result, "OK");
        }

        /// <summary>
        /// On page appearing
        /// </summary>
        async void ContentPage_Appearing(object sender, EventArgs e)
        {
            // call the view model function to set binding
            await viewModel.SetBinding();
        }

        void LabelTap_Tapped(object sender, EventArgs e)
        {
            viewModel.ShowResult = false;
        }

        void btnBack_Clicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                Application.Current.MainPage = new RootPage();
            });
        }

        async void GetPhotoButton_Clicked(object sender, EventArgs e)
        {
            await viewModel.GetPhotoAsync();
            // The factory opens a new stream over NodePhoto each time the image asks for one.
            NodePhotoImage.Source = ImageSource.FromStream(() => { return new MemoryStream(viewModel.NodePhoto); });

        }

        async void TakePhotoButton_Clicked(object sender, EventArgs e)
        {
            ManageFamilyViewModel vm = new ManageFamilyViewModel();
            await viewModel.TakePhotoAsync();
            NodePhotoImage.Source = ImageSource.FromStream(() => { return new MemoryStream(viewModel.NodePhoto); });
        }
    }
}
