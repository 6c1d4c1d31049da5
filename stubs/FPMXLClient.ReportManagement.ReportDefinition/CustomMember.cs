// Stand-in for FPMXLClient.ReportManagement.ReportDefinition.CustomMember, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement.ReportDefinition
{
    public partial class CustomMember
    {
        public CustomMember() {  }
        public dynamic caption { get; set; }
        public dynamic Caption { get; set; }
        public dynamic dimension { get; set; }
        public dynamic Dimension { get; set; }
        public dynamic expression { get; set; }
        public dynamic Expression { get; set; }
        public dynamic hierarchy { get; set; }
        public dynamic Hierarchy { get; set; }
        public dynamic name { get; set; }
        public dynamic Name { get; set; }
    }
}
