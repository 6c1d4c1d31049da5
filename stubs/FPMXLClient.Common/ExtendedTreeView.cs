// Stand-in for FPMXLClient.Common.ExtendedTreeView, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class ExtendedTreeView
    {
        public ExtendedTreeView() {  }
        public event System.Windows.Forms.TreeViewEventHandler AfterCheck;
        public event System.Windows.Forms.TreeViewEventHandler AfterSelect;
        public event System.Windows.Forms.TreeViewCancelEventHandler BeforeCollapse;
        public bool CheckBoxes { get; set; }
        public void ExpandAll() { }
        public dynamic Font { get; set; }
        public bool HideSelection { get; set; }
        public bool HierarchyCheckBoxes { get; set; }
        public System.Windows.Forms.TreeViewHitTestInfo HitTest(int x, int y) => default;
        public System.Windows.Forms.ImageList ImageList { get; set; }
        public event System.Windows.Forms.KeyEventHandler KeyDown;
        public System.Drawing.Color LineColor { get; set; }
        public event System.Windows.Forms.MouseEventHandler MouseDown;
        public string Name { get; set; }
        public System.Collections.Generic.List<System.Windows.Forms.TreeNode> Nodes { get; set; } = new System.Collections.Generic.List<System.Windows.Forms.TreeNode>();
        public System.Windows.Forms.TreeNode SelectedNode { get; set; }
        public bool ShowNodeToolTips { get; set; }
        public System.Windows.Forms.ImageList StateImageList { get; set; }
    }
}
