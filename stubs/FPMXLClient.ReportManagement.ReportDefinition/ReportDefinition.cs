// Stand-in for FPMXLClient.ReportManagement.ReportDefinition.ReportDefinition, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement.ReportDefinition
{
    public partial class ReportDefinition
    {
        public currentViewsType currentViews { get; set; }
        public customMembersType customMembers { get; set; }
        public excludeMembersType excludeMembers { get; set; }
        public reportAxesType reportAxes { get; set; }
        public string reportName { get; set; }
    }
}
