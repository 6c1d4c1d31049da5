// Stand-in for FPMXLClient.EvdreManagement.EvdreManagerRepository, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.EvdreManagement
{
    public partial class EvdreManagerRepository
    {
        public static event EventHandler<global::FPMXLClient.Common.BooleanEventArgs> ActiveSheetEvdreDetectedEvent;
        public static void ActiveSheetEvdreDetection(global::Microsoft.Office.Interop.Excel.Worksheet activateSheet, bool hasDynamicReport) { }
        public static dynamic GetEvdreManager(global::Microsoft.Office.Interop.Excel.Worksheet ws) => default;
        public static dynamic GetEvdreManager(global::Microsoft.Office.Interop.Excel.Worksheet arg0, bool arg1) => default;
        public static bool HasEvdreFunctions(global::Microsoft.Office.Interop.Excel.Worksheet activeSheet) => default;
        public static bool hasEVDREInWorkbook(object wb) => default;
        public static bool HasEvdreReports(global::Microsoft.Office.Interop.Excel.Worksheet arg0) => default;
        public static bool HasEvdreReports() => default;
        public static void RemoveAllSheetsFromWorkbook(global::Microsoft.Office.Interop.Excel.Workbook arg0) { }
    }
}
