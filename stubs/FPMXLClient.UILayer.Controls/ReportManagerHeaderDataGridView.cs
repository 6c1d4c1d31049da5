// Stand-in for FPMXLClient.UILayer.Controls.ReportManagerHeaderDataGridView, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Controls
{
    public partial class ReportManagerHeaderDataGridView : System.Windows.Forms.DataGridView
    {
        public ReportManagerHeaderDataGridView() {  }
        public void CreateColumns() { }
        public event EventHandler<global::FPMXLClient.UILayer.Classes.SelectMembersEventArgs> DraggedElementChanged;
        public string EmptyText { get; set; }
        public System.Drawing.Rectangle GetCellDisplayRectangle(object columnIndex, object rowIndex, bool arg2) => default;
        public void HighlightRow(object selectedRowIndex) { }
        public bool IsContextMenuStripActive { get; set; }
        public event EventHandler<global::FPMXLClient.UILayer.Classes.SelectMembersEventArgs> PageHeaderCellChanged;
        public dynamic SelectedElement { get; set; }
        public dynamic SelectedRowIndex { get; set; }
        public event EventHandler<global::FPMXLClient.UILayer.Classes.SelectMembersEventArgs> SelectMembers;
        public void SetUsage(object page) { }
        public void UnhighlightRow(object selectedRowIndex) { }
        public dynamic Usage { get; set; }
    }
}
