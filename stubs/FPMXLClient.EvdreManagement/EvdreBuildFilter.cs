// Stand-in for FPMXLClient.EvdreManagement.EvdreBuildFilter, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.EvdreManagement
{
    public partial class EvdreBuildFilter
    {
        public string Filter { get; set; }
        public void Initialize(global::FPMXLClient.ReportManagement.EvdreExpansionBaseElement expElement) { }
    }
}
