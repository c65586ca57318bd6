/*
 * Shows a family tree image with its comment thread and lets the user post text, photo or video
 * comments, share or print the tree, or open related pages. The page keeps three view models: one
 * from its XAML resources that loads the tree image by family id and tree type, one that fetches
 * comments, and one that builds and sends a new comment. When the page appears and after each
 * post, comments are fetched again and the comment stack is rebuilt from scratch, with one
 * CommentView per comment. Each post path copies the Post entry text into the pending comment,
 * sends it, then swaps in a fresh AddCommentViewModel bound to the same family.
 */
using FamilyTree.Models;
using FamilyTree.Models.DTO;
using FamilyTree.ViewModels;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FamilyImagePage : ContentPage
    {
        /// <summary>
        /// Taken from the page's XAML resources, so bindings declared there and the code here share
        /// this one instance.
        /// </summary>
        FamilyTreeImageViewModel viewModel;
        FamilyTreeCommentsViewModel cViewModel;
        /// <summary>
        /// Replaced by a new instance after every post, so the next comment starts from a fresh
        /// view model.
        /// </summary>
        AddCommentViewModel acViewModel;
        public FamilyImagePage()
        {
            InitializeComponent();
            viewModel = (FamilyTreeImageViewModel)Resources["viewModel"];
            cViewModel = new FamilyTreeCommentsViewModel();
            acViewModel = new AddCommentViewModel();
        }
        /// <summary>
        /// Gives the family id to the image and comments view models; the add-comment model gets it
        /// later through SetBinding before each post.
        /// </summary>
        public FamilyImagePage(int familyId)
        {
            InitializeComponent();
            viewModel = (FamilyTreeImageViewModel)Resources["viewModel"];
            viewModel.FamilyId = familyId;
            cViewModel = new FamilyTreeCommentsViewModel();
            cViewModel.FamilyId = familyId;
            acViewModel = new AddCommentViewModel();
        }

        /// <summary>
        /// Runs each time the page appears, so returning from a modal page reloads the image at
        /// tree type 0 and reloads the comment list.
        /// </summary>
        async void ContentPage_Appearing(object sender, EventArgs e)
        {
            viewModel.Busy = true;
            viewModel.TreeType = 0;
            await viewModel.LoadTreeImage();

            // The image arrives as a Base64 string; the stream factory decodes it into a new
            // MemoryStream whenever the image source asks for a stream.
            FamilyTreeImage.Source = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(viewModel.FamilyTreeImage)));

            await cViewModel.GetFamilyTreeCommentsAsync();
            // Clearing first keeps comments from being listed twice when the page appears again.
            CommentStack.Children.Clear();
            foreach (FamilyTreeCommentDTO comment in cViewModel.Comments)
            {
                CommentView view = new CommentView(comment);
                CommentStack.Children.Add(view);
            }
            viewModel.Busy = false;
        }

        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        private async void btnAddComment_Clicked(object sender, EventArgs e)
        {
            var page = new NavigationPage(new AddCommentPage(viewModel.FamilyId));
            await Navigation.PushModalAsync(page);
        }

        private async void btnComments_Clicked(object sender, EventArgs e)
        {
            var page = new NavigationPage(new FamilyTreeCommentsPage(viewModel.FamilyId));
            await Navigation.PushModalAsync(page);
        }

        private async void Picker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The picker's selected index is used directly as the tree type, so the order of the
            // picker items decides which tree is loaded.
            viewModel.TreeType = ((Picker)sender).SelectedIndex;
            await viewModel.LoadTreeImage();
            FamilyTreeImage.Source = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(viewModel.FamilyTreeImage)));
        }

        private async void CameraTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Binding and photo picking happen before the busy flag is raised, so the busy state
            // covers only the upload and the refresh, not the time spent picking.
            acViewModel.SetBinding(viewModel.FamilyId);
            await acViewModel.GetPhotoAsync();

            viewModel.Busy = true;
            // Whatever text is in the entry is sent with the picked photo as one comment.
            acViewModel.CurrentTreeComment.Comment = Post.Text;
            await acViewModel.AddComment();
            acViewModel.CurrentTreeComment = new FamilyTreeComment();
            Post.Text = "";
            acViewModel = new AddCommentViewModel();
            // The new instance must be bound to the family again before it can send the next
            // comment.
            acViewModel.SetBinding(viewModel.FamilyId);
            await FillComments();
            viewModel.Busy = false;
        }
        private async void SendTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            viewModel.Busy = true;
            acViewModel.SetBinding(viewModel.FamilyId);
            acViewModel.CurrentTreeComment.Comment = Post.Text;
            await acViewModel.AddComment();
            acViewModel.CurrentTreeComment = new FamilyTreeComment();
            Post.Text = "";
            acViewModel = new AddCommentViewModel();
            acViewModel.SetBinding(viewModel.FamilyId);
            await FillComments();
            viewModel.Busy = false;
        }

        /// <summary>
        /// Shared refresh used after posting; it refetches comments and rebuilds the stack in the
        /// same way as the appearing handler.
        /// </summary>
        private async Task FillComments()
        {
            await cViewModel.GetFamilyTreeCommentsAsync();
            CommentStack.Children.Clear();
            foreach (FamilyTreeCommentDTO comment in cViewModel.Comments)
            {
                CommentView commentView = new CommentView(comment);
                CommentStack.Children.Add(commentView);
            }
        }
        private async void VideoTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            acViewModel.SetBinding(viewModel.FamilyId);
            // Same flow as the photo handler, but a video is picked before the text is attached
            // and sent.
            await acViewModel.GetVideoAsync();

            viewModel.Busy = true;
            acViewModel.CurrentTreeComment.Comment = Post.Text;
            await acViewModel.AddComment();
            acViewModel.CurrentTreeComment = new FamilyTreeComment();
            Post.Text = "";
            acViewModel = new AddCommentViewModel();
            acViewModel.SetBinding(viewModel.FamilyId);
            await FillComments();
            viewModel.Busy = false;
        }

        private async void btnClan_Clicked(object sender, EventArgs e)
        {
            var page = new NavigationPage(new ClanViewPage(viewModel.FamilyId));
            await Navigation.PushModalAsync(page);
        }

        private void btnFavorite_Clicked(object sender, EventArgs e)
        {
            // Replaces the whole main page instead of navigating, so the modal stack under this
            // page is dropped. The switch is posted to the main thread.
            Device.BeginInvokeOnMainThread(() => Application.Current.MainPage = new RootPage(new ManageFamilyPage()));
        }

        private void btnComment_Clicked(object sender, EventArgs e)
        {
            Post.Focus();
        }

        private async void btnShare_Clicked(object sender, EventArgs e)
        {
            // Both storage permissions are checked or requested in turn. If either one is not
            // granted, the share is skipped without a message.
            var isReadGrantedTask = await CheckAndRequestStorageReadPermission();
            var isWriteGrantedTask = await CheckAndRequestStorageWritePermission();
            if (isReadGrantedTask !=  PermissionStatus.Granted || isWriteGrantedTask != PermissionStatus.Granted)
            {
                return;
            }

            await viewModel.ShareTree();
        }

        /// <summary>
        /// Returns at once if the permission is already granted. On iOS a Denied status is returned
        /// without asking again, because iOS does not show the prompt a second time. Otherwise the
        /// user is prompted and that answer is returned.
        /// </summary>
        public async Task<PermissionStatus> CheckAndRequestStorageReadPermission()
        {
            var status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
            if (status == PermissionStatus.Granted)
            {
                return status;
            }
            if (status == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
            {
                return status;
            }
            status = await Permissions.RequestAsync<Permissions.StorageRead>();
            return status;
        }
        /// <summary>
        /// Same flow as the read check, applied to the write permission.
        /// </summary>
        public async Task<PermissionStatus> CheckAndRequestStorageWritePermission()
        {
            var status = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
            if (status == PermissionStatus.Granted)
            {
                return status;
            }
            if (status == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
            {
                return status;
            }
            status = await Permissions.RequestAsync<Permissions.StorageWrite>();
            return status;
        }

        private async void btnPrint_Clicked(object sender, EventArgs e)
        {
            // Unlike sharing, printing goes ahead without any storage permission check.
            await viewModel.PrintTree();
        }
    }
}
