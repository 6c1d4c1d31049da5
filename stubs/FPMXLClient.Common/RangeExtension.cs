// Stand-in for FPMXLClient.Common.RangeExtension, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses (HasFormulaEpm is an extension method of Range).
using System;

namespace FPMXLClient.Common
{
    public static partial class RangeExtension
    {
        // Excel's own answer: true, false, or null when the cells are mixed.
        public static object HasFormulaEpm(this global::Microsoft.Office.Interop.Excel.Range cellRef) => cellRef?.HasFormula;
    }
}
