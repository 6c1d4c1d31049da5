// Stand-in for FPMXLClient.ReportManagement.WorkbookOptions, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class WorkbookOptions
    {
        public static void ClearSheetWorkbookOptions(global::Microsoft.Office.Interop.Excel._Worksheet worksheet) { }
        // Locks again the context members that the workbook and its active sheet keep.
        public static void LoadCurrentView(object arg0, object arg1, global::Microsoft.Office.Interop.Excel._Workbook workbook)
        {
            FileOptionsManager.LoadCurrentView(arg0, arg1, workbook);
            global::FPMXLClient.Connection.CurrentViewConteners.Load(global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewLevel.Sheet, arg0, arg1, workbook?.ActiveSheet);
        }
    }
}
