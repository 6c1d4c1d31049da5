// Stand-in for FPMXLClient.Common.Header, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class Header
    {
        public Header(object cellInfo, object arg1, object activeReport) {  }
        public dynamic Cell { get; set; }
        public dynamic CellInfo { get; set; }
        public dynamic CellInfos { get; set; }
        public string CellReference { get; set; }
        public dynamic Dimension { get; set; }
        public global::FPMXLClient.OlapUtilities.Hierarchy Hierarchy { get; set; }
        public bool IsDynamicMembers { get; set; }
        public static bool IsDynamicSelection(object result) => default;
        public bool IsMultiMember { get; set; }
        public dynamic Member { get; set; }
        public dynamic Members { get; set; }
    }
}
