// Stand-in for FPMXLClient.ReportManagement.ReportDefinition.ReportDefinition, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement.ReportDefinition
{
    public partial class ReportDefinition
    {
        public object currentViews { get; set; }
        public object customMembers { get; set; }
        public object excludeMembers { get; set; }
        public dynamic reportAxes { get; set; }
        public dynamic reportName { get; set; }
    }
}
