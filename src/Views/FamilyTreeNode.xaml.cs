/*
 * Drives a modal page for creating or editing one family tree node, backed by a view model taken
 * from the page's XAML resources. The constructor stores the ids, flags and level, and the
 * Appearing handler later passes them to the view model's SetBinding before showing any stored
 * photo. Save adds a node when NodeId is zero and updates it otherwise, then closes the page only
 * if Result is empty. The photo buttons fill NodePhoto and redraw the image from it.
 */
using System;
using System.IO;
using FamilyTree.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FamilyTree.MarkupExtensions;
using FamilyTree.Converters;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FamilyTreeNode : ContentPage
    {
        readonly FamilyTreeNodeViewModel viewModel;

        public int NodeId { get; set; }

        public int ParentId { get; set; }

        public int FamilyId { get; set; }

        public int Level { get; set; }

        public bool IsWife { get; set; }

        public bool ParentIsTree { get; set; }

        public FamilyTreeNode()
        {
            InitializeComponent();
            // Fetching the resource after InitializeComponent means code-behind and XAML bindings
            // share one view model object.
            viewModel = (FamilyTreeNodeViewModel)Resources["viewModel"];
        }

        public FamilyTreeNode(int id = 0, int parentId = 0, int familyId = 0, bool parentIsTree = false, 
                              bool isWife = false, int level = 0)
        {
            InitializeComponent();
            viewModel = (FamilyTreeNodeViewModel)Resources["viewModel"];

            NodeId = id;
            ParentId = parentId;
            FamilyId = familyId;
            IsWife = isWife;
            ParentIsTree = parentIsTree;
            // The stored level is one deeper than the level passed in, so opening from level 2
            // gives 3.
            Level = level + 1;
        }

        async void SaveButton_Clicked(object sender, EventArgs e)
        {
            viewModel.Busy = true;

            // Zero is the constructor default, so a page built without an id adds a new node.
            if (NodeId == 0)  
            {
                await viewModel.AddNode();
            }
            else
            {
                await viewModel.UpdateNode();
            }

            viewModel.Busy = false;

            // A non-empty Result keeps the page open.
            if (string.IsNullOrEmpty(viewModel.Result))
                await Navigation.PopModalAsync();
        }

        async void BackButton_Clicked(object sender, EventArgs e) 
        {
           await Navigation.PopModalAsync();
        }

        async void GetPhotoButton_Clicked(object sender, EventArgs e)
        {
           await viewModel.GetPhotoAsync();
           // The factory makes a new MemoryStream over NodePhoto each time the image reads its
           // source.
           NodePhotoImage.Source = ImageSource.FromStream(() => new MemoryStream(viewModel.NodePhoto));
        }

        async void TakePhotoButton_Clicked(object sender, EventArgs e)
        {
            ManageFamilyViewModel vm = new ManageFamilyViewModel();
            await viewModel.TakePhotoAsync();
            // Unlike the gallery path, the taken photo is also copied into CurrentNode.Photo.
            viewModel.CurrentNode.Photo = viewModel.NodePhoto;
            NodePhotoImage.Source = ImageSource.FromStream(() => new MemoryStream(viewModel.NodePhoto));
        }

        async void ContentPage_Appearing(object sender, EventArgs e)
        {
            await viewModel.SetBinding(NodeId, ParentId, FamilyId, ParentIsTree, IsWife, Level);

            if (viewModel.CurrentNode.Photo != null)
                NodePhotoImage.Source = ImageSource.FromStream(() => new MemoryStream(viewModel.CurrentNode.Photo));

            viewModel.Busy = false; 
        }


        void AliveTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            viewModel.IsDeceased = false;
        }

        void DeceasedTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            viewModel.IsDeceased = true;
        }

        void Name_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any text change in the name hides the result shown earlier.
            viewModel.ShowResult = false;
        }
    }
}
