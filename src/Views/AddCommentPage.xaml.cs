/*
 * A modal page for adding a comment to a family. It binds the view model from its XAML resources
 * to the family id, then awaits AddComment before closing; back closes without it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FamilyTree.ViewModels;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddCommentPage : ContentPage
    {
        AddCommentViewModel viewModel;
        public AddCommentPage(int familyId)
        {
            InitializeComponent ();
            // This must follow InitializeComponent, because the "viewModel" resource exists only
            // once the XAML has loaded.
            viewModel = (AddCommentViewModel)Resources["viewModel"];
            viewModel.SetBinding(familyId);

        }

        private async void SendButton_Clicked(object sender, EventArgs e)
        {
            await viewModel.AddComment();          
            // The modal closes only after AddComment has finished.
            await this.Navigation.PopModalAsync();
           
        }

        private async void SendBack_Clicked(object sender, EventArgs e)
        {
            await this.Navigation.PopModalAsync();
        }
    }
}
