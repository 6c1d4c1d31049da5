// Stand-in for FPMXLClient.Common.ExtendedTreeView, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class ExtendedTreeView : System.Windows.Forms.TreeView
    {
        public ExtendedTreeView() {  }
        public bool HierarchyCheckBoxes { get; set; }
    }
}
