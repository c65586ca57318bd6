/*
 * Shows one family-tree comment: the constructor takes the view model declared in the XAML
 * resources, stores the comment on it, and builds the comment and author images from byte arrays.
 * Taps either call the view model's Like or open the comment's video in a modal page.
 */
using FamilyTree.Models.DTO;
using FamilyTree.ViewModels;
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommentView : ContentView
    {
        CommentViewModel viewModel;

        public CommentView()
        {
            InitializeComponent();
            // Taking the instance from resources lets the code-behind and the XAML bindings share
            // one view model.
            viewModel = this.Resources["viewModel"] as CommentViewModel;
        }

        public CommentView(FamilyTreeCommentDTO comment)
        {
            InitializeComponent();
            viewModel = this.Resources["viewModel"] as CommentViewModel;
            // The comment image's stream lambda reads the comment back from the view model.
            viewModel.CurrentComment = comment;
            try
            {
                CommentImage.Source = ImageSource.FromStream(() => new MemoryStream(viewModel.CurrentComment.CommentImage));
            }
            catch (Exception e) { }
            UserPicture.Source = ImageSource.FromStream(() => new MemoryStream(comment.FamilyMemberPicture));

        }

        private async void likeLabelRecognizer_Tapped(object sender, EventArgs e)
        {
            await viewModel.Like();
        }

        private async void SendTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // A tap does nothing when the comment has no video.
            if (viewModel.CurrentComment.CommentVideo != null)
            {
                await Navigation.PushModalAsync(new NavigationPage(new VideoViewPage(viewModel.CurrentComment.CommentVideo)));
            }
        }
    }
}
