// Stand-in for FPMXLClient.ReportManagement.DynamicReport (the product's report library, not in the repository): the
// requests of the EPM functions of the report's sheet that name the report (SheetReport's static dictionaries), which
// each layout applies. On an axis's tuples: =EPMAxisOverride (the axis's tuples are every combination of the members
// given for its dimensions), =EPMDimensionOverride (each tuple is repeated with each member given for the dimension, in
// place of its own), =EPMInsertCellsBeforeAfterBlock (the members whose ids the range holds go before or after each block:
// the consecutive tuples that agree on their other members). Then =EPMReportOptions sets the report's options,
// =EPMMemberSortingOverride orders the axis that holds its dimension, and =EPMSuppress (or the options EliminateEmptyRows
// and EliminateEmptyColumns) leaves out the rows or columns whose server values are all empty. A member or dimension the
// model lacks is left out; the last formula entered decides. A refresh of the sheet takes the requests of the formulas on it then.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using FPMXLClient.Common;
using FPMXLClient.DataManager.DataUtils.ParserUtils;
using FPMXLClient.EvdreManagement.Clients;
using FPMXLClient.OlapUtilities;
using FPMXLClient.ReportManagement.Dynamic_Formatting;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.ReportManagement
{
    public partial class DynamicReport
    {
        // The requests of the sheet's dictionary that name the report.
        private List<T> Requests<T>(object requests, Func<T, List<string>> reports) =>
            ((Sheet == null ? null : (requests as IDictionary)?[Sheet]) as IEnumerable<T> ?? Enumerable.Empty<T>()).Where(r => reports(r).Contains(ReportIdent)).ToList();

        // The requests are those of the formulas on the sheet now: a refresh drops the sheet's requests and computes the sheet
        // again, so that a formula cleared or typed over no longer acts.
        internal static void RecomputeRequests(Excel._Worksheet sheet)
        {
            foreach (var requests in new object[] { SheetReport.AxisOverrideRequestedStatic, SheetReport.DimensionMembersRequestedStatic,
                SheetReport.InsertionBeforeAfterRequestedStatic, SheetReport.DimensionSortingRequestedStatic, SheetReport.EPMSuppressRequestedStatic })
                (requests as IDictionary)?.Remove(sheet);
            sheet.Calculate();
        }

        private Dimension DimensionNamed(string name) => OlapApplication?.GetDimensionFromName(name) as Dimension;

        // The dimension's members of those ids (separated by ',' or ';').
        private List<Member> MembersOf(Dimension dimension, string ids) => dimension == null ? new List<Member>()
            : (ids ?? string.Empty).Split(',', ';').Select(id => OlapApplication.TryGetMemberInfo(id.Trim(), dimension) as Member).Where(m => m != null).Distinct().ToList();

        private static int Position(List<List<Member>> tuples, Dimension dimension) =>
            dimension == null || tuples.Count == 0 ? -1 : tuples[0].FindIndex(m => ReferenceEquals(m.Dimension, dimension));

        // The axis's tuples with the axis overrides, the dimension overrides and the insertions of the sheet.
        private List<List<Member>> Requested(Axis axis, List<List<Member>> tuples)
        {
            foreach (var request in Requests<AxisOverrideParams>((object)SheetReport.AxisOverrideRequestedStatic, r => r.Reports).Where(r => r.IsDownAxis == axis.IsDownAxis))
            {
                IEnumerable<List<Member>> combined = new[] { new List<Member>() };
                for (int i = 0; i < request.Holders.Count; i++)
                {
                    var members = MembersOf(DimensionNamed(request.Holders[i]), request.Members[i]);
                    if (members.Count > 0)
                        combined = combined.SelectMany(t => members.Select(m => new List<Member>(t) { m })).ToList();
                }
                if (combined.First().Count > 0)
                    tuples = combined.ToList();
            }
            foreach (var request in Requests<DimensionMembersParams>((object)SheetReport.DimensionMembersRequestedStatic, r => r.Reports))
                tuples = Replaced(tuples, DimensionNamed(request.Holder), request.ExpansionString);
            foreach (var request in Requests<InsertXlCellsFormulaParams>((object)SheetReport.InsertionBeforeAfterRequestedStatic, r => r.ReportList))
                tuples = Inserted(tuples, DimensionNamed(request.Holder), request.Range, request.IsBefore);
            return tuples;
        }

        private List<List<Member>> Replaced(List<List<Member>> tuples, Dimension dimension, string ids)
        {
            int position = Position(tuples, dimension);
            var members = position < 0 ? new List<Member>() : MembersOf(dimension, ids);
            if (members.Count == 0)
                return tuples;
            var replaced = new List<List<Member>>();
            foreach (var tuple in tuples)
                foreach (var member in members)
                {
                    var changed = tuple.ToList();
                    changed[position] = member;
                    if (!replaced.Any(t => t.SequenceEqual(changed)))
                        replaced.Add(changed);
                }
            return replaced;
        }

        private List<List<Member>> Inserted(List<List<Member>> tuples, Dimension dimension, Excel.Range range, bool before)
        {
            int position = Position(tuples, dimension);
            var members = position < 0 || range == null ? new List<Member>()
                : MembersOf(dimension, string.Join(";", range.Cells.Cast<Excel.Range>().Select(c => Convert.ToString(c.Value2, CultureInfo.InvariantCulture))));
            if (members.Count == 0)
                return tuples;
            var laid = new List<List<Member>>();
            for (int start = 0, end; start < tuples.Count; start = end)
            {
                for (end = start + 1; end < tuples.Count && tuples[end].Where((m, i) => i != position).SequenceEqual(tuples[start].Where((m, i) => i != position)); end++) { }
                var block = tuples.GetRange(start, end - start);
                var added = members.Select(m => { var t = block[before ? 0 : block.Count - 1].ToList(); t[position] = m; return t; })
                    .Where(t => !block.Any(b => b.SequenceEqual(t))).ToList();
                laid.AddRange(before ? added.Concat(block) : block.Concat(added));
            }
            return laid;
        }

        // The report options, member sorts and suppressions of the sheet, on the tuples laid out.
        private void ApplyRequests()
        {
            foreach (var request in Requests<EPMXLReportOptions>((object)SheetReport.EPMReportOptionsStatic, r => r.Reports))
                foreach (var option in request.Options.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(o => o.TrimStart('-').Split('=')))
                {
                    var property = typeof(ReportOptions).GetProperty(option[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                    if (property != null && (property.PropertyType == typeof(bool) || property.PropertyType == typeof(object)) && bool.TryParse(option.Length > 1 ? option[1] : "True", out bool value))
                        property.SetValue(ReportOptions, value);
                }
            foreach (var request in Requests<DimensionSortingParams>((object)SheetReport.DimensionSortingRequestedStatic, r => r.Reports).Where(r => r.ActivateSorting))
            {
                var dimension = DimensionNamed(request.Holder);
                var property = dimension?.FindProperty(request.PropertyName) as Property;
                foreach (var axis in new[] { DownAxis, AcrossAxis })
                {
                    int position = Position(axis.ResultMembers.Select(t => t.AxisTupleMembers).ToList(), dimension);
                    if (position >= 0)
                        axis.ResultMembers = Sorted(axis.ResultMembers, t => SortKey(t.AxisTupleMembers[position], property), !request.Ascending);
                }
            }
            // An axis that got more dimensions pushes the other one away: the columns start right of the row members, the rows under the column members.
            if (AcrossAxis.TopLeft != null && DownAxis.TopLeft != null && AcrossAxis.Left <= DownAxis.Right)
                AcrossAxis.TopLeft = new Cell(AcrossAxis.Top, DownAxis.Right + 1);
            if (AcrossAxis.TopLeft != null && DownAxis.TopLeft != null && DownAxis.Top <= AcrossAxis.Bottom)
                DownAxis.TopLeft = new Cell(AcrossAxis.Bottom + 1, DownAxis.Left);
            var suppress = Requests<EPMSuppressParams>((object)SheetReport.EPMSuppressRequestedStatic, r => r.Reports).Where(r => r.Suppresses).ToList();
            var rows = Suppressed(suppress, true, ReportOptions.EliminateEmptyRows);
            var columns = Suppressed(suppress, false, ReportOptions.EliminateEmptyColumns);
            if (ConnectionDescriptor == null || rows == null && columns == null)
                return;
            var values = Enumerable.Range(0, DataRowCount).Select(row => Enumerable.Range(0, DataColumnCount).Select(column => ServerValue(row, column)).ToList()).ToList();
            Func<double?, bool, bool> full = (value, zero) => value != null && !(zero && value == 0);
            var keptRows = Enumerable.Range(0, DataRowCount).Where(row => rows == null || values[row].Any(v => full(v, rows.Value))).ToList();
            var keptColumns = Enumerable.Range(0, DataColumnCount).Where(column => columns == null || values.Any(r => full(r[column], columns.Value))).ToList();
            DownAxis.ResultMembers = keptRows.Select(row => DownAxis.ResultMembers[row]).ToList();
            AcrossAxis.ResultMembers = keptColumns.Select(column => AcrossAxis.ResultMembers[column]).ToList();
        }

        private string SortKey(Member member, Property property) =>
            property == null ? member.Caption : Convert.ToString(member.GetPropertyValue(property, (object)OlapApplication), CultureInfo.InvariantCulture);

        // Whether the axis's empty tuples go (null: they stay), and whether a zero counts as empty.
        private static bool? Suppressed(List<EPMSuppressParams> requests, bool down, bool option) =>
            requests.Any(r => r.IsDownAxis == down) ? requests.Any(r => r.IsDownAxis == down && r.SuppressZero) : option ? false : (bool?)null;
    }
}
