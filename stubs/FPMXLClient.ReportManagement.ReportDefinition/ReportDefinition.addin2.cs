// Stand-in for FPMXLClient.ReportManagement.ReportDefinition.ReportDefinition (XML-serialization class of a report
// definition), part of a library of the product that the repository does not hold: the nested list types its fields hold.
using System.Collections.Generic;

namespace FPMXLClient.ReportManagement.ReportDefinition
{
    public partial class ReportDefinition
    {
        public class reportAxesType : List<ReportAxis> { }
        public class currentViewsType : List<global::FPMXLClient.Common.CurrentView> { }
        public class excludeMembersType : List<global::FPMXLClient.Common.ExcludeMember> { }
        public class customMembersType : List<CustomMember> { }
    }
}
