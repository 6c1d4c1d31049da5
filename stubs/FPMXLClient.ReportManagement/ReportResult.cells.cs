// Stand-in for FPMXLClient.ReportManagement.ReportResult (the product's report library, not in the repository): what a
// refresh keeps of a report's cells (their values are read from the server, DynamicReport.data.cs): the data cells hold
// their input state (a data cell is input-ready when every member it stands on, of its row, column, page and context, is a
// base member of a planning application, or of a BW query in change mode; a custom member's or a local member's cell is
// calculated, not input-ready) and the lock state the user forced on them, by row and column of the report's data area.
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common;

namespace FPMXLClient.ReportManagement
{
    public partial class ReportResult
    {
        public ReportResult(DynamicReport report)
        {
            RowAxisTuples = report.DownAxis.ResultMembers;
            ColAxisTuples = report.AcrossAxis.ResultMembers;
            Data = new CellStates(report);
        }

        // The results of a copy of the report: its cells' states are read from the copy's axes, with the locks forced on them.
        internal ReportResult CloneFor(DynamicReport report)
        {
            var clone = (ReportResult)MemberwiseClone();
            if (Data is CellStates states)
                clone.Data = states.CloneFor(report);
            return clone;
        }

        public sealed class CellStates
        {
            private readonly DynamicReport _report;
            private readonly Dictionary<KeyValuePair<int, int>, bool> _locks = new Dictionary<KeyValuePair<int, int>, bool>();

            internal CellStates(DynamicReport report) { _report = report; }

            internal CellStates CloneFor(DynamicReport report)
            {
                var clone = new CellStates(report);
                foreach (var locked in _locks)
                    clone._locks.Add(locked.Key, locked.Value);
                return clone;
            }

            private static bool IsBase(global::FPMXLClient.OlapUtilities.Member member) => !(member is global::FPMXLClient.OlapUtilities.CustomMember || member is LocalMember) &&
                (member.Hierarchy == null || !member.Hierarchy.Members.Any(m => ReferenceEquals(m.Parent, member)));

            public bool? GetCellInputableState(object row, object column)
            {
                int r = System.Convert.ToInt32(row), c = System.Convert.ToInt32(column);
                var rows = _report.DownAxis.ResultMembers;
                var columns = _report.AcrossAxis.ResultMembers;
                if (rows == null || columns == null || r < 0 || c < 0 || r >= rows.Count || c >= columns.Count)
                    return null;
                var application = _report.OlapApplication as global::FPMXLClient.OlapUtilities.OlapApplication;
                bool inputReady = application is global::FPMXLClient.OlapUtilities.Firefly.FireflyOlapApplication query ? query.IsDataEntryEnabled : application != null && application.IsBpcApplication;
                return inputReady && _report.DataTuple(r, c).All(IsBase);
            }

            public bool? GetCellLockState(object row, object column)
            {
                bool locked;
                return _locks.TryGetValue(new KeyValuePair<int, int>(System.Convert.ToInt32(row), System.Convert.ToInt32(column)), out locked) ? locked : (bool?)null;
            }

            public void ForceCellLockState(bool lockState, object row, object column) =>
                _locks[new KeyValuePair<int, int>(System.Convert.ToInt32(row), System.Convert.ToInt32(column))] = lockState;
        }
    }
}
