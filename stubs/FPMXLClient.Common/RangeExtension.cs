// Stand-in for FPMXLClient.Common.RangeExtension, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class RangeExtension
    {
        public static dynamic HasFormulaEpm(global::Microsoft.Office.Interop.Excel.Range cellRef) => default;
    }
}
