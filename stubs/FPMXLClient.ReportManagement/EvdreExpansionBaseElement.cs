// Stand-in for FPMXLClient.ReportManagement.EvdreExpansionBaseElement, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class EvdreExpansionBaseElement
    {
        public global::FPMXLClient.OlapUtilities.IOlapApplication Application { get; set; }
        public EvdreExpansionBaseElement Clone() => default;
        public global::FPMXLClient.OlapUtilities.Dimension Dimension { get; set; }
        public System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> GetMembersByDimension(object dimension, string sMemberSelection, bool arg2) => default;
        public string Insert { get; set; }
        public string InsertSort { get; set; }
        public dynamic MemberSetRange { get; set; }
    }
}
