// Stand-in for FPMXLClient.ReportManagement.MemberCaptionCustomizationElementInfo, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class MemberCaptionCustomizationElementInfo
    {
        public MemberCaptionCustomizationElementInfo(global::FPMXLClient.OlapUtilities.IOlapApplication application, global::FPMXLClient.OlapUtilities.Member member, string text) {  }
        public dynamic Application { get; set; }
        public string CustomCaption { get; set; }
        public global::FPMXLClient.OlapUtilities.Member Member { get; set; }
    }
}
