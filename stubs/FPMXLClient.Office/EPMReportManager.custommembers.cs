// Stand-in for FPMXLClient.Office.EPMReportManager (the product's report library, not in the repository): a report that joins
// another model (after a new logon) takes, in place of each custom member of its axes, the one with the same id that its sheet
// defines in that model (loaded with the model, CustomMemberHelper.kept.cs), so that its tuples hold that model's dimensions.
using System.Linq;
using FPMXLClient.OlapUtilities;
using FPMXLClient.ReportManagement;

namespace FPMXLClient.Office
{
    public partial class EPMReportManager
    {
        private static void JoinCustomMembers(DynamicReport report, OlapApplication application)
        {
            Member Joined(Member member) => member is CustomMember ? application.TryGetMemberInfo(member.ID, report.Document) ?? member : member;
            foreach (var axis in new[] { report.DownAxis, report.AcrossAxis })
            {
                axis.MembersDefinition.ForEach(t => t.AxisTupleMembers = t.AxisTupleMembers.Select(c => c?.GetMemberInfo() is CustomMember custom ? new CellInfo(Joined(custom), c.DynamicExpansionType) : c).ToList());
                axis.ResultMembers?.ForEach(t => t.AxisTupleMembers = t.AxisTupleMembers.Select(Joined).ToList());
            }
        }
    }
}
