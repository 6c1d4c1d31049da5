// Stand-in for FPMXLClient.ReportManagement.Comparer.XlSheetComparer, part of a library of the product that the repository does not hold.
// This part makes it the sheet comparer that src/ gives to dictionaries keyed by worksheet: same sheet object,
// or same name in the same workbook.
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;

namespace FPMXLClient.ReportManagement.Comparer
{
    public partial class XlSheetComparer : IEqualityComparer<_Worksheet>
    {
        public bool Equals(_Worksheet x, _Worksheet y)
            => ReferenceEquals(x, y) || (x != null && y != null && ReferenceEquals(x.Parent, y.Parent) && string.Equals(x.Name, y.Name, StringComparison.Ordinal));

        public int GetHashCode(_Worksheet obj) => obj?.Name?.GetHashCode() ?? 0;
    }
}
