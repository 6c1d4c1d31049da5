// Stand-in for FPMXLClient.ReportManagement.DynamicReport (the product's report library, not in the repository): the data
// cells of a report. A refresh writes into each data cell the value the server keeps for its tuple (the members of its
// row and column and of the page axis, then the context member of each other dimension), read through the report's connection
// (LocalServer.Values.cs), and remembers it; a data cell whose value differs from the remembered one is data to submit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FPMXLClient.Common;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.ReportManagement
{
    public partial class DynamicReport
    {
        // The value each data cell got from the server (or was last submitted with, or held when its report was made again from
        // its workbook), by row and column of the data area.
        private Dictionary<KeyValuePair<int, int>, double?> _dataCache = new Dictionary<KeyValuePair<int, int>, double?>();

        // The data cells that the last fill wrote.
        private List<Cell> _dataCells = new List<Cell>();

        internal int DataRowCount => DownAxis.ResultMembers?.Count ?? 0;
        internal int DataColumnCount => AcrossAxis.ResultMembers?.Count ?? 0;

        internal Excel.Range DataCell(Excel._Worksheet sheet, int row, int column) => sheet.get_Range(A1(DownAxis.Top + row, AcrossAxis.Left + column));

        // The tuple of the data cell at that row and column of the data area.
        internal EpmTupleForDataEntry DataTuple(int row, int column)
        {
            var tuple = new EpmTupleForDataEntry { Row = row, Column = column };
            tuple.AddRange(DownAxis.ResultMembers[row].AxisTupleMembers);
            tuple.AddRange(AcrossAxis.ResultMembers[column].AxisTupleMembers);
            tuple.AddRange(FilterAxis.Select(h => h.CellInfo?.GetMemberInfo()).OfType<global::FPMXLClient.OlapUtilities.Member>().Where(m => tuple[m.Dimension] == null));
            var application = OlapApplication as global::FPMXLClient.OlapUtilities.OlapApplication;
            if (application != null)
                foreach (var dimension in application.GetDimensionList())
                    if (tuple[dimension] == null && dimension.GetCurrentViewMember(global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewLevel.Complete, application) is global::FPMXLClient.OlapUtilities.Member member)
                        tuple.Add(member);
            return tuple;
        }

        // The values of the last fill by the members of their cell's row and column, which a collapse rewritten without querying
        // the server writes again (UpdateReportResultsBeforeRefreshingWithoutServerCall).
        private List<KeyValuePair<List<global::FPMXLClient.OlapUtilities.Member>, double?>> _valuesWithoutServer;

        // Before a collapse is laid out again without the server: keeps the value that the last fill gave each data cell, by
        // the members of its row and column (the report's results still hold the tuples of that fill).
        public void UpdateReportResultsBeforeRefreshingWithoutServerCall()
        {
            var results = ReportResults as ReportResult;
            if (results?.RowAxisTuples == null || results.ColAxisTuples == null)
                return;
            _valuesWithoutServer = _dataCache.Where(e => e.Key.Key < results.RowAxisTuples.Count && e.Key.Value < results.ColAxisTuples.Count)
                .Select(e => new KeyValuePair<List<global::FPMXLClient.OlapUtilities.Member>, double?>(
                    results.RowAxisTuples[e.Key.Key].AxisTupleMembers.Concat(results.ColAxisTuples[e.Key.Value].AxisTupleMembers).ToList(), e.Value)).ToList();
        }

        // Whether a collapse is rewritten without the server: the data cells take the values their rows and columns had.
        private bool ReadsKeptValues => _valuesWithoutServer != null && FPMXlGlobals.IsOnCollapse;

        // The value the server keeps for the tuple of the data cell at that row and column of the data area, read through the
        // report's connection; while a collapse is rewritten without the server, the one its row and column had.
        internal double? ServerValue(int row, int column)
        {
            if (ReadsKeptValues)
            {
                var members = DownAxis.ResultMembers[row].AxisTupleMembers.Concat(AcrossAxis.ResultMembers[column].AxisTupleMembers).ToList();
                var kept = _valuesWithoutServer.FirstOrDefault(v => v.Key.SequenceEqual(members));
                if (kept.Key != null)
                    return kept.Value;
            }
            return (double?)global::FPMXLClient.Connection.LocalServer.ReadValue(ConnectionDescriptor, global::FPMXLClient.Connection.LocalServer.MembersOf(DataTuple(row, column)));
        }

        // Whether the data cell takes input: input-ready and not locked.
        internal bool IsInputDataCell(int row, int column)
        {
            var states = (ReportResults as ReportResult)?.Data as ReportResult.CellStates;
            return states != null && states.GetCellInputableState(row, column) == true && states.GetCellLockState(row, column) != true;
        }

        // Writes the server's value of each data cell's tuple into it (a cell the server keeps no value for is emptied; one of an
        // empty line is left as it is). The report's connection is asked first: one that is not open, not logged on or whose
        // session timed out leaves the cells as they are.
        internal void FillData(Excel._Worksheet sheet)
        {
            if (sheet == null || ConnectionDescriptor == null)
                return;
            if (!ReadsKeptValues && DataRowCount > 0 && DataColumnCount > 0)
                global::FPMXLClient.Connection.ConnectionImpl.ForData(ConnectionDescriptor);
            var cache = new Dictionary<KeyValuePair<int, int>, double?>();
            var cells = new List<Cell>();
            Write(sheet, () =>
            {
                foreach (var old in _dataCells.Where(o => !_writtenCells.Any(w => w.GetRow() == o.GetRow() && w.GetCol() == o.GetCol())))
                    sheet.get_Range(A1(old.GetRow(), old.GetCol())).Value2 = null;
                // A local member's cells last, so that their formulas read the cells they refer to as now written.
                foreach (var at in (from row in Enumerable.Range(0, DataRowCount) from column in Enumerable.Range(0, DataColumnCount) where !OnEmptyLine(row, column) select new KeyValuePair<int, int>(row, column))
                    .OrderBy(a => DownAxis.ResultMembers[a.Key].HasLocalMember() || AcrossAxis.ResultMembers[a.Value].HasLocalMember()).ToList())
                {
                    cache[at] = WriteDataCell(sheet, at.Key, at.Value);
                    cells.Add(new Cell(DownAxis.Top + at.Key, AcrossAxis.Left + at.Value));
                }
            });
            _dataCache = cache;
            _dataCells = cells;
            _valuesWithoutServer = null;
            Func<Axis, List<KeyValuePair<Cell, global::FPMXLClient.OlapUtilities.Member>>> members = axis => _writtenCells.Where(c => axis.GetMemberAt(c) != null)
                .Select(c => new KeyValuePair<Cell, global::FPMXLClient.OlapUtilities.Member>(c, axis.GetMemberAt(c))).ToList();
            Write(sheet, () => FormattingSheet.ApplyFormatting(sheet, members(DownAxis), members(AcrossAxis), cells));
        }

        // Empties the data cells that the last fill wrote.
        internal void ClearData(Excel._Worksheet sheet)
        {
            if (sheet != null)
                Write(sheet, () => _dataCells.ForEach(cell => sheet.get_Range(A1(cell.GetRow(), cell.GetCol())).Value2 = null));
            _dataCells = new List<Cell>();
        }

        // The value of a data cell as a number; null when it is empty; false when it holds something else.
        internal static bool TryReadNumber(object value, out double? number)
        {
            number = null;
            if (value == null || value is string text && text.Length == 0)
                return true;
            if (value is double || value is int || value is decimal || value is float || value is long)
            {
                number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                return true;
            }
            if (double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out var parsed))
            {
                number = parsed;
                return true;
            }
            return false;
        }

        // Whether the data cell's value differs from the one the server gave it.
        internal bool IsChangedDataCell(Excel._Worksheet sheet, int row, int column)
        {
            _dataCache.TryGetValue(new KeyValuePair<int, int>(row, column), out var kept);
            var value = DataCell(sheet, row, column).Value2;
            return !TryReadNumber(value, out var number) || number != kept;
        }

        // The server now keeps that value for the data cell (it was submitted).
        internal void KeepDataValue(int row, int column, double? value) => _dataCache[new KeyValuePair<int, int>(row, column)] = value;
    }
}
