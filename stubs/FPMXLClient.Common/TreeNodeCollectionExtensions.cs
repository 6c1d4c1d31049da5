// Stand-in for the product library's tree-node helper that src/ calls as Nodes.FindNodes(): every node of the
// collection and, depth first, all of their descendants; with a level, only the nodes at that depth.
using System.Collections.Generic;
using System.Windows.Forms;

namespace FPMXLClient.Common
{
    public static class TreeNodeCollectionExtensions
    {
        public static IEnumerable<TreeNode> FindNodes(this TreeNodeCollection nodes)
        {
            var result = new List<TreeNode>();
            foreach (TreeNode node in nodes)
            {
                result.Add(node);
                result.AddRange(node.Nodes.FindNodes());
            }
            return result;
        }

        public static IEnumerable<TreeNode> FindNodes(this TreeNodeCollection nodes, int level)
        {
            var result = new List<TreeNode>();
            foreach (TreeNode node in nodes.FindNodes())
            {
                if (node.Level == level)
                    result.Add(node);
            }
            return result;
        }
    }
}
