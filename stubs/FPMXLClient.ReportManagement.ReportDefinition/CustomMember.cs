// Stand-in for FPMXLClient.ReportManagement.ReportDefinition.CustomMember, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement.ReportDefinition
{
    public partial class CustomMember
    {
        public CustomMember() {  }
        public string caption { get; set; }
        public string Caption { get; set; }
        public string dimension { get; set; }
        public string Dimension { get; set; }
        public string expression { get; set; }
        public string Expression { get; set; }
        public string hierarchy { get; set; }
        public string Hierarchy { get; set; }
        public string name { get; set; }
        public string Name { get; set; }
    }
}
