/*
 * Shows the family tree groups, reloading them each time the page appears, and opens modal pages
 * from it. Picking a group opens its posts, the add button opens an empty groups page, and a
 * members button opens the groups page for the id in its command parameter.
 */
using FamilyTree.Models;
using FamilyTree.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FamilyTreeGroupsPage : ContentPage
    {
        FamilyTreeGroupsViewModel viewModel;

        public FamilyTreeGroupsPage()
        {
            InitializeComponent();

            // The view model comes from the page's XAML resources, so this read must come after
            // InitializeComponent.
            viewModel = (FamilyTreeGroupsViewModel)Resources["viewModel"];
        }

        async void ContentPage_Appearing(object sender, System.EventArgs e)
        {
            await viewModel.GetGroupsAsync();
        }

        async void FamilyTreesListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var group = (Group)((ListView)sender).SelectedItem;

            // SelectedItem can be null, for example when the selection is cleared, and then no
            // page opens.
            if (group != null)
                await Navigation.PushModalAsync(new NavigationPage(new FamilyTreePostsPage(group)));
        }

        async void AddGroupButton_Clicked(object sender, System.EventArgs e)
        {
            await Navigation.PushModalAsync(new NavigationPage(new GroupsPage()));
        }

        private async void btnMembers_Clicked(object sender, System.EventArgs e)
        {
            // The button's CommandParameter must read as a whole number, or int.Parse throws.
            int groupId = int.Parse(((Button)sender).CommandParameter.ToString());
            await Navigation.PushModalAsync(new NavigationPage(new GroupsPage(groupId)));
        }
    }
}
