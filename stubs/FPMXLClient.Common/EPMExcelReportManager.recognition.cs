// Stand-in for FPMXLClient.Common.EPMExcelReportManager (the product's report library, not in the repository): a report
// made from the member formulas that the member recognition wrote on a sheet and that belong to no report yet (or to the
// one named). The data area's top-left corner is the one that puts the most of these cells on the axes: the columns just
// left of it that hold members below it make the row axis, the rows just above it that hold members right of it the
// column axis; each other member (e.g. one of a filter range, apart from both) goes on the page axis. The report uses the
// sheet's connection (else the active one) and is laid out under a free id.
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.ReportManagement;
using XL = global::Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Common
{
    public partial class EPMExcelReportManager
    {
        public bool CheckReportCreation(object activeReportID, XL._Worksheet worksheet)
        {
            var ident = activeReportID as string;
            var cells = new Dictionary<KeyValuePair<int, int>, string>();
            var used = worksheet?.UsedRange;
            if (used == null)
                return false;
            foreach (XL.Range cell in used.Cells)
            {
                var parameters = FormulaParams.ParseAnalyzerFunction(worksheet, cell.Formula as string, null) as FormulaParams;
                var reports = parameters?.GetReportIdentList();
                if (parameters != null && (reports.Count == 0 || reports.Contains(ident)))
                    cells[new KeyValuePair<int, int>(cell.Row, cell.Column)] = parameters.fullName;
            }
            if (cells.Count == 0)
                return false;

            var descriptor = new global::FPMXLClient.Office.EPMExcelSheet(worksheet).GetDefaultConnectionDescriptor() as ConnectionDescriptor
                ?? (global::FPMXLClient.Connection.ConnectionManager.GetActiveConnection() as global::FPMXLClient.Connection.IConnection)?.GetConnectionDescriptor() as ConnectionDescriptor;
            var application = descriptor == null ? null : global::FPMXLClient.Connection.ConnectionManager.GetConnection(descriptor)?.GetApplication(descriptor.GetApplicationName()) as global::FPMXLClient.OlapUtilities.OlapApplication;
            if (application == null)
                return false;

            // The run of lines from the one next to the corner outwards that hold a member of the axis.
            List<int> Run(int from, System.Func<int, bool> holds) { var run = new List<int>(); for (int i = from; i > 0 && holds(i); i--) run.Add(i); return run; }
            var corners = cells.Keys.SelectMany(r => cells.Keys.Select(c => new KeyValuePair<int, int>(r.Key, c.Value))).Distinct()
                .Where(corner => !cells.Keys.Any(k => k.Key >= corner.Key && k.Value >= corner.Value))
                .Select(corner => new
                {
                    Row = corner.Key, Column = corner.Value,
                    RowColumns = Run(corner.Value - 1, c => cells.Keys.Any(k => k.Value == c && k.Key >= corner.Key)),
                    ColumnRows = Run(corner.Key - 1, r => cells.Keys.Any(k => k.Key == r && k.Value >= corner.Value)),
                })
                .Where(corner => corner.RowColumns.Count > 0 && corner.ColumnRows.Count > 0).ToList();
            if (corners.Count == 0)
                return false;
            var best = corners.OrderByDescending(corner => cells.Keys.Count(k => k.Key >= corner.Row && corner.RowColumns.Contains(k.Value) || k.Value >= corner.Column && corner.ColumnRows.Contains(k.Key))).First();
            int firstDataRow = best.Row, firstDataColumn = best.Column, leftColumn = best.RowColumns.Min(), topRow = best.ColumnRows.Min();
            var rowCells = cells.Keys.Where(k => k.Key >= firstDataRow && k.Value >= leftColumn && k.Value < firstDataColumn).ToList();
            var columnCells = cells.Keys.Where(k => k.Value >= firstDataColumn && k.Key >= topRow && k.Key < firstDataRow).ToList();

            List<CellInfo> Tuple(IEnumerable<KeyValuePair<int, int>> positions) =>
                positions.Where(cells.ContainsKey).Select(p => application.TryGetMemberInfo(cells[p], null)).Where(m => m != null).Select(m => new CellInfo(m)).ToList();
            var rows = rowCells.Select(k => k.Key).Distinct().OrderBy(r => r)
                .Select(r => Tuple(Enumerable.Range(leftColumn, firstDataColumn - leftColumn).Select(c => new KeyValuePair<int, int>(r, c)))).Where(t => t.Count > 0).ToList();
            var columns = columnCells.Select(k => k.Value).Distinct().OrderBy(c => c)
                .Select(c => Tuple(Enumerable.Range(topRow, firstDataRow - topRow).Select(r => new KeyValuePair<int, int>(r, c)))).Where(t => t.Count > 0).ToList();
            var pageCells = cells.Keys.Except(rowCells).Except(columnCells).OrderBy(k => k.Key).ThenBy(k => k.Value).ToList();
            if (rows.Count == 0 || columns.Count == 0)
                return false;

            var report = new DynamicReport(new global::FPMXLClient.Persistence.PersistHelper(worksheet), descriptor, string.IsNullOrEmpty(ident) || HasReport(ident) ? GetFreeReportIdentifier() : ident, application);
            report.DownAxis.InitFromTupleList(rows);
            report.DownAxis.TopLeft = new Cell(firstDataRow, leftColumn);
            report.AcrossAxis.InitFromTupleList(columns);
            report.AcrossAxis.TopLeft = new Cell(topRow, firstDataColumn);
            report.FilterAxis = pageCells.Select(k => new { Cell = k, Info = Tuple(new[] { k }) }).Where(p => p.Info.Count > 0)
                .Select(p => new Header(p.Info[0], new Cell(p.Cell.Key, p.Cell.Value), report)).ToList();
            report.OffsetRow = 1;
            report.OffsetColumn = 1;
            RefreshNewReport(report);
            return true;
        }
    }
}
