// Stand-in for FPMXLClient.UILayer.Controls.ReportManagerHeaderDataGridView, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Controls
{
    public partial class ReportManagerHeaderDataGridView
    {
        public ReportManagerHeaderDataGridView() {  }
        public bool AllowDrop { get; set; }
        public bool AllowUserToAddRows { get; set; }
        public bool AllowUserToDeleteRows { get; set; }
        public bool AllowUserToResizeRows { get; set; }
        public System.Windows.Forms.DataGridViewAutoSizeColumnsMode AutoSizeColumnsMode { get; set; }
        public System.Drawing.Color BackgroundColor { get; set; }
        public System.Windows.Forms.BorderStyle BorderStyle { get; set; }
        public System.Windows.Forms.DataGridViewCellStyle ColumnHeadersDefaultCellStyle { get; set; }
        public System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode ColumnHeadersHeightSizeMode { get; set; }
        public bool ColumnHeadersVisible { get; set; }
        public dynamic Columns { get; set; }
        public System.Windows.Forms.ContextMenuStrip ContextMenuStrip { get; set; }
        public void CreateColumns() { }
        public dynamic DataSource { get; set; }
        public System.Windows.Forms.DataGridViewCellStyle DefaultCellStyle { get; set; }
        public event EventHandler<System.Windows.Forms.DragEventArgs> DragDrop;
        public event EventHandler<global::FPMXLClient.UILayer.Classes.SelectMembersEventArgs> DraggedElementChanged;
        public event EventHandler<System.Windows.Forms.DragEventArgs> DragOver;
        public string EmptyText { get; set; }
        public bool Enabled { get; set; }
        public System.Drawing.Rectangle GetCellDisplayRectangle(object columnIndex, object rowIndex, bool arg2) => default;
        public System.Drawing.Color GridColor { get; set; }
        public void HighlightRow(object selectedRowIndex) { }
        public dynamic HitTest(int x, int y) => default;
        public bool IsContextMenuStripActive { get; set; }
        public bool MultiSelect { get; set; }
        public string Name { get; set; }
        public event EventHandler<global::FPMXLClient.UILayer.Classes.SelectMembersEventArgs> PageHeaderCellChanged;
        public bool ReadOnly { get; set; }
        public System.Windows.Forms.DataGridViewCellStyle RowHeadersDefaultCellStyle { get; set; }
        public bool RowHeadersVisible { get; set; }
        public dynamic Rows { get; set; }
        public event EventHandler<System.Windows.Forms.DataGridViewRowsAddedEventArgs> RowsAdded;
        public event EventHandler<System.Windows.Forms.DataGridViewRowsRemovedEventArgs> RowsRemoved;
        public dynamic SelectedElement { get; set; }
        public dynamic SelectedRowIndex { get; set; }
        public System.Windows.Forms.DataGridViewSelectionMode SelectionMode { get; set; }
        public event EventHandler<global::FPMXLClient.UILayer.Classes.SelectMembersEventArgs> SelectMembers;
        public void SetUsage(object page) { }
        public void UnhighlightRow(object selectedRowIndex) { }
        public dynamic Usage { get; set; }
    }
}
