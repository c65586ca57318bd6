using System;
using Xamarin.Forms;

namespace FamilyTree.Controls
{
    /// <summary>
    /// Draws the tree whose root TreeNode is the BindingContext: one TreeNodeView per node from
    /// NodeCreationFactory, each headed by a view from HeaderCreationFactory bound to its node.
    /// A new BindingContext redraws the whole tree.
    /// </summary>
    public class TreeView : ContentView
    {
        public Func<TreeNodeView> NodeCreationFactory { get; set; }
        public Func<View> HeaderCreationFactory { get; set; }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            Content = BindingContext is TreeNode root ? CreateNodeView(root) : null;
        }

        TreeNodeView CreateNodeView(TreeNode node)
        {
            var nodeView = NodeCreationFactory();
            nodeView.BindingContext = node;
            nodeView.Header = HeaderCreationFactory();
            foreach (var child in node.Children)
                nodeView.ChildNodes.Children.Add(CreateNodeView(child));
            return nodeView;
        }
    }

    /// <summary>
    /// One node of a TreeView: its header, and under it the child nodes, shown while the node is
    /// expanded.
    /// </summary>
    public class TreeNodeView : StackLayout
    {
        readonly ContentView header = new ContentView();

        public TreeNodeView()
        {
            Spacing = 0;
            ChildNodes.SetBinding(IsVisibleProperty, nameof(TreeNode.IsExpanded));
            Children.Add(header);
            Children.Add(ChildNodes);
        }

        public View Header
        {
            get { return header.Content; }
            set { header.Content = value; }
        }

        public StackLayout ChildNodes { get; } = new StackLayout { Spacing = 0 };
    }
}
