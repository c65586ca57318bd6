/*
 * Shows a group's posts and lets the user add a post, leave the group or go back. The view model
 * from the XAML resources holds the group and loads its posts, while a separate AddPostViewModel
 * composes new posts and is bound to the group's id whenever the page appears. Sending a post
 * recreates and rebinds the composer, then rebuilds the post list.
 */
using FamilyTree.Models;
using FamilyTree.Models.DTO;
using FamilyTree.ViewModels;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FamilyTreePostsPage : ContentPage
    {
        FamilyTreePostsViewModel viewModel;
        AddPostViewModel pViewModel;

        public FamilyTreePostsPage()
        {
            InitializeComponent();
            // Taken from page resources so the XAML bindings and this code share one instance.
            viewModel = (FamilyTreePostsViewModel)Resources["viewModel"];
            pViewModel = new AddPostViewModel();
            pViewModel.Post = new GroupPost();
        }

        public FamilyTreePostsPage(Group group)
        {
            InitializeComponent();
            viewModel = (FamilyTreePostsViewModel)Resources["viewModel"];
            // The group must be set before Appearing, which reads viewModel.Group.Id; the
            // parameterless constructor leaves it unset.
            viewModel.Group = group;
            pViewModel = new AddPostViewModel();
        }

        private async void ContentPage_Appearing(object sender, EventArgs e)
        {
            await pViewModel.SetBinding(viewModel.Group.Id);
            await FillPosts();
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        private async void AddPostButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new NavigationPage(new AddPostPage(viewModel.Group.Id)));
        }

        private async void LeaveButton_Clicked(object sender, EventArgs e)
        {
            await viewModel.LeaveGroupAsync();
            await Navigation.PopModalAsync();
        }

        private async void CameraTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await pViewModel.GetPhotoAsync();
        }

        private async void SendTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Post is the page's text input; its text is copied into the composer before sending.
            pViewModel.PostText = Post.Text;
            await pViewModel.AddPost();
            pViewModel.Post = new GroupPost();
            Post.Text = "";
            // A new composer drops the previous one's state, so it must be rebound to the group
            // before the next send.
            pViewModel = new AddPostViewModel();
            await pViewModel.SetBinding(viewModel.Group.Id);
            await FillPosts();
        }
        private async System.Threading.Tasks.Task FillPosts()
        {
            await viewModel.GetGroupPostsAsync();

            // Clearing first keeps repeated loads from stacking duplicate post views.
            PostStack.Children.Clear();
            foreach (GroupPostDTO p in viewModel.Posts)
            {
                var postView = new PostView(p);
                PostStack.Children.Add(postView);
            }
        }
    }
}
