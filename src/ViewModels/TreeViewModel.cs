using FamilyTree.Collections;
using System.Collections.Generic;
using System.Linq;

namespace FamilyTree.ViewModels
{
    /// <summary>
    /// Links a family's flat node list into a tree by ParentId, rooted at the family's own node
    /// (IsFamilyTree). Without nodes, or without a family node, MyTree is null: an empty tree.
    /// </summary>
    public class TreeViewModel : ObservableObject
    {
        public TreeViewModel()
        {
        }

        public TreeViewModel(List<Models.FamilyTreeNode> nodes)
        {
            var familyNode = nodes?.FirstOrDefault(n => n.IsFamilyTree);
            if (familyNode != null)
                MyTree = Link(familyNode, 0, nodes);
        }

        public TreeNode MyTree { get; }

        static TreeNode Link(Models.FamilyTreeNode nodeData, int depth, List<Models.FamilyTreeNode> nodes)
        {
            var node = new TreeNode(nodeData, depth);
            foreach (var child in nodes.Where(n => n.ParentId == nodeData.Id && !n.IsFamilyTree))
                node.Children.Add(Link(child, depth + 1, nodes));
            return node;
        }
    }
}
