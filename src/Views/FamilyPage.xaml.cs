/*
 * Code-behind for a modal page that adds or updates a family through a view model held in the
 * page's XAML resources. A family id of zero selects adding, with the logged-in user as admin; any
 * other id selects updating. Save, cancel and back each pop the modal.
 */
using FamilyTree.ViewModels;
using FamilyTree.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FamilyPage : ContentPage
    {
        FamilyViewModel viewModel;
        /// <summary>
        /// Stays zero when the parameterless constructor is used, which selects the add path.
        /// </summary>
        int _familyId;

        public FamilyPage()
        {
            InitializeComponent();
            viewModel = (FamilyViewModel)Resources["viewModel"];
        }
        public FamilyPage(int familyId)
        {
            InitializeComponent();
            viewModel = (FamilyViewModel)Resources["viewModel"];
            _familyId = familyId;
        }
        async void OkButton_Clicked(object sender, EventArgs e)
        {
            if (_familyId == 0)
            {
                viewModel.Family.FamilyAdminUserId = LoginUser.CurrentUser;
                await viewModel.AddFamilyAsync();
            }
            else
            {
                await viewModel.UpdateFamilyAsync();
            }
            // Awaited after the save, so the page closes only once the save finishes.
            await Navigation.PopModalAsync();
        }

        async void CancelButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        void BuildTreeButton_Clicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Replaces the app's root page instead of pushing onto the modal stack.
                Application.Current.MainPage = new BuildTreePage(_familyId, 0);
            });
        }

        async void BackButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }
    }
}
