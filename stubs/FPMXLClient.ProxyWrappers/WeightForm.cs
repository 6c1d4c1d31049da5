// Stand-in for FPMXLClient.ProxyWrappers.WeightForm, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ProxyWrappers
{
    public partial class WeightForm : System.Windows.Forms.Form
    {
        public WeightForm(global::Microsoft.Office.Interop.Excel.Worksheet arg0) {  }
        public global::Microsoft.Office.Interop.Excel.Range Destination { get; set; }
        public dynamic IncreaseType { get; set; }
        public dynamic IncreaseValue { get; set; }
        public dynamic StartValue { get; set; }
        public dynamic SumOfWeighs { get; set; }
    }
}
