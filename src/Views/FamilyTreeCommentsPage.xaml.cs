/*
 * Shows a family's comments: the constructor gets the view model from the page resources and gives
 * it the family id, each appearance reloads the comments and rebuilds one view per comment, and
 * the button closes the modal page.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FamilyTree.ViewModels;
using FamilyTree.Models.DTO;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FamilyTreeCommentsPage : ContentPage
    {
        FamilyTreeCommentsViewModel viewModel;
        public FamilyTreeCommentsPage(int familyId)
        {
            InitializeComponent();
            // The resource exists only after InitializeComponent, so this line must come after it.
            viewModel = (FamilyTreeCommentsViewModel)this.Resources["viewModel"];

            viewModel.FamilyId = familyId;
        }

        async void ContentPage_Appearing(object sender, EventArgs e)
        {
            // Awaited first, so the loop below reads the loaded comments.
            await viewModel.GetFamilyTreeCommentsAsync();

            // Cleared first, so a screen that appears twice does not show the comments twice.
            CommentStack.Children.Clear();
            foreach(var commentDTO in viewModel.Comments)
            {
                CommentStack.Children.Add(new CommentView(commentDTO));
            }
        }

        async void Button_Clicked(object sender, EventArgs e)
        {
            await this.Navigation.PopModalAsync();
        }
    }
}
