// Stand-in for FPMXLClient.ReportManagement.DynamicReport (the product's report library, not in the repository): the local
// members of a report. An Excel formula typed on a line after an axis (or edited on a local member's line) that refers to
// other lines of that axis, on its own data column (row) or row (column), becomes a local member: the report keeps it
// (LocalMembers, and a tuple of it on the axis at that line), writes its member cell as an EPMLocalMember formula and, at
// each refresh, writes its formula on each of its data cells, the references pointing at the lines its tuples are laid out on.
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
            while (LocalMembers.ContainsKey("LM" + number))
                number++;
            var member = new LocalMember
            {
                ID = "LM" + number, Caption = string.IsNullOrEmpty(captionToLookForBestRange) ? "LM" + number : captionToLookForBestRange,
                Activate = true, IsColFormula = isColFormula, Dimension = last.Last().Dimension, Hierarchy = last.Last().Hierarchy,
            };
            if (!TakeFormula(member, range))
                return null;
            var tuples = axis.MembersDefinition.Select(t => t.AxisTupleMembers.ToList()).ToList();
            int index = Math.Max(0, Math.Min(tuples.Count, isColFormula ? range.Column - axis.Left : range.Row - axis.Top));
            tuples.Insert(index, Enumerable.Repeat(new CellInfo(member), last.Count).ToList());
            axis.InitFromTupleList(tuples);
            LocalMembers[member.ID] = member;
            Layout(null);
            return member.ID;
        }

        bool IDynamicReport.IsOnLocalMember(Excel.Range target) =>
            target != null && new[] { DownAxis, AcrossAxis }.Any(a => a.GetTupleAt(new Cell(target.Row, target.Column))?.HasLocalMember() == true);

        dynamic IDynamicReport.UpdateLocalMember(LocalMember localMember, Excel.Range range, bool isColFormula) =>
            localMember != null && localMember.IsColFormula == isColFormula && TakeFormula(localMember, range);

        // Keeps the cell's formula for the local member, with its references to other lines of the member's axis (on the
        // cell's data column or row) as their tuples; false when it refers to none.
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
                if (tuple == null || tuple.HasLocalMember())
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

        // Writes a data cell: the formula of the local member of its row or column, else the server's value; answers its value.
        private double? WriteDataCell(Excel._Worksheet sheet, int row, int column)
        {
            var cell = DataCell(sheet, row, column);
            var local = DownAxis.ResultMembers[row].AxisTupleMembers.OfType<LocalMember>().FirstOrDefault()
                ?? AcrossAxis.ResultMembers[column].AxisTupleMembers.OfType<LocalMember>().FirstOrDefault();
            if (local == null)
            {
                var number = ServerValue(row, column);
                cell.Value2 = number;
                return number;
            }
            cell.Formula = LocalMemberFormula(local, local.IsColFormula ? DownAxis.Top + row : AcrossAxis.Left + column);
            return TryReadNumber(cell.Value2, out var value) ? value : null;
        }
    }
}
