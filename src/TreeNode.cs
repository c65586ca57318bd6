using FamilyTree.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace FamilyTree
{
    /// <summary>
    /// One person of a drawn tree (or the family's own node at its root), with the people under
    /// it. IndentWidth grows with the depth; the family's own node can be neither edited nor
    /// deleted.
    /// </summary>
    public class TreeNode : ObservableObject
    {
        bool _isExpanded = true;

        public TreeNode(Models.FamilyTreeNode nodeData, int depth)
        {
            NodeData = nodeData;
            IndentWidth = depth * 20;
            ToggleIsExpandedCommand = new Command(() => IsExpanded = !IsExpanded);
        }

        public Models.FamilyTreeNode NodeData { get; }
        public int Id => NodeData.Id;
        public string Title => NodeData.Name;
        public bool IsFamilyTree => NodeData.IsFamilyTree;
        public bool ShowEdit => !IsFamilyTree;
        public bool ShowDelete => !IsFamilyTree;
        public double IndentWidth { get; }
        public List<TreeNode> Children { get; } = new List<TreeNode>();

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { Set(ref _isExpanded, value); }
        }

        public ICommand ToggleIsExpandedCommand { get; }
    }
}
