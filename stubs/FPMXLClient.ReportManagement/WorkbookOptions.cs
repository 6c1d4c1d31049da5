// Stand-in for FPMXLClient.ReportManagement.WorkbookOptions, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class WorkbookOptions
    {
        public static void ClearSheetWorkbookOptions(global::Microsoft.Office.Interop.Excel._Worksheet worksheet) { }
        public static void LoadCurrentView(object arg0, object arg1, global::Microsoft.Office.Interop.Excel._Workbook workbook) { }
    }
}
