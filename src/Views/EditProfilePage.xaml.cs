/*
 * Edits the signed-in user's profile through a view model taken from the page's XAML resources. On
 * first appearance the page hides the password fields for social logins, loads the user's data and
 * shows any stored picture. The photo buttons fetch image bytes through the view model and display
 * them. The language taps set the language on the view model and on LoginUser. Saving replaces the
 * app's root page on success, or otherwise shows the view model's message.
 */
using System;
using System.IO;
using FamilyTree.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditProfilePage : ContentPage
    {
        /// <summary>
        /// This is the instance declared in the page resources, so code-behind changes reach the
        /// same object the XAML bindings read.
        /// </summary>
        private EditProfileViewModel viewModel;

        /// <summary>
        /// Stops the first-appearance setup from running again each time the page reappears.
        /// </summary>
        bool IsOpenedBefore = false;
        public EditProfilePage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which loads the resource dictionary this lookup
            // reads.
            this.viewModel = (EditProfileViewModel)Resources["viewModel"];
        }

        async void SaveButton_Clicked(object sender, EventArgs e)
        {
            await viewModel.EditProfileAsync();
            // An empty or null Result counts as success; any other text is shown to the user as an
            // alert.
            if (String.IsNullOrEmpty(viewModel.Result))
                Device.BeginInvokeOnMainThread(() =>
                {
                    Application.Current.MainPage = new RootPage();
                });
            else
                await DisplayAlert("", viewModel.Result, "OK");
        }

        async void ContentPage_Appearing(object sender, EventArgs e)
        {
            if (IsOpenedBefore)
                return;
            IsOpenedBefore = true;

            if (LoginUser.IsSocialLogin)
            {
                NewPassword.IsVisible = false;
                ConfirmPassword.IsVisible = false;
            }

            // Awaited first so that CurrentUser is filled in before its picture is read.
            await viewModel.SetBinding();

            if (viewModel.CurrentUser.ProfilePicture != null)
                ProfilePictureImage.Source = ImageSource.FromStream(() => new MemoryStream(viewModel.CurrentUser.ProfilePicture));
        }

        async void GetPhotoButton_Clicked(object sender, EventArgs e)
        {
            ManageFamilyViewModel manageFamilyViewModel = new ManageFamilyViewModel();

            await viewModel.GetPhotoAsync();

            // Keeps CurrentUser's picture in step with the image the page now shows.
            viewModel.CurrentUser.ProfilePicture = viewModel.ProfilePicture;
            ProfilePictureImage.Source = ImageSource.FromStream(() => new MemoryStream(viewModel.ProfilePicture));
        }

        async void TakePhotoButton_Clicked(object sender, EventArgs e)
        {
            ManageFamilyViewModel manageFamilyViewModel = new ManageFamilyViewModel();

            await viewModel.TakePhotoAsync();

            viewModel.CurrentUser.ProfilePicture = viewModel.ProfilePicture;
            ProfilePictureImage.Source = ImageSource.FromStream(() => new MemoryStream(viewModel.ProfilePicture));
        }

        void EnglishTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            viewModel.Language = (int)Languages.English;
            LoginUser.Language = (int)Languages.English;
        }
        void KurdishTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            viewModel.Language = (int)Languages.Kurdish;
            LoginUser.Language = (int)Languages.Kurdish;
        }
        void ArabicTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            viewModel.Language = (int)Languages.Arabic;
            LoginUser.Language = (int)Languages.Arabic;
        }
    }
}
