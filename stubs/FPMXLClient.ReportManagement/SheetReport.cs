// Stand-in for FPMXLClient.ReportManagement.SheetReport, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values. A sheet report is what a
// scan of the report's sheet finds for it: its axes (with the member formulas of the report put right after them) and page
// axis as they lie there, the member formulas of the sheet (naming no report or this one) that lie on no report, and the
// exception of a scan that failed.
using System;
using System.Linq;

namespace FPMXLClient.ReportManagement
{
    public partial class SheetReport : Report
    {
        private readonly DynamicReport _report;

        public SheetReport(DynamicReport report, global::Microsoft.Office.Interop.Excel._Worksheet sheet)
        {
            _report = report;
            Worksheet = sheet;
            if (sheet != null && report.OlapApplication is global::FPMXLClient.OlapUtilities.OlapApplication application)
                foreach (var axis in new[] { report.DownAxis, report.AcrossAxis })
                    ScanException = ScanException ?? TakeMembersBeside(report, axis, sheet, application);
            AcrossAxis = report.AcrossAxis;
            DownAxis = report.DownAxis;
            FilterAxis = new System.Collections.Generic.List<global::FPMXLClient.Common.Header>(report.FilterAxis);
            var reports = sheet == null ? null : global::FPMXLClient.Office.EPMExcelReportManagerRepository.GetReportManager(sheet)?.GetAllConnectedReports();
            if (reports != null && sheet.UsedRange != null)
                foreach (global::Microsoft.Office.Interop.Excel.Range cell in sheet.UsedRange.Cells)
                    if (global::FPMXLClient.Common.FormulaParams.ParseAnalyzerFunction(sheet, cell.Formula as string, null) is global::FPMXLClient.Common.FormulaParams member
                        && (member.GetReportIdentList().Count == 0 || member.GetReportIdentList().Contains(report.ReportIdent)) && !reports.Any(r => r.IsOnReport(cell)))
                        UnrecognizedRange.Add(cell);
        }
        // The member formulas of the report that lie right after an axis (rows under the row axis, columns right of the
        // column axis, as the on-the-fly recognition writes them; those of a custom member that the sheet defines too) join it; a
        // position left empty repeats the member before it. The member cells that the report's last layout wrote there (its rows
        // before a zoom that is not laid out yet) are its old rows, not new ones.
        // The scan fails (and the axis stays) when such a member is not of its position's dimension. A member taken from a cell
        // keeps that cell's reference and is the member that cell names now (the scan fails when it names none of its position's
        // dimension); the tuples laid out and those found after them are the axis's tuples as they lie there.
        private static Exception TakeMembersBeside(DynamicReport report, Axis axis, global::Microsoft.Office.Interop.Excel._Worksheet sheet, global::FPMXLClient.OlapUtilities.OlapApplication application)
        {
            var tuples = axis.MembersDefinition.Select(t => t.AxisTupleMembers.ToList()).ToList();
            int count = tuples.Count;
            bool moved = false;
            foreach (var tuple in tuples)
                for (int i = 0; i < tuple.Count; i++)
                    if (!string.IsNullOrEmpty(tuple[i].cellReference) && sheet.get_Range(tuple[i].cellReference) is global::Microsoft.Office.Interop.Excel.Range source)
                    {
                        var named = application.TryGetMemberInfo((global::FPMXLClient.Common.FormulaParams.ParseAnalyzerFunction(sheet, source.Formula as string, null) as global::FPMXLClient.Common.FormulaParams)?.fullName
                            ?? Convert.ToString(source.Value2, System.Globalization.CultureInfo.InvariantCulture), null) as global::FPMXLClient.OlapUtilities.Member;
                        if (named == null || named.Dimension != tuple[i].Dimension)
                            return new Exception("The cell " + tuple[i].cellReference + " names no member of the dimension of the report's axis.");
                        moved |= named != tuple[i].GetMemberInfo();
                        tuple[i] = new CellInfo(named) { cellReference = tuple[i].cellReference };
                    }
            for (int next = axis.IsDownAxis ? axis.Bottom + 1 : axis.Right + 1; count > 0; next++)
            {
                var formulas = Enumerable.Range(0, tuples[0].Count).Select(i => sheet.get_Range(global::FPMXLClient.Common.RangeUtil.GetRangeDesc(axis.IsDownAxis ? next : axis.Top + i, axis.IsDownAxis ? axis.Left + i : next)))
                    .Select(cell => !report.IsWrittenCell(cell) && global::FPMXLClient.Common.FormulaParams.ParseAnalyzerFunction(sheet, cell.Formula as string, null) is global::FPMXLClient.Common.FormulaParams member && member.GetReportIdentList().Contains(report.ReportIdent)
                        ? member : null).ToList();
                var members = formulas.Select(member => member == null ? null : application.TryGetMemberInfo(member.fullName, sheet)).ToList();
                if (members.All(m => m == null))
                    break;
                var stranger = members.Where((m, i) => m != null && tuples[0][i].Dimension != null && m.Dimension != tuples[0][i].Dimension).FirstOrDefault();
                if (stranger != null)
                    return new Exception("The member " + stranger.ID + " is not of the dimension of the report's axis.");
                tuples.Add(members.Select((m, i) => m == null ? tuples[tuples.Count - 1][i] : new CellInfo(m) { cellReference = formulas[i].cellReference }).ToList());
            }
            if (tuples.Count <= count && !moved)
                return null;
            var laidOut = axis.ResultMembers;
            axis.InitFromTupleList(tuples);
            if (laidOut != null)
                axis.ResultMembers = laidOut.Concat(tuples.Skip(count).Select(t => new global::FPMXLClient.Common.AxisTuple { AxisTupleMembers = t.Select(c => c.GetMemberInfo()).ToList() })).ToList();
            return null;
        }
        public Exception ScanException { get; set; }
        public global::Microsoft.Office.Interop.Excel._Worksheet Worksheet { get; }
        public System.Collections.Generic.List<global::FPMXLClient.Common.Header> FilterAxis { get; }
        public override bool IsOnReport(global::Microsoft.Office.Interop.Excel.Range range) => _report.IsOnReport(range);
        public dynamic AcrossAxis { get; set; }
        public dynamic DownAxis { get; set; }
        public dynamic EPMAutoFills { get; set; }
        public static bool GetAreaValidIndexes(global::Microsoft.Office.Interop.Excel.Range range, global::Microsoft.Office.Interop.Excel.Worksheet worksheet, ref int lastRow, ref int firstCol, ref int firstRow, ref int lastCol, bool arg6, string empty, bool arg8, ref System.Array reportArray, ref bool isHead, ref bool isRow) => default;
        public dynamic InsertionBeforeAfterRequested { get; set; }
        public System.Collections.Generic.List<global::Microsoft.Office.Interop.Excel.Range> UnrecognizedRange { get; set; } = new System.Collections.Generic.List<global::Microsoft.Office.Interop.Excel.Range>();
        public static dynamic EPMSuppressRequestedStatic { get; set; } = new System.Collections.Generic.Dictionary<object, object>();
        public static dynamic AxisOverrideRequestedStatic { get; set; } = new System.Collections.Generic.Dictionary<object, object>();
        public static dynamic DimensionMembersRequestedStatic { get; set; } = new System.Collections.Generic.Dictionary<object, object>();
        public static dynamic DimensionSortingRequestedStatic { get; set; } = new System.Collections.Generic.Dictionary<object, object>();
        public static dynamic EPMAutoFillsStatic { get; set; } = new System.Collections.Generic.Dictionary<object, object>();
        public static dynamic EPMReportOptionsStatic { get; set; } = new System.Collections.Generic.Dictionary<object, object>();
        public static dynamic InsertionBeforeAfterRequestedStatic { get; set; } = new System.Collections.Generic.Dictionary<object, object>();
        public static System.Collections.Generic.Dictionary<global::Microsoft.Office.Interop.Excel._Worksheet, System.Collections.Generic.List<global::FPMXLClient.Common.EPMDriverBasedRefreshParams>> EPMDriverBasedRefreshParamsRequestedStatic { get; set; } = new System.Collections.Generic.Dictionary<global::Microsoft.Office.Interop.Excel._Worksheet, System.Collections.Generic.List<global::FPMXLClient.Common.EPMDriverBasedRefreshParams>>();
    }
}
