// Stand-in for FPMXLClient.Common.LocalMember, part of a library of the product that the repository does not hold.
// What a local member of a report computes: the Excel formula typed for it, each reference to another line of its axis
// kept as that line's tuple ({0}, {1}, ... in Formula), so that a refresh writes the formula on the local member's data
// cells wherever those tuples are laid out (DynamicReport.localmembers.cs).
using System.Collections.Generic;

namespace FPMXLClient.Common
{
    public partial class LocalMember
    {
        internal bool IsColFormula { get; set; }
        internal string Formula { get; set; }
        internal List<List<global::FPMXLClient.OlapUtilities.Member>> References { get; set; } = new List<List<global::FPMXLClient.OlapUtilities.Member>>();
    }
}
