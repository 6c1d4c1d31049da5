// Stand-in for FPMXLClient.ReportManagement.Comparer.XlSheetComparer, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement.Comparer
{
    public partial class XlSheetComparer
    {
        public XlSheetComparer() {  }
        // Whether the sheet that a refresh or a submit works on is that sheet.
        public static bool AreEquals(object sheetOnRefresh, global::Microsoft.Office.Interop.Excel._Worksheet sheet) =>
            sheetOnRefresh is global::Microsoft.Office.Interop.Excel._Worksheet other && new XlSheetComparer().Equals(other, sheet);
    }
}
