/*
 * Displays one group post. The constructor takes the view model from the XAML resources, gives it
 * the post, and turns the post's picture bytes and the member's picture bytes into image sources.
 * The delete button awaits the view model's deletion of the post.
 */
using FamilyTree.Models.DTO;
using FamilyTree.ViewModels;
using System;
using System.IO;
using Xamarin.Forms;

namespace FamilyTree.Views {
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PostView : Xamarin.Forms.ContentView {
        private PostViewModel viewModel;

        public PostView(GroupPostDTO post) {
            this.InitializeComponent();
            // Must run after InitializeComponent, which loads the resources holding the view
            // model.
            this.viewModel = ((PostViewModel)(this.Resources["viewModel"]));
            this.viewModel.CurrentPost = post;

            if(viewModel.PostPicture != null) {
                // The factory builds a new MemoryStream on each call, so every image load gets its
                // own stream.
                this.PostImage.Source = ImageSource.FromStream(() => new MemoryStream(viewModel.PostPicture));
            }
            this.UserPicture.Source = ImageSource.FromStream(() => new MemoryStream(post.GroupMemberPicture));
        }

        public PostView() {
            this.InitializeComponent();
            this.viewModel = ((PostViewModel)(this.Resources["viewModel"]));
        }

        private async void DeleteButton_Clicked(object sender, System.EventArgs e) {
            await viewModel.DeletePost();
        }
    }
}
