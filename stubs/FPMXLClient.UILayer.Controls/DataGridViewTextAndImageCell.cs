// Stand-in for FPMXLClient.UILayer.Controls.DataGridViewTextAndImageCell, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Controls
{
    public partial class DataGridViewTextAndImageCell : System.Windows.Forms.DataGridViewTextBoxCell
    {
        public System.Drawing.Image Image { get; set; }
    }
}
