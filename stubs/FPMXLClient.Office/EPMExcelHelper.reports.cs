// Stand-in for FPMXLClient.Office.EPMExcelHelper (the product's Office library, not in the repository): where a report
// lies on its sheet, from its axes (see ReportManagement.Axis): the data area is on the rows of the down axis and the
// columns of the across axis; the report's area runs from its top-left corner to the end of both axes.
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.ReportManagement;

namespace FPMXLClient.Office
{
    public partial class EPMExcelHelper
    {
        public static int GetRowTop(DynamicReport resultDynReport) => Math.Min(resultDynReport.AcrossAxis.Top, resultDynReport.DownAxis.Top);
        public static int GetRowBottom(DynamicReport resultDynReport) => Math.Max(resultDynReport.AcrossAxis.Bottom, resultDynReport.DownAxis.Bottom);
        public static int GetColumnLeft(DynamicReport resultDynReport) => Math.Min(resultDynReport.AcrossAxis.Left, resultDynReport.DownAxis.Left);
        public static int GetColumnRight(DynamicReport resultDynReport) => Math.Max(resultDynReport.AcrossAxis.Right, resultDynReport.DownAxis.Right);
        public static int GetDataLeft(IDynamicReport report) => report.AcrossAxis.Left;
        public static int GetDataRight(DynamicReport tmpReport) => tmpReport.AcrossAxis.Right;
        public static int GetDataUp(IDynamicReport report) => report.DownAxis.Top;
        public static Cell GetDataTopLeft(object report) => report is IDynamicReport r ? new Cell(r.DownAxis.Top, r.AcrossAxis.Left) : null;
        public static Cell GetDataTopRight(IDynamicReport dynReport) => new Cell(dynReport.DownAxis.Top, dynReport.AcrossAxis.Right);
        public static Cell GetDataRightDown(IDynamicReport report) => new Cell(report.DownAxis.Bottom, report.AcrossAxis.Right);

        public static KeyValuePair<Cell, Cell> GetReportArea(IDynamicReport report) =>
            new KeyValuePair<Cell, Cell>(
                new Cell(Math.Min(report.AcrossAxis.Top, report.DownAxis.Top), Math.Min(report.AcrossAxis.Left, report.DownAxis.Left)),
                new Cell(Math.Max(report.AcrossAxis.Bottom, report.DownAxis.Bottom), Math.Max(report.AcrossAxis.Right, report.DownAxis.Right)));

        // Before a refresh the axes are measured from their definition.
        public static KeyValuePair<Cell, Cell> GetOfflineReportArea(IDynamicReport report) => GetReportArea(report);

        // The cells of the page axis (the filter headers).
        public static List<Cell> GetReportPageHeader(IDynamicReport report) => report.FilterAxis.Where(h => h.Cell != null).Select(h => h.Cell).ToList();

        // The report's area stretched over the cells of its page axis.
        public static KeyValuePair<Cell, Cell> GetReportAreaWithPageHeaders(IDynamicReport reportTest)
        {
            var area = GetReportArea(reportTest);
            foreach (var cell in GetReportPageHeader(reportTest))
                area = new KeyValuePair<Cell, Cell>(
                    new Cell(Math.Min(area.Key.GetRow(), cell.GetRow()), Math.Min(area.Key.GetCol(), cell.GetCol())),
                    new Cell(Math.Max(area.Value.GetRow(), cell.GetRow()), Math.Max(area.Value.GetCol(), cell.GetCol())));
            return area;
        }

        // Whether a cell of the list lies in the area (its top-left and bottom-right cells).
        public static bool CheckCellListInclusion(List<Cell> cells, KeyValuePair<Cell, Cell> area, bool arg2) =>
            cells.Any(c => c.GetRow() >= area.Key.GetRow() && c.GetRow() <= area.Value.GetRow() && c.GetCol() >= area.Key.GetCol() && c.GetCol() <= area.Value.GetCol());

        // The reports of the list that cover the cell, each with the cell.
        public static List<KeyValuePair<IDynamicReport, object>> GetIntersectingReports(global::Microsoft.Office.Interop.Excel._Worksheet activeSheet, object activeCell, object arg2) =>
            (arg2 as IEnumerable<IDynamicReport> ?? Enumerable.Empty<IDynamicReport>())
                .Where(r => activeCell is global::Microsoft.Office.Interop.Excel.Range cell && r.IsOnReport(cell))
                .Select(r => new KeyValuePair<IDynamicReport, object>(r, activeCell)).ToList();
    }
}
