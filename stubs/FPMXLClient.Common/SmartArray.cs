// Stand-in for FPMXLClient.Common.SmartArray, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class SmartArray
    {
        public SmartArray(int nbRows, int nbCols, object arg2) {  }
        public void FillRange(global::Microsoft.Office.Interop.Excel.Range range) { }
        public int NbCols { get; set; }
        public int NbRows { get; set; }
        public void SetValue(string arg0, int i, int j) { }
    }
}
