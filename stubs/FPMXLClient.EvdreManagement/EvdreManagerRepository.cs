// Stand-in for FPMXLClient.EvdreManagement.EvdreManagerRepository, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values. The EVDRE ranges of a
// sheet are found by EvdreManagerRepository.sheets.cs.
using System;

namespace FPMXLClient.EvdreManagement
{
    public partial class EvdreManagerRepository
    {
        public static event EventHandler<global::FPMXLClient.Common.BooleanEventArgs> ActiveSheetEvdreDetectedEvent;
        // Tells the listeners whether the active sheet holds EVDRE functions.
        public static void ActiveSheetEvdreDetection(global::Microsoft.Office.Interop.Excel.Worksheet activateSheet, bool hasDynamicReport) =>
            ActiveSheetEvdreDetectedEvent?.Invoke(activateSheet, new global::FPMXLClient.Common.BooleanEventArgs { BooleanValue = HasEvdreFunctions(activateSheet) });
        public static void RemoveAllSheetsFromWorkbook(global::Microsoft.Office.Interop.Excel.Workbook arg0) { }
    }
}
