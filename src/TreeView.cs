/*
 * A tree control that shows one family tree loaded from the REST service. The constructor sets
 * factories for node and header views and binds to the tree of a view model built with no
 * arguments. FillTreeView then stores the id, fetches the nodes through ServiceManager, replaces
 * the view model, sets the factories again and rebinds to the new tree. Callers must await
 * FillTreeView before the loaded data is bound.
 */
using FamilyTree.Controls;
using FamilyTree.ViewModels;
using FamilyTree.Views;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FamilyTree
{
    public class TreeView : Controls.TreeView
    {
        TreeViewModel ViewModel;

        #region properties 
        public int TreeId { get; set; }
        #endregion
        #region Constructors
        public TreeView()
        {
            this.ViewModel = new TreeViewModel();
            this.NodeCreationFactory = () => new TreeNodeView {HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start };
            this.HeaderCreationFactory = () => new TreeCardView{ HorizontalOptions = LayoutOptions.FillAndExpand,VerticalOptions=LayoutOptions.Start };
            // This assignment replaces the one just above, and both factories build the same
            // TreeCardView.
            this.HeaderCreationFactory = () => new TreeCardView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start
            };

            // The binding targets MyTree of the current view model, so it must be set again
            // whenever ViewModel is replaced, as FillTreeView does.
            this.BindingContext = this.ViewModel.MyTree;

        }
        #endregion

        #region Methods
        public async Task FillTreeView(int treeId)
        {
            this.TreeId = treeId;
            // InitializeViewModel must finish first; otherwise the rebinding below would still
            // pick up the old MyTree.
            await InitializeViewModel();
            this.NodeCreationFactory =()=>new TreeNodeView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start };
            this.HeaderCreationFactory = () => new TreeCardView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start };
            this.HeaderCreationFactory = () => new TreeCardView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };

            this.BindingContext = this.ViewModel.MyTree;

        }
        private async Task InitializeViewModel()
        {
            // A new ServiceManager and RestService are created on every load, and the TreeId is
            // passed through without checks.
            var  manager = new RestService.ServiceManager(new RestService.RestService());
            var nodes = await manager.GetFamilyTreeNodesAsync(this.TreeId);
            this.ViewModel = new TreeViewModel(nodes);
        }
        #endregion
    }
}
