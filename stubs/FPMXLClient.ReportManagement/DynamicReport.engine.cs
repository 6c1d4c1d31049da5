// Stand-in for FPMXLClient.ReportManagement.DynamicReport (the product's report library, not in the repository): where
// the report lies on its sheet and what the navigation does to its axes. A refresh lays out each axis's tuples from the
// members put on it (with the report's sorts and the requests of the sheet's EPM functions) and writes their member cells
// (EPMOlapMember formulas, see EPMReportManager.engine.cs) and those of its page axis; expanding a member puts its children, its descendants or those
// down to the levels of the level dialog in its place, or after it in the modes "... and member"; collapsing takes its
// descendants away, keep and eliminate restrict an axis to the selected members or take them away. Nothing is formatted.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Persistence;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.ReportManagement
{
    public partial class DynamicReport : ICloneable
    {
        // The sheet or document that holds the report (set by the report manager that keeps it).
        internal object Document { get; set; }

        // The member cells that the last layout wrote.
        private List<Cell> _writtenCells = new List<Cell>();

        // Whether the last layout wrote a member cell there (a zoom not yet laid out leaves its old rows on the sheet).
        internal bool IsWrittenCell(Excel.Range range) => _writtenCells.Any(c => c.GetRow() == range.Row && c.GetCol() == range.Column);

        // The tuples put on each axis (down, across) when the report was last laid out on its sheet.
        private List<List<CellInfo>>[] _laidOutDefinition;

        private Excel._Worksheet Sheet => Document as Excel._Worksheet;

        dynamic IDynamicReport.OfficeDocument => Document == null ? null : new global::FPMXLClient.Office.EPMExcelSheet(Document);

        private int TopRow => Math.Min(AcrossAxis.Top, DownAxis.Top);
        private int LeftColumn => Math.Min(AcrossAxis.Left, DownAxis.Left);
        private int BottomRow => Math.Max(AcrossAxis.Bottom, DownAxis.Bottom);
        private int RightColumn => Math.Max(AcrossAxis.Right, DownAxis.Right);

        private bool IsOnSheet(Excel.Range range) => range != null && (Sheet == null || ReferenceEquals(range.Worksheet, Sheet));

        public override bool IsOnReport(Excel.Range range) =>
            IsOnSheet(range) && range.Row >= TopRow && range.Row <= BottomRow && range.Column >= LeftColumn && range.Column <= RightColumn;

        bool IDynamicReport.IsOnReportEx(Excel.Range currPrec) => IsOnReport(currPrec);

        // Whether the cell lies off the report within two rows below it or two columns right of it (under the row axis's
        // member cells, where a member typed on the fly joins that axis; beside the data, where a formula becomes a local member).
        internal bool IsBeside(Excel.Range range) => IsOnSheet(range) && !IsOnReport(range)
            && range.Row >= TopRow && range.Row <= DownAxis.Bottom + 2 && range.Column >= LeftColumn && range.Column <= AcrossAxis.Right + 2;

        bool IDynamicReport.IsOnReportDataCells(Excel.Range target) =>
            IsOnSheet(target) && target.Row >= DownAxis.Top && target.Row <= DownAxis.Bottom && target.Column >= AcrossAxis.Left && target.Column <= AcrossAxis.Right;

        dynamic IDynamicReport.GetDataRange() =>
            Sheet == null || !DownAxis.HasResultMembers() || !AcrossAxis.HasResultMembers() ? null
                : Sheet.get_Range(A1(DownAxis.Top, AcrossAxis.Left) + ":" + A1(DownAxis.Bottom, AcrossAxis.Right));

        // The page axis holds the filter members; a member of an axis is not on it.
        bool IDynamicReport.IsOnPageHeader(object memberSelect) => memberSelect != null && FilterAxis.Any(h => h.CellInfo?.GetMemberInfo() == memberSelect as Member);

        object IDynamicReport.Clone() => CloneReport();
        object ICloneable.Clone() => CloneReport();
        dynamic IDynamicReport.BasicClone(bool arg0, bool arg1, bool arg2) => CloneReport();

        private DynamicReport CloneReport()
        {
            var clone = (DynamicReport)MemberwiseClone();
            clone.AcrossAxis = (Axis)AcrossAxis.Clone();
            clone.AcrossAxis.Report = clone;
            clone.DownAxis = (Axis)DownAxis.Clone();
            clone.DownAxis.Report = clone;
            clone.FilterAxis = FilterAxis.Select(h => new Header(h.CellInfo, h.Cell, clone)).ToList();
            clone._writtenCells = new List<Cell>(_writtenCells);
            if (ReportResults is ReportResult results)
                clone.ReportResults = results.CloneFor(clone);
            return clone;
        }

        // Lays out each axis's tuples from its definition and writes their member cells.
        internal void Layout(Excel._Worksheet sheet)
        {
            foreach (var axis in new[] { DownAxis, AcrossAxis })
                axis.ResultMembers = Requested(axis, axis.MembersDefinition.Select(t => t.AxisTupleMembers.Select(c => c.GetMemberInfo()).ToList())
                    .Where(t => t.Count > 0 && t.All(m => m != null)).ToList()).Select(t => new AxisTuple { AxisTupleMembers = t }).ToList();
            SortResults();
            ApplyRequests();
            if (ReportResults is ReportResult results)
            {
                results.RowAxisTuples = DownAxis.ResultMembers;
                results.ColAxisTuples = AcrossAxis.ResultMembers;
            }
            else
                ReportResults = new ReportResult(this);
            if (sheet == null)
                return;
            Write(sheet, () =>
            {
                ClearWrittenCells(sheet);
                foreach (var laid in LaidOutCells())
                {
                    sheet.get_Range(A1(laid.Item1.GetRow(), laid.Item1.GetCol())).Formula = MemberFormula(laid.Item2, laid.Item3);
                    _writtenCells.Add(laid.Item1);
                }
                // The page axis's member cells show the member each header holds now.
                foreach (var header in FilterAxis.Where(h => h.Cell != null && h.CellInfo?.GetMemberInfo() != null))
                    sheet.get_Range(A1(header.Cell.GetRow(), header.Cell.GetCol())).Formula = MemberFormula(header.CellInfo.GetMemberInfo());
            });
            _laidOutDefinition = DefinitionTuples();
            FillData(sheet);
            CopyRanges(sheet);
        }

        private List<List<CellInfo>>[] DefinitionTuples() =>
            new[] { DownAxis, AcrossAxis }.Select(axis => axis.MembersDefinition.Select(t => t.AxisTupleMembers.ToList()).ToList()).ToArray();

        // Refuses, before anything is written, a layout whose area would cover a cell that another report of the sheet holds
        // (its member and data cells); a report on the sheet goes back to the tuples it shows there.
        internal void CheckRoom(IEnumerable<DynamicReport> others)
        {
            var planned = CloneReport();
            planned.ReportResults = null;
            planned.Layout(null);
            var covered = others.FirstOrDefault(o => o.ReportIdent != ReportIdent && o._writtenCells.Concat(o._dataCells).Any(c =>
                c.GetRow() >= planned.TopRow && c.GetRow() <= planned.BottomRow && c.GetCol() >= planned.LeftColumn && c.GetCol() <= planned.RightColumn));
            if (covered == null)
                return;
            if (_laidOutDefinition != null && ReportResults is ReportResult results)
            {
                DownAxis.InitFromTupleList(_laidOutDefinition[0]);
                AcrossAxis.InitFromTupleList(_laidOutDefinition[1]);
                DownAxis.ResultMembers = results.RowAxisTuples;
                AcrossAxis.ResultMembers = results.ColAxisTuples;
            }
            throw new CantWriteBecauseOfOverwrittingException(string.Format(CultureInfo.InvariantCulture, "The report {0} would be written on {2}, over the cells of the report {1}.",
                ReportIdent, covered.ReportIdent, A1(planned.TopRow, planned.LeftColumn) + ":" + A1(planned.BottomRow, planned.RightColumn)));
        }

        // The member cells of the laid-out axes (none on an empty line): the cell, its axis and its member.
        private IEnumerable<Tuple<Cell, Axis, Member>> LaidOutCells() =>
            from axis in new[] { DownAxis, AcrossAxis }
            from i in Enumerable.Range(0, axis.ResultMembers.Count)
            from j in Enumerable.Range(0, axis.ResultMembers[i].AxisTupleMembers.Count)
            where !IsEmptyLine(axis.ResultMembers[i].AxisTupleMembers[j])
            select Tuple.Create(axis.IsDownAxis ? new Cell(axis.Top + i, axis.Left + j) : new Cell(axis.Top + j, axis.Left + i), axis, axis.ResultMembers[i].AxisTupleMembers[j]);

        // A report made again from its workbook: laid out without writing, its member and data cells are the ones that the sheet
        // holds (a member whose formula there takes it from a cell keeps that cell's reference, as before the workbook was saved).
        internal void LayoutSaved()
        {
            Layout(null);
            foreach (var laid in LaidOutCells())
                if (FormulaParams.ParseAnalyzerFunction(Sheet, Sheet.get_Range(A1(laid.Item1.GetRow(), laid.Item1.GetCol())).Formula as string, null) is FormulaParams formula && !string.IsNullOrEmpty(formula.cellReference))
                    laid.Item2.MembersDefinition.SelectMany(t => t.AxisTupleMembers).Where(c => c.GetMemberInfo() == laid.Item3).ToList().ForEach(c => c.cellReference = formula.cellReference);
            _laidOutDefinition = DefinitionTuples();
            _writtenCells = LaidOutCells().Select(l => l.Item1).ToList();
            _dataCells = (from row in Enumerable.Range(0, DataRowCount) from column in Enumerable.Range(0, DataColumnCount) where !OnEmptyLine(row, column) select new Cell(DownAxis.Top + row, AcrossAxis.Left + column)).ToList();
            // The values its data cells hold are the ones it starts from: only later changes are data to submit.
            for (int row = 0; row < DataRowCount; row++)
                for (int column = 0; column < DataColumnCount; column++)
                    if (TryReadNumber(DataCell(Sheet, row, column).Value2, out var number))
                        KeepDataValue(row, column, number);
        }

        internal void ClearCells(Excel._Worksheet sheet)
        {
            if (sheet != null)
                Write(sheet, () => ClearWrittenCells(sheet));
        }

        private void ClearWrittenCells(Excel._Worksheet sheet)
        {
            foreach (var cell in _writtenCells)
                sheet.get_Range(A1(cell.GetRow(), cell.GetCol())).Formula = string.Empty;
            _writtenCells = new List<Cell>();
        }

        // Writes without raising the sheet's change events, as the engine does.
        private static void Write(Excel._Worksheet sheet, Action write)
        {
            var application = sheet.Application;
            bool events = application != null && application.EnableEvents;
            if (application != null)
                application.EnableEvents = false;
            try
            {
                write();
            }
            finally
            {
                if (application != null)
                    application.EnableEvents = events;
            }
        }

        private string MemberFormula(Member member) => member is LocalMember
            ? EPMFunctionUtils.GetLocalMemberFunctionString(null, null, member, ReportIdent, OlapApplication) :
            string.Format(CultureInfo.InvariantCulture, "=EPMOlapMember(\"{0}\",\"\",\"{1}\",\"\",\"{2}\")", Quote(member.ID), Quote(DisplayName(member)), ReportIdent);

        // A member that the axis's definition takes from a cell keeps that cell's reference.
        private string MemberFormula(Axis axis, Member member) =>
            axis.MembersDefinition.SelectMany(t => t.AxisTupleMembers).FirstOrDefault(c => !string.IsNullOrEmpty(c.cellReference) && c.GetMemberInfo() == member) is CellInfo fromCell
                ? (string)EPMFunctionUtils.GetFunctionStringForNewCellRef(DisplayName(member), fromCell.cellReference, member.ID, ReportIdent, false) : MemberFormula(member);

        private static string Quote(string text) => (text ?? string.Empty).Replace("\"", "\"\"");

        private static string A1(int row, int column) => RangeUtil.GetRangeDesc(row, column);

        private Axis AxisAt(Cell cell) => DownAxis.GetMemberAt(cell) != null ? DownAxis : AcrossAxis.GetMemberAt(cell) != null ? AcrossAxis : null;

        private static bool IsDescendant(Member member, Member ancestor) => LevelsBelow(member, ancestor) > 0;

        // How many levels a member lies below an ancestor of it (1 for a child); 0 when it is no descendant of it.
        private static int LevelsBelow(Member member, Member ancestor)
        {
            int levels = 1;
            for (var parent = member?.Parent as Member; parent != null; parent = parent.Parent as Member, levels++)
                if (ReferenceEquals(parent, ancestor))
                    return levels;
            return 0;
        }

        // Expands (adds the children or descendants of the member at the target after its tuple, or in its place) or collapses (takes the member's
        // descendants away) the axis the target lies on; answers the report when its axis changed, else null.
        public DynamicReport Zoom(object memberSelect, Excel.Range target, bool collapse, bool doubleClick, out bool shiftCollapse, out bool isComplexModel)
        {
            shiftCollapse = false;
            isComplexModel = false;
            var cell = target == null ? null : new Cell(target.Row, target.Column);
            var axis = cell == null ? null : AxisAt(cell);
            var member = memberSelect as Member ?? axis?.GetMemberAt(cell);
            if (axis == null || member == null)
                return null;
            int position = axis.IsDownAxis ? cell.GetCol() - axis.Left : cell.GetRow() - axis.Top;
            var tuples = axis.ResultMembers.Select(t => t.AxisTupleMembers.ToList()).ToList();
            int index = axis.ResultMembers.IndexOf(axis.GetTupleAt(cell));
            if (collapse)
            {
                int removed = tuples.RemoveAll(t => IsDescendant(t[position], member));
                if (removed == 0)
                    return null;
                // The tuples after the ones taken away shift into their place: their data need not be read again.
                shiftCollapse = true;
            }
            else
            {
                // The sheet's expansion mode: the member's children, all its descendants or those down to the levels of the
                // level dialog; the member itself stays in the modes "... and member".
                var mode = Sheet == null ? ZoomInMode.ChildrenAndMember : (ZoomInMode)DocumentOptionsRepository.GetSheetOptions(Sheet).ExpandToLowerLevel;
                int levels = mode == ZoomInMode.Descendants || mode == ZoomInMode.DescendantsAndMember ? int.MaxValue
                    : mode == ZoomInMode.LevelDescendantsAndMember ? global::FPMXLClient.Connection.UserPreferenceHelper.GetCustomExpandPreferences().Levels : 1;
                var children = member.Hierarchy?.Members.Where(m => LevelsBelow(m, member) > 0 && LevelsBelow(m, member) <= levels).ToList() ?? new List<Member>();
                var added = children.Select(child => { var t = tuples[index].ToList(); t[position] = child; return t; })
                    .Where(t => !tuples.Any(e => e.SequenceEqual(t))).ToList();
                if (added.Count == 0)
                    return null;
                tuples.InsertRange(index + 1, added);
                if (mode == ZoomInMode.Children || mode == ZoomInMode.Descendants)
                    tuples.RemoveAt(index);
            }
            // A member that the definition takes from a cell keeps that cell's reference.
            var fromCells = axis.MembersDefinition.SelectMany(t => t.AxisTupleMembers).Where(c => !string.IsNullOrEmpty(c.cellReference)).ToList();
            axis.InitFromTupleList(tuples.Select(t => t.Select(m => new CellInfo(m) { cellReference = fromCells.FirstOrDefault(c => c.GetMemberInfo() == m)?.cellReference }).ToList()).ToList());
            return this;
        }

        bool IDynamicReport.ZoomIn(List<KeyValuePair<Excel.Range, Member>> cellsToExpand)
        {
            bool changed = false;
            foreach (var cell in cellsToExpand)
                changed |= Zoom(cell.Value, cell.Key, false, false, out _, out _) != null;
            return changed;
        }

        // Keeps only (or takes away) the tuples of the axis that hold a member of the selected member cells.
        void IDynamicReport.KeepOrEliminate(bool keep, Excel.Range target, Excel.Worksheet activeSheet)
        {
            var selected = new List<Tuple<Axis, int, Member>>();
            foreach (Excel.Range range in target.Cells)
            {
                var cell = new Cell(range.Row, range.Column);
                var axis = AxisAt(cell);
                if (axis != null)
                    selected.Add(Tuple.Create(axis, axis.IsDownAxis ? cell.GetCol() - axis.Left : cell.GetRow() - axis.Top, axis.GetMemberAt(cell)));
            }
            if (selected.Count == 0)
                throw new global::FPMXLClient.Common.PanelManager.InvalidActionRangeException("The selection holds no member of the report.");
            foreach (var axis in selected.Select(s => s.Item1).Distinct())
            {
                var mine = selected.Where(s => s.Item1 == axis).ToList();
                var tuples = axis.ResultMembers.Where(t => mine.Any(s => ReferenceEquals(t.AxisTupleMembers[s.Item2], s.Item3)) == keep).ToList();
                axis.InitFromTupleList(tuples.Select(t => t.AxisTupleMembers.Select(m => new CellInfo(m)).ToList()).ToList());
            }
        }
    }
}
