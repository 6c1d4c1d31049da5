// Stand-in for FPMXLClient.Common.GetOnlyMembers, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class GetOnlyMembers
    {
        public GetOnlyMembers(object olapApplication) {  }
        public dynamic AnyOrAll { get; set; }
        public static dynamic FromXml(global::FPMXLClient.ReportManagement.IDynamicReport report, string getOnlyMembersXML) => default;
        public dynamic MembersByDimension { get; set; }
        public string ToXml() => default;
    }
}
