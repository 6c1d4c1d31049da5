// Stand-in for FPMXLClient.UILayer.Controls.NumericTextBoxUserControl, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Controls
{
    public partial class NumericTextBoxUserControl : System.Windows.Forms.UserControl
    {
        public NumericTextBoxUserControl() {  }
        public int MaxValue { get; set; }
        public int MinValue { get; set; }
        public int Value { get; set; }
    }
}
