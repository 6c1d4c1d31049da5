// Stand-in for FPMXLClient.ReportManagement.ReportDefinition.Member, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement.ReportDefinition
{
    public partial class Member
    {
        public dynamic @operator { get; set; }
        public dynamic allMember { get; set; }
        public dynamic expandParams { get; set; }
        public dynamic name { get; set; }
        public dynamic offsetParams { get; set; }
        public System.Collections.Generic.List<PropertyParam> propertyParams { get; set; }
        public dynamic relationship { get; set; }
    }
}
