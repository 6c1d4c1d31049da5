// Stand-in for FPMXLClient.DataManager.Base.SpreadForm, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.DataManager.Base
{
    public partial class SpreadForm : System.Windows.Forms.Form
    {
        public SpreadForm(global::Microsoft.Office.Interop.Excel.Worksheet arg0) {  }
        public dynamic AddToExistingValues { get; set; }
        public global::Microsoft.Office.Interop.Excel.Range Destination { get; set; }
        public dynamic SourceValue { get; set; }
        public dynamic Weights { get; set; }
    }
}
