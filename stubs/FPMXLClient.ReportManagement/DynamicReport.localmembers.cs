// Stand-in for FPMXLClient.ReportManagement.DynamicReport (the product's report library, not in the repository): the local
// members of a report (named LM1, LM2, ... past those of the report and the custom members of its sheet). An Excel formula
// typed on a line after an axis (or edited on a local member's line) that refers to other lines of that axis, on its own
// data column (row) or row (column), becomes a local member: the report keeps it (LocalMembers, and a tuple of it on the
// axis at that line, the lines left between the axis and it being empty lines of the axis), writes its member cell as an
// EPMLocalMember formula and, at each refresh, writes its formula on each of its data cells, the references pointing at the
// lines its tuples are laid out on.
// A local member whose formula refers to lines of the report alone (none of a local member) converts to a custom member of
// its hierarchy for the sheet, whose expression names the members of those lines: it takes the local member's place, and its
// data cells get the value of its expression over the server's values of those members. A value sort orders the rows by
// the values they show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using FPMXLClient.Common;
using FPMXLClient.OlapUtilities;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.ReportManagement
{
    public partial class DynamicReport
    {
        private static readonly Regex CellReference = new Regex(@"(?<![A-Za-z0-9_.!$])\$?([A-Z]{1,3})\$?([0-9]+)(?![0-9A-Za-z_(])");
        private static readonly Regex Token = new Regex(@"\{([0-9]+)\}");

        string IDynamicReport.CreateLocalMember(Excel.Range range, bool isColFormula, string captionToLookForBestRange, object localMemberAsCellPosition)
        {
            var axis = isColFormula ? AcrossAxis : DownAxis;
            var last = axis.ResultMembers?.LastOrDefault()?.AxisTupleMembers;
            if (range == null || last == null)
                return null;
            int number = 1;
            var customNames = (OlapApplication as OlapApplication)?.GetAllCustomMembers(Document).Select(m => m.Name as string).ToList() ?? new List<string>();
            while (LocalMembers.ContainsKey("LM" + number) || customNames.Contains("LM" + number))
                number++;
            var member = new LocalMember
            {
                ID = "LM" + number, Caption = string.IsNullOrEmpty(captionToLookForBestRange) ? "LM" + number : captionToLookForBestRange,
                Activate = true, IsColFormula = isColFormula, Dimension = last.Last().Dimension, Hierarchy = last.Last().Hierarchy,
            };
            if (!TakeFormula(member, range))
                return null;
            var tuples = axis.MembersDefinition.Select(t => t.AxisTupleMembers.ToList()).ToList();
            int index = Math.Max(0, isColFormula ? range.Column - axis.Left : range.Row - axis.Top);
            // The lines between the axis and a formula typed past the line after it become empty lines of the axis.
            while (tuples.Count < index)
                tuples.Add(Enumerable.Repeat(new CellInfo(EmptyLine()), last.Count).ToList());
            tuples.Insert(index, Enumerable.Repeat(new CellInfo(member), last.Count).ToList());
            axis.InitFromTupleList(tuples);
            LocalMembers[member.ID] = member;
            Layout(null);
            return member.ID;
        }

        bool IDynamicReport.IsOnLocalMember(Excel.Range target) =>
            target != null && new[] { DownAxis, AcrossAxis }.Any(a => a.GetTupleAt(new Cell(target.Row, target.Column))?.AxisTupleMembers.Any(m => m is LocalMember && !IsEmptyLine(m)) == true);

        // An empty line of an axis: a local member with no formula, whose member and data cells the report leaves as they are.
        private static LocalMember EmptyLine() => new LocalMember { ID = string.Empty, Caption = string.Empty };

        private static bool IsEmptyLine(Member member) => member is LocalMember local && local.Formula == null;

        private bool OnEmptyLine(int row, int column) =>
            DownAxis.ResultMembers[row].AxisTupleMembers.Any(IsEmptyLine) || AcrossAxis.ResultMembers[column].AxisTupleMembers.Any(IsEmptyLine);

        dynamic IDynamicReport.UpdateLocalMember(LocalMember localMember, Excel.Range range, bool isColFormula) =>
            localMember != null && localMember.IsColFormula == isColFormula && TakeFormula(localMember, range);

        // Keeps the cell's formula for the local member, with its references to other lines of the member's axis (on the
        // cell's data column or row, another local member's too, an empty line's not) as their tuples; false when it refers to none.
        private bool TakeFormula(LocalMember member, Excel.Range range)
        {
            var formula = range?.Formula as string;
            if (string.IsNullOrEmpty(formula) || !formula.StartsWith("=", StringComparison.Ordinal))
                return false;
            var axis = member.IsColFormula ? AcrossAxis : DownAxis;
            var references = new List<List<Member>>();
            var template = CellReference.Replace(formula, m =>
            {
                int column = m.Groups[1].Value.Aggregate(0, (c, letter) => c * 26 + letter - 'A' + 1), row = int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture);
                var tuple = (member.IsColFormula ? row == range.Row : column == range.Column) ? axis.GetTupleAt(new Cell(row, column)) : null;
                if (tuple == null || tuple.AxisTupleMembers.Contains(member) || tuple.AxisTupleMembers.Any(IsEmptyLine))
                    return m.Value;
                references.Add(tuple.AxisTupleMembers.ToList());
                return "{" + (references.Count - 1).ToString(CultureInfo.InvariantCulture) + "}";
            });
            if (references.Count == 0)
                return false;
            member.Formula = template;
            member.References = references;
            return true;
        }

        // The local member's formula on its data cell of that sheet column (row member) or row (column member).
        private string LocalMemberFormula(LocalMember member, int line)
        {
            var axis = member.IsColFormula ? AcrossAxis : DownAxis;
            return Token.Replace(member.Formula, m =>
            {
                var reference = member.References[int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)].Select(r => r.ID).ToList();
                int index = axis.ResultMembers.FindIndex(t => t.AxisTupleMembers.Select(r => r.ID).SequenceEqual(reference));
                return index < 0 ? "#REF!" : member.IsColFormula ? A1(line, axis.Left + index) : A1(axis.Top + index, line);
            });
        }

        CustomMember IDynamicReport.GetCustomMemberCandidateForConversion(Excel.Range range, LocalMember localMember)
        {
            if (localMember?.Formula == null || CellReference.IsMatch(Token.Replace(localMember.Formula, "0")) || localMember.References.Any(t => t.Any(m => m is LocalMember)))
                return null;
            var expression = Token.Replace(localMember.Formula.Substring(1), m => localMember.References[int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)].Last().ID);
            var sibling = localMember.References[0].Last().ID ?? string.Empty;
            int name = sibling.LastIndexOf(".[", StringComparison.Ordinal);
            return new CustomMember(localMember.Caption, localMember.Caption, expression)
            {
                ID = (name < 0 ? string.Empty : sibling.Substring(0, name + 1)) + "[" + localMember.Caption + "]",
                Caption = localMember.Caption, IsEnabled = true, Hierarchy = localMember.Hierarchy, Dimension = localMember.Dimension,
            };
        }

        // Adds the custom member to its hierarchy for the sheet in the local member's place (the other local members that refer
        // to the local member's line refer to it); answers its id.
        string IDynamicReport.ReplaceLocalMemberToCustomMember(Excel.Range range, CustomMember customMember, LocalMember localMember)
        {
            var hierarchy = localMember?.Hierarchy;
            if (hierarchy == null || customMember == null)
                return null;
            if (hierarchy.GetCustomMembers(Document).Any(c => c.ID == customMember.ID))
                throw new global::FPMXLClient.Connection.AlreadyExistingCustomMemberException("The sheet already has the custom member " + customMember.ID + ".") { CustomMemberID = customMember.ID };
            hierarchy.AddCustomMember(Document, customMember);
            foreach (var axis in new[] { DownAxis, AcrossAxis })
                axis.InitFromTupleList(axis.MembersDefinition.Select(t => t.AxisTupleMembers.Select(c => c.GetMemberInfo() == localMember ? new CellInfo(customMember) : c).ToList()).ToList());
            foreach (var other in LocalMembers.Values)
                other.References = other.References.Select(t => t.Select(m => m == localMember ? customMember : m).ToList()).ToList();
            Layout(null);
            return customMember.ID;
        }

        // Writes a data cell: the formula of the local member of its row or column, the value of the expression of its custom
        // member, else the server's value; answers its value.
        private double? WriteDataCell(Excel._Worksheet sheet, int row, int column)
        {
            var cell = DataCell(sheet, row, column);
            var members = DownAxis.ResultMembers[row].AxisTupleMembers.Concat(AcrossAxis.ResultMembers[column].AxisTupleMembers).ToList();
            var local = members.OfType<LocalMember>().FirstOrDefault();
            if (local != null)
            {
                cell.Formula = LocalMemberFormula(local, local.IsColFormula ? DownAxis.Top + row : AcrossAxis.Left + column);
                return TryReadNumber(cell.Value2, out var value) ? value : null;
            }
            var number = ShownValue(row, column);
            cell.Value2 = number;
            return number;
        }

        // The value a data cell shows: its local member's formula, each reference to a data cell of the report on no local
        // member valued as that cell shows it (to another cell, as the sheet holds it); the value of its custom member's
        // expression; else the server's value.
        private double? ShownValue(int row, int column)
        {
            var members = DownAxis.ResultMembers[row].AxisTupleMembers.Concat(AcrossAxis.ResultMembers[column].AxisTupleMembers).ToList();
            var local = members.OfType<LocalMember>().FirstOrDefault();
            if (local != null)
                return !IsEmptyLine(local) && Sheet != null && Excel.Arithmetic.TryEvaluate(LocalMemberFormula(local, local.IsColFormula ? DownAxis.Top + row : AcrossAxis.Left + column).Substring(1), reference =>
                {
                    var cell = Sheet.get_Range(reference);
                    int r = cell.Row - DownAxis.Top, c = cell.Column - AcrossAxis.Left;
                    var value = r >= 0 && c >= 0 && r < DataRowCount && c < DataColumnCount && !DownAxis.ResultMembers[r].HasLocalMember() && !AcrossAxis.ResultMembers[c].HasLocalMember()
                        ? ShownValue(r, c) : TryReadNumber(cell.Value2, out var number) ? number : double.NaN;
                    return value ?? 0;
                }, out var result) && !double.IsNaN(result) && !double.IsInfinity(result) ? result : (double?)null;
            var custom = members.OfType<CustomMember>().FirstOrDefault();
            return custom == null ? ServerValue(row, column) : CustomMemberValue(custom, row, column);
        }

        // The custom member's expression over the server's values of the tuples with each member it names in its place.
        private double? CustomMemberValue(CustomMember custom, int row, int column)
        {
            var tuple = DataTuple(row, column);
            int at = tuple.IndexOf(custom);
            var application = OlapApplication as OlapApplication;
            bool valid = Excel.Arithmetic.TryEvaluate(custom.Expression ?? string.Empty, name =>
            {
                ((List<Member>)tuple)[at] = application?.TryGetMemberInfo(name, null) as Member ?? custom;
                return (double?)global::FPMXLClient.Connection.LocalServer.ReadValue(ConnectionDescriptor, global::FPMXLClient.Connection.LocalServer.MembersOf(tuple)) ?? 0;
            }, out var result);
            return valid && !double.IsNaN(result) && !double.IsInfinity(result) ? result : (double?)null;
        }
    }
}
