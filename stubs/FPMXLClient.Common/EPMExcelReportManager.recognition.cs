// Stand-in for FPMXLClient.Common.EPMExcelReportManager (the product's report library, not in the repository): a report
// made from the member formulas that the member recognition wrote on a sheet and that belong to no report yet (or to the
// one named). The members of the topmost row of these cells, and of the rows above the first row member, make the column
// axis; those of the columns left of the first column member make the row axis. The report uses the sheet's connection
// (else the active one) and is laid out under a free id.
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

            int topRow = cells.Keys.Min(k => k.Key);
            int firstDataColumn = cells.Keys.Where(k => k.Key == topRow).Min(k => k.Value);
            var rowCells = cells.Keys.Where(k => k.Value < firstDataColumn).ToList();
            if (rowCells.Count == 0)
                return false;
            int leftColumn = rowCells.Min(k => k.Value), firstDataRow = rowCells.Min(k => k.Key);
            var columnCells = cells.Keys.Where(k => k.Key < firstDataRow && k.Value >= firstDataColumn).ToList();

            List<CellInfo> Tuple(IEnumerable<KeyValuePair<int, int>> positions) =>
                positions.Where(cells.ContainsKey).Select(p => application.TryGetMemberInfo(cells[p], null)).Where(m => m != null).Select(m => new CellInfo(m)).ToList();
            var rows = rowCells.Select(k => k.Key).Distinct().OrderBy(r => r)
                .Select(r => Tuple(Enumerable.Range(leftColumn, firstDataColumn - leftColumn).Select(c => new KeyValuePair<int, int>(r, c)))).Where(t => t.Count > 0).ToList();
            var columns = columnCells.Select(k => k.Value).Distinct().OrderBy(c => c)
                .Select(c => Tuple(Enumerable.Range(topRow, firstDataRow - topRow).Select(r => new KeyValuePair<int, int>(r, c)))).Where(t => t.Count > 0).ToList();
            if (rows.Count == 0 || columns.Count == 0)
                return false;

            var report = new DynamicReport(new global::FPMXLClient.Persistence.PersistHelper(worksheet), descriptor, string.IsNullOrEmpty(ident) || HasReport(ident) ? GetFreeReportIdentifier() : ident, application);
            report.DownAxis.InitFromTupleList(rows);
            report.DownAxis.TopLeft = new Cell(firstDataRow, leftColumn);
            report.AcrossAxis.InitFromTupleList(columns);
            report.AcrossAxis.TopLeft = new Cell(topRow, firstDataColumn);
            report.OffsetRow = 1;
            report.OffsetColumn = 1;
            RefreshNewReport(report);
            return true;
        }
    }
}
