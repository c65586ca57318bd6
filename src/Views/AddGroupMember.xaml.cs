/*
 * Backs a modal page that adds a member to a group, driving a view model taken from the page
 * resources and closing itself after a successful save.
 */
using FamilyTree.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddGroupMember : ContentPage
    {
        AddGroupMemberViewModel viewModel;

        public AddGroupMember()
        {
            InitializeComponent();
            // The view model is created by the page markup, so it can only be read after
            // InitializeComponent.
            viewModel = (AddGroupMemberViewModel)this.Resources["viewModel"];
        }

        public AddGroupMember(int groupId, string groupName)
        {
            InitializeComponent();
            viewModel = (AddGroupMemberViewModel)this.Resources["viewModel"];

            viewModel.GroupId = groupId;
            viewModel.GroupName = groupName;
        }

        private async void SaveButton_Clicked(object sender, EventArgs e)
        {
            await viewModel.AddMember();

            // An empty Result means the add succeeded; any text keeps the page open for another
            // try.
            if(string.IsNullOrEmpty(viewModel.Result))
            {
                await DisplayAlert("", Translator.Translate("MemberAdded"), "OK");

                await Navigation.PopModalAsync();
            }
            else
            {
                await DisplayAlert("", Translator.Translate("MemberNotAdded"), "OK");
            }
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }
    }
}
