/*
 * Lets the user pick or take a picture, preview it, and send a post through a view model declared
 * in the page's XAML resources. Each time the page appears, GroupId is passed to the view model;
 * Send awaits AddPost and then closes the modal page.
 */
using Plugin.Media;
using FamilyTree.ViewModels;
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddPostPage : ContentPage
    {
        /// <summary>
        /// Taken from the page resources in both constructors; the "as" cast leaves it null if that
        /// resource has another type.
        /// </summary>
        AddPostViewModel viewModel;
        public int GroupId { get; set; }
        /// <summary>
        /// GroupId stays 0 here unless the property is set before the page appears.
        /// </summary>
        public AddPostPage()
        {
            InitializeComponent();
            viewModel = Resources["viewModel"] as AddPostViewModel;
        }
        public AddPostPage(int groupId)
        {
            InitializeComponent();
            viewModel = Resources["viewModel"] as AddPostViewModel;
            GroupId = groupId;
        }

        private async void AddImageButton_Clicked(object sender, EventArgs e)
        {
            await viewModel.GetPhotoAsync();
            // The factory reads PostPicture when the image loads and wraps those bytes in a new
            // stream.
            PostPicture.Source = ImageSource.FromStream(() =>
            {
                return new MemoryStream(viewModel.PostPicture);
            });
        }

        private async void TakeImageButton_Clicked(object sender, EventArgs e)
        {
            ManageFamilyViewModel vm = new ManageFamilyViewModel();

            await viewModel.TakePhotoAsync();
            PostPicture.Source = ImageSource.FromStream(() =>
            {
                return new MemoryStream(viewModel.PostPicture);
            });
        }



        private async void SendButton_Clicked(object sender, EventArgs e)
        {
            await viewModel.AddPost();
            // Reached only after AddPost completes, so the page stays open if posting throws.
            await Navigation.PopModalAsync();
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        private async void ContentPage_Appearing(object sender, EventArgs e)
        {
            await viewModel.SetBinding(GroupId);
        }
    }
}
