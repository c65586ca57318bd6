/*
 * Code-behind for a page that lists family trees. The list refreshes each time the page appears,
 * and each row button passes its family id as CommandParameter text. Viewing opens a modal image
 * page, printing loads and then prints that family's tree image while Busy is set, and deleting
 * removes the family and then reloads the list. Selecting a family that the current user
 * administers replaces the app's main page with a tree-building page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FamilyTree;

using FamilyTree.Models;
using FamilyTree.ViewModels;
using System.Net.Http;
using Newtonsoft.Json;
using Device = Xamarin.Forms.Device;

namespace FamilyTree.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManageFamilyPage : ContentPage {
        ManageFamilyViewModel viewModel;

        public ManageFamilyPage() {
            InitializeComponent();

            // The view model is declared in the XAML resources under the key "viewModel". The as
            // cast yields null if that key holds another type.
            viewModel = Resources["viewModel"] as ManageFamilyViewModel;
        }

        async void ContentPage_Appearing(object sender, EventArgs e)
        {
            await viewModel.GetFamilyTreesAsync();
        }

        async void btnView_Clicked(object sender, EventArgs e)
        {
            // The parameter must be numeric text, or int.Parse throws.
            int id = int.Parse(((Button)sender).CommandParameter.ToString());

            await Navigation.PushModalAsync(new NavigationPage(new FamilyImagePage(id)));                
        }

        void btnBuild_Clicked(object sender, EventArgs e)
        {
        }

        void btnPdf_Clicked(object sender, EventArgs e)
        {
        }

        async void btnPrint_Clicked(object sender, EventArgs e)
        {
            viewModel.Busy = true;

            int id = int.Parse(((Button)sender).CommandParameter.ToString());
            FamilyTreeImageViewModel imageViewModel = new FamilyTreeImageViewModel();
            
            imageViewModel.FamilyId = id;
            await imageViewModel.LoadTreeImage();   
            // Printing starts only after the image load has completed.
            await imageViewModel.PrintTree();

            viewModel.Busy = false;
        }

        async void btnDelete_Clicked(object sender, EventArgs e)
        {
            int id = int.Parse(((Button)sender).CommandParameter.ToString());
            FamilyViewModel familyViewModel = new FamilyViewModel();

            await familyViewModel.DeleteFamilyAsync(id);
            // The list is reloaded after the delete so that the removed family drops out of it.
            await viewModel.GetFamilyTreesAsync();
        }

        void FamilyTreesListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            Family item = (Family)((ListView)sender).SelectedItem;

            // SelectedItem is null when the selection is cleared, so nothing happens then.
            if (item == null)
                return;

            if (item.FamilyAdminUserId == LoginUser.CurrentUser)
            {
                int selectedFamilyId = item.Id;

                Device.BeginInvokeOnMainThread(() =>
                {
                    // Replacing MainPage discards the current navigation stack instead of pushing
                    // onto it.
                    Application.Current.MainPage = new RootPage(new NavigationPage(new BuildTreePage(selectedFamilyId, 0)));
                });
            }
        }
    }
}
