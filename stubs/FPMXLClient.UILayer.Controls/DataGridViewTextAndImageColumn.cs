// Stand-in for FPMXLClient.UILayer.Controls.DataGridViewTextAndImageColumn, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Controls
{
    public partial class DataGridViewTextAndImageColumn
    {
        public DataGridViewTextAndImageColumn() {  }
        public System.Windows.Forms.DataGridViewAutoSizeColumnMode AutoSizeMode { get; set; }
        public string DataPropertyName { get; set; }
        public dynamic HeaderText { get; set; }
        public System.Drawing.Image Image { get; set; }
        public System.Drawing.Point ImagePoint { get; set; }
        public string Name { get; set; }
        public bool ReadOnly { get; set; }
        public System.Windows.Forms.DataGridViewColumnSortMode SortMode { get; set; }
    }
}
