// Stand-in for FPMXLClient.UILayer.Controls.DataGridViewTextAndImageColumn, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Controls
{
    public partial class DataGridViewTextAndImageColumn : System.Windows.Forms.DataGridViewTextBoxColumn
    {
        public DataGridViewTextAndImageColumn() {  }
        public System.Drawing.Image Image { get; set; }
        public System.Drawing.Point ImagePoint { get; set; }
    }
}
