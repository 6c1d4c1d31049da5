// Stand-in for FPMXLClient.UILayer.Controls.DimensionTreeView, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Controls
{
    public partial class DimensionTreeView : System.Windows.Forms.TreeView
    {
        public DimensionTreeView() {  }
        public void ChangeTreeNodeState(System.Windows.Forms.TreeNode node) { }
        public void Clean() { }
        public void Clear() { }
        public event EventHandler<System.Windows.Forms.DragEventArgs> DragDropReportElement;
        public event EventHandler<global::FPMXLClient.UILayer.Classes.SelectMembersEventArgs> DraggedElementChanged;
        public void EnsureVisible() { }
        public dynamic ForcedDynamicExpansionType { get; set; }
        public bool ForceHideHierarchy { get; set; }
        public static string GetMemberIdForDragDropOutOfPane(object reportManagerElement) => default;
        public bool GroupHierarchiesByVersions { get; set; }
        public void Initialize(global::FPMXLClient.OlapUtilities.IOlapApplication application) { }
        public void InitializeTreeView(global::FPMXLClient.OlapUtilities.IOlapApplication currentApplication, System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Dimension> arg1, bool arg2) { }
        public dynamic OnCurrentViewPreferencesChanged { get; set; }
        public dynamic ReportManagerElements { get; set; }
        public System.Collections.Generic.List<System.Windows.Forms.TreeNode> ReportManagerElementsNodes { get; set; } = new System.Collections.Generic.List<System.Windows.Forms.TreeNode>();
        public dynamic SelectedElement { get; set; }
    }
}
