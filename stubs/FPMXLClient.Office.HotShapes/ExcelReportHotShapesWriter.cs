// Stand-in for FPMXLClient.Office.HotShapes.ExcelReportHotShapesWriter, part of a library of the product that the repository does not hold.
// The quick links of a report: a link is built for a cell of the report (a data cell, a member cell, or any cell of
// the report), kept in the report's HotShapeList, found again for a cell of its kind, and removed by kind at the
// selection. The members a link hands on are the members of the cell's row and column tuples. No shape is drawn.
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.ReportManagement;
using XL = global::Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Office.HotShapes
{
    public partial class ExcelReportHotShapesWriter
    {
        private readonly IDynamicReport _report;

        public ExcelReportHotShapesWriter(object report) { _report = report as IDynamicReport; }

        private static HotShapeType KindOf(HotShapeType type) =>
            type == HotShapeType.Data || type == HotShapeType.EVDataCellHotShape ? HotShapeType.DataCell
            : type == HotShapeType.Member || type == HotShapeType.EVMemberHotShape ? HotShapeType.MemberCell
            : type == HotShapeType.Report || type == HotShapeType.EVReportHotShape ? HotShapeType.ReportCell : type;

        // The kind of cell that the cell is on the report: a data cell, a member cell, else a report cell; null off the report.
        private HotShapeType? KindAt(XL.Range cell)
        {
            if (_report == null || cell == null || !_report.IsOnReport(cell))
                return null;
            if (_report.IsOnReportDataCells(cell))
                return HotShapeType.DataCell;
            var at = new Cell(cell.Row, cell.Column);
            return _report.DownAxis.GetMemberAt(at) != null || _report.AcrossAxis.GetMemberAt(at) != null ? HotShapeType.MemberCell : HotShapeType.ReportCell;
        }

        public dynamic BuildHotShape(HotShapeType hotShapeType, XL.Range activeRange)
        {
            var cell = activeRange?.Cells[1, 1] as XL.Range;
            var kind = KindAt(cell);
            if (kind == null || (KindOf(hotShapeType) != HotShapeType.ReportCell && kind != KindOf(hotShapeType)))
                return null;
            return new HotShape { Id = System.Guid.NewGuid().ToString("N"), Type = KindOf(hotShapeType), Row = cell.Row, Column = cell.Column };
        }

        // The link for that cell: a report-cell link at its own cell, else the report's link for the kind of the cell.
        public dynamic GetHotShapeToExecute(object activeCell)
        {
            var cell = activeCell as XL.Range;
            var kind = KindAt(cell);
            if (kind == null)
                return null;
            return _report.HotShapeList.FirstOrDefault(h => h.Type == HotShapeType.ReportCell && h.Row == cell.Row && h.Column == cell.Column)
                ?? _report.HotShapeList.FirstOrDefault(h => h.Type == kind);
        }

        public string GetHotShapeTypeName(object currentHotShape) => (currentHotShape as HotShape)?.Type.ToString();

        public static List<global::FPMXLClient.OlapUtilities.Member> GetMembers(object key, object hotShape, object activeCell)
        {
            var report = key as IDynamicReport;
            var cell = activeCell as XL.Range;
            if (report == null || cell == null)
                return new List<global::FPMXLClient.OlapUtilities.Member>();
            var row = report.DownAxis.GetTupleAt(new Cell(cell.Row, report.DownAxis.Left));
            var column = report.AcrossAxis.GetTupleAt(new Cell(report.AcrossAxis.Top, cell.Column));
            return (row?.AxisTupleMembers ?? Enumerable.Empty<global::FPMXLClient.OlapUtilities.Member>())
                .Concat(column?.AxisTupleMembers ?? Enumerable.Empty<global::FPMXLClient.OlapUtilities.Member>()).ToList();
        }

        // A shape is not drawn, so none is found from a shape.
        public static List<global::FPMXLClient.OlapUtilities.Member> GetMembers(XL.Shape calledShape, XL._Worksheet activeSheet) => new List<global::FPMXLClient.OlapUtilities.Member>();

        public void RemoveHotShapes(HotShapeType hotShapeType, XL.Range activeRange)
        {
            var cell = activeRange?.Cells[1, 1] as XL.Range;
            if (_report == null || cell == null)
                return;
            var kind = KindOf(hotShapeType);
            _report.HotShapeList.RemoveAll(h => h.Type == kind && (kind != HotShapeType.ReportCell || (h.Row == cell.Row && h.Column == cell.Column)));
        }

        public void WriteHotShape(object hotShape, bool arg1) { }
    }
}
