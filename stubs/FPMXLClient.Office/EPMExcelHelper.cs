// Stand-in for FPMXLClient.Office.EPMExcelHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values; GetMembers gives the report's
// member at a member cell.
using System;
using System.Linq;

namespace FPMXLClient.Office
{
    public partial class EPMExcelHelper
    {
        public static bool CellContainsAnOverrideReportFormulaOrCopyRange(string formula) => default;
        // Adds the cell style of that name to the workbook, unless it has it.
        public static void CreateEPMCellStyle(string arg0, global::Microsoft.Office.Interop.Excel._Workbook arg1)
        {
            if (arg1 != null && !arg1.Styles.Cast<global::Microsoft.Office.Interop.Excel.Style>().Any(s => string.Equals(s.Name, arg0, StringComparison.OrdinalIgnoreCase)))
                arg1.Styles.Add(arg0);
        }
        // The member of the report laid out at a member cell; none elsewhere.
        public static System.Collections.Generic.HashSet<global::FPMXLClient.OlapUtilities.Member> GetMembers(global::FPMXLClient.ReportManagement.IDynamicReport report, global::Microsoft.Office.Interop.Excel.Range activeCell)
        {
            var dynamicReport = report as global::FPMXLClient.ReportManagement.DynamicReport;
            var cell = activeCell == null ? null : new global::FPMXLClient.ReportManagement.Cell(activeCell.Row, activeCell.Column);
            var member = cell == null ? null : dynamicReport?.DownAxis.GetMemberAt(cell) ?? dynamicReport?.AcrossAxis.GetMemberAt(cell);
            return member == null ? null : new System.Collections.Generic.HashSet<global::FPMXLClient.OlapUtilities.Member> { member };
        }
        // The cells a report covers, top left and bottom right (its axes and data); none for no report.
        public static dynamic GetReportAreaWithoutSharedAxis(object report) => !(report is global::FPMXLClient.ReportManagement.IDynamicReport r)
            ? default(System.Collections.Generic.KeyValuePair<global::FPMXLClient.ReportManagement.Cell, global::FPMXLClient.ReportManagement.Cell>)
            : new System.Collections.Generic.KeyValuePair<global::FPMXLClient.ReportManagement.Cell, global::FPMXLClient.ReportManagement.Cell>(
                new global::FPMXLClient.ReportManagement.Cell(Math.Min(r.AcrossAxis.Top, r.DownAxis.Top), Math.Min(r.AcrossAxis.Left, r.DownAxis.Left)),
                new global::FPMXLClient.ReportManagement.Cell(Math.Max(r.AcrossAxis.Bottom, r.DownAxis.Bottom), Math.Max(r.AcrossAxis.Right, r.DownAxis.Right)));
        public static dynamic GetRowRight(object rowHeaderOwner) => default;
        public static void SelectRangeFromSingleCell(object dataTopLeft, object worksheet) { }
        // With the user option CreateStyleForUnrecognizedMembers, gives the cells the style EPMUnrecognizedMember (unrecognised),
        // or takes it off them (Normal).
        public static void SetUnrecognizedStyle(global::Microsoft.Office.Interop.Excel.Range rangeToTest, bool arg1)
        {
            const string unrecognized = "EPMUnrecognizedMember";
            if (rangeToTest == null || !global::FPMXLClient.Persistence.UserPreferenceHelperBase.CreateStyleForUnrecognizedMembers)
                return;
            if (arg1)
            {
                CreateEPMCellStyle(unrecognized, rangeToTest.Worksheet.Parent as global::Microsoft.Office.Interop.Excel._Workbook);
                rangeToTest.Style = unrecognized;
            }
            else
                foreach (global::Microsoft.Office.Interop.Excel.Range cell in rangeToTest.Cells)
                    if (string.Equals(cell.Style as string, unrecognized, StringComparison.OrdinalIgnoreCase))
                        cell.Style = "Normal";
        }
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
