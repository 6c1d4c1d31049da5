// Stand-in for FPMXLClient.ReportManagement.ReportDesc, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class ReportDesc
    {
        public string ReportIdent { get; set; }
        public dynamic ReportName { get; set; }
    }
}
