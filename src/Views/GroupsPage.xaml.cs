using FamilyTree.ViewModels;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FamilyTree.Views
{
    /// <summary>
    /// This class adds/edit group page
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupsPage : ContentPage
    {
        #region Fields
        private GroupsViewModel viewModel;
        #endregion

        #region Properties
        public int GroupId { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Register page for adding group
        /// </summary>
        public GroupsPage()
        {
            InitializeComponent();
            // The view model comes from the page resources, the same instance the XAML grid binds
            // to, so code-behind and bindings share state.
            viewModel = (GroupsViewModel)Resources["viewModel"];
        }

        /// <summary>
        /// Register page for editing group
        /// </summary>
        /// <param name="groupId">group id</param>
        public GroupsPage(int groupId)
        {
            InitializeComponent();
            viewModel = (GroupsViewModel)Resources["viewModel"];
            this.GroupId = groupId;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Save group details
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        private async void SaveButton_Clicked(object sender, EventArgs e)
        {
            await viewModel.SaveGroup();
        }

        /// <summary>
        /// Add member
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        private async void AddMemberButton_Clicked(object sender, EventArgs e)
        {
            // Uses the current group's id and name, so it relies on a group having been loaded by
            // SetBinding.
            await Navigation.PushModalAsync(new NavigationPage(new AddGroupMember(viewModel.CurrentGroup.Id, viewModel.CurrentGroup.GroupName)));
        }

        /// <summary>
        /// Delete member
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        private async void DeleteMemberButton_Clicked(object sender, EventArgs e)
        {
            // CommandParameter is bound to the member's Id in the list template; it is parsed from
            // its string form, so a missing parameter or a sender that is not a Button throws
            // here.
            int memberId = int.Parse((sender as Button).CommandParameter.ToString());
            string confirmationMessage = Translator.Translate("DeleteMemberConfirmationMessage");
            string memberName = this.viewModel.GetMemberName(memberId);
            // The translated message carries a <UserName> placeholder; if the translation lacks
            // it, the prompt shows without the member's name.
            confirmationMessage = confirmationMessage.Replace("<UserName>", memberName);
            bool answer = await this.DisplayAlert(Translator.Translate("DeleteMemberConfirmationHeader"), confirmationMessage, Translator.Translate("Yes"), Translator.Translate("No"));

            // Nothing is deleted unless the user confirms with Yes.
            if (answer)
            {
                await viewModel.DeleteMember(memberId);
            }
        }

        /// <summary>
        /// Set the group details when the page is displayed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        private async void ContentPage_Appearing(object sender, EventArgs e)
        {
            // GroupId 0 means a new group, which has no id to add members to yet, so the add
            // button is hidden.
            if(GroupId == 0)
            {
                this.AddMemberButton.IsVisible = false;
            }

            // Binding data is loaded on every appearance, so returning from the add-member modal
            // reloads the member list.
            await viewModel.SetBinding(GroupId);
            // Any result message left from an earlier visit is hidden after loading.
            viewModel.ShowResult = false;
        }

        /// <summary>
        /// Back page
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arg</param>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            await this.Navigation.PopModalAsync();
        }

        /// <summary>
        /// Hide result message
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        private void LabelTap_Tapped(object sender, EventArgs e)
        {
            this.viewModel.ShowResult = false;
        }
        #endregion
    }
}
