// Stand-in for FPMXLClient.ReportManagement.EvdreReport, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class EvdreReport
    {
        public dynamic ColKeyRange { get; set; }
        public EvdreExpansionDefinition ExpansionDefinition { get; set; } = new EvdreExpansionDefinition();
        public dynamic Formatting { get; set; }
        public dynamic LocationRange { get; set; }
        public dynamic OlapApplication { get; set; }
        public dynamic Options { get; set; }
        public dynamic RowKeyRange { get; set; }
    }
}
