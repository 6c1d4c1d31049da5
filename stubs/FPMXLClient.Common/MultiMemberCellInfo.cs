// Stand-in for FPMXLClient.Common.MultiMemberCellInfo, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class MultiMemberCellInfo : global::FPMXLClient.ReportManagement.CellInfo
    {
        public MultiMemberCellInfo() {  }
        public bool IsCurrentView { get; set; }
        public System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> Members { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member>();
    }
}
