// Stand-in for FPMXLClient.Common.RangeBuilder, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class RangeBuilder
    {
        public RangeBuilder(global::Microsoft.Office.Interop.Excel.Worksheet sheet) {  }
        public void AddRange(object arg0) { }
        public void ClearRawRange() { }
        public global::Microsoft.Office.Interop.Excel.Range GetRange() => default;
        public dynamic GetRawRange() => default;
        public bool HasRange() => default;
        public bool HasRawRange() => default;
    }
}
