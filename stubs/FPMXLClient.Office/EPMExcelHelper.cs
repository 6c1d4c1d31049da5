// Stand-in for FPMXLClient.Office.EPMExcelHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial class EPMExcelHelper
    {
        public static bool CellContainsAnOverrideReportFormulaOrCopyRange(string formula) => default;
        public static bool CheckCellListInclusion(object arg0, object coordTest, bool arg2) => default;
        public static void CreateEPMCellStyle(string arg0, global::Microsoft.Office.Interop.Excel._Workbook arg1) { }
        public static int GetColumnLeft(global::FPMXLClient.ReportManagement.DynamicReport resultDynReport) => default;
        public static int GetColumnRight(global::FPMXLClient.ReportManagement.DynamicReport resultDynReport) => default;
        public static int GetDataLeft(global::FPMXLClient.ReportManagement.IDynamicReport report) => default;
        public static int GetDataRight(global::FPMXLClient.ReportManagement.DynamicReport tmpReport) => default;
        public static dynamic GetDataRightDown(global::FPMXLClient.ReportManagement.IDynamicReport report) => default;
        public static dynamic GetDataTopLeft(object report) => default;
        public static global::FPMXLClient.ReportManagement.Cell GetDataTopRight(global::FPMXLClient.ReportManagement.IDynamicReport dynReport) => default;
        public static int GetDataUp(global::FPMXLClient.ReportManagement.IDynamicReport report) => default;
        public static System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<global::FPMXLClient.ReportManagement.IDynamicReport, object>> GetIntersectingReports(global::Microsoft.Office.Interop.Excel._Worksheet activeSheet, object activeCell, object arg2) => new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<global::FPMXLClient.ReportManagement.IDynamicReport, object>>();
        public static System.Collections.Generic.HashSet<global::FPMXLClient.OlapUtilities.Member> GetMembers(global::FPMXLClient.ReportManagement.IDynamicReport report, global::Microsoft.Office.Interop.Excel.Range activeCell) => default;
        public static System.Collections.Generic.KeyValuePair<global::FPMXLClient.ReportManagement.Cell, global::FPMXLClient.ReportManagement.Cell> GetOfflineReportArea(global::FPMXLClient.ReportManagement.IDynamicReport report) => default;
        public static System.Collections.Generic.KeyValuePair<global::FPMXLClient.ReportManagement.Cell, global::FPMXLClient.ReportManagement.Cell> GetReportArea(global::FPMXLClient.ReportManagement.IDynamicReport report) => default;
        public static dynamic GetReportAreaWithoutSharedAxis(object report) => default;
        public static System.Collections.Generic.KeyValuePair<global::FPMXLClient.ReportManagement.Cell, global::FPMXLClient.ReportManagement.Cell> GetReportAreaWithPageHeaders(global::FPMXLClient.ReportManagement.IDynamicReport reportTest) => default;
        public static System.Collections.Generic.List<global::FPMXLClient.ReportManagement.Cell> GetReportPageHeader(global::FPMXLClient.ReportManagement.IDynamicReport report) => default;
        public static int GetRowBottom(global::FPMXLClient.ReportManagement.DynamicReport resultDynReport) => default;
        public static dynamic GetRowRight(object rowHeaderOwner) => default;
        public static int GetRowTop(global::FPMXLClient.ReportManagement.DynamicReport resultDynReport) => default;
        public static void SelectRangeFromSingleCell(object dataTopLeft, object worksheet) { }
        public static void SetUnrecognizedStyle(global::Microsoft.Office.Interop.Excel.Range rangeToTest, bool arg1) { }
        /// <summary>Whether no cell of the sheet holds a value or a formula.</summary>
        public static bool WorksheetIsEmpty(object sheet)
        {
            foreach (global::Microsoft.Office.Interop.Excel.Range cell in ((global::Microsoft.Office.Interop.Excel._Worksheet)sheet).UsedRange)
                if (!string.IsNullOrEmpty(Convert.ToString(cell.Formula)))
                    return false;
            return true;
        }
    }
}
