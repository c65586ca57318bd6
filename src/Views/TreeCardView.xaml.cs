/*
 * Card view whose buttons act on the TreeNode bound as its BindingContext. Add-child and edit open
 * a modal FamilyTreeNode page, and delete calls the view model's DeleteNode. Each handler casts
 * BindingContext to TreeNode, so the card must be bound to one.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FamilyTree.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TreeCardView : ContentView
    {
        public event EventHandler Deleted;

        public void OnDeleted()
        {
            Deleted?.Invoke(this, EventArgs.Empty);
        }
        public TreeCardView()
        {
            InitializeComponent();
        }

        async void btnAddChild_Clicked(object sender, EventArgs e)
        {
            var node = ((TreeNode)BindingContext).NodeData;
            // IsWife goes through its string form, so any value that does not parse as a boolean
            // leaves isWife false.
            Boolean.TryParse(node.IsWife.ToString(), out bool isWife);
            await Navigation.PushModalAsync(new NavigationPage(new FamilyTreeNode(0, node.Id, node.FamilyId, node.IsFamilyTree, !isWife, node.Level)));
        }

        async void btnEdit_Clicked(object sender, EventArgs e)
        {
            var nodeId = ((TreeNode)BindingContext).NodeData.Id;
            // Edit passes only the node id and sets every other argument to zero or false.
            await Navigation.PushModalAsync(new NavigationPage(new FamilyTreeNode(nodeId, 0, 0, false, false, 0)));
        }

        async void btnDelete_Clicked(object sender, EventArgs e)
        {
            var node = new ViewModels.FamilyTreeNodeViewModel { CurrentNode = ((TreeNode)BindingContext).NodeData };
            await node.DeleteNode();
        }

        async void ContentPage_Appearing(object sender, EventArgs e)
        {
            
        }

    }
}
