// Stand-in for FPMXLClient.Office.EPMReportManager (the product's report library, not in the repository). This part
// inserts members into the axis of the active report at the active member cell: each member makes a tuple of the
// selected one with that member in its place; they replace the selected tuple, go in before it, or at the end of the
// axis; the report is then laid out again.
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.OlapUtilities;
using FPMXLClient.ReportManagement;

namespace FPMXLClient.Office
{
    public partial class EPMReportManager
    {
        public void InsertMembersOnActiveReport(object selectionResult, object replace, object insertInPlace)
        {
            var report = GetActiveReport() as DynamicReport;
            var active = Sheet?.Application?.ActiveCell;
            var members = (selectionResult as IEnumerable<Member>)?.ToList() ?? new List<Member>();
            if (report == null || active == null || members.Count == 0)
                return;
            var cell = new Cell(active.Row, active.Column);
            var axis = report.DownAxis.GetMemberAt(cell) != null ? report.DownAxis : report.AcrossAxis.GetMemberAt(cell) != null ? report.AcrossAxis : null;
            if (axis == null)
                return;
            int position = axis.IsDownAxis ? cell.GetCol() - axis.Left : cell.GetRow() - axis.Top;
            var tuples = axis.ResultMembers.Select(t => t.AxisTupleMembers.ToList()).ToList();
            int index = axis.ResultMembers.IndexOf(axis.GetTupleAt(cell));
            var added = members.Select(m => { var t = tuples[index].ToList(); t[position] = m; return t; }).ToList();
            if (true.Equals(replace))
            {
                tuples.RemoveAt(index);
                tuples.InsertRange(index, added);
            }
            else
                tuples.InsertRange(true.Equals(insertInPlace) ? index : tuples.Count, added);
            axis.InitFromTupleList(tuples.Select(t => t.Select(m => new CellInfo(m)).ToList()).ToList());
            RefreshReport(report);
        }
    }
}
