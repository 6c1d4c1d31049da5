// Stand-in for FPMXLClient.ReportManagement.ReportDefinition.Member, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement.ReportDefinition
{
    public partial class Member
    {
        public string @operator { get; set; }
        public AllMember allMember { get; set; }
        public ExpandParams expandParams { get; set; }
        public string name { get; set; }
        public OffsetParams offsetParams { get; set; }
        public System.Collections.Generic.List<PropertyParam> propertyParams { get; set; }
        public string relationship { get; set; }
    }
}
