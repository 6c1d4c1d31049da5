// Stand-in for FPMXLClient.ReportManagement.ReportOptions, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class ReportOptions
    {
        public dynamic PriorityToRowsForLocalMembers { get; set; }
        public SheetOptions SheetOptions { get; set; }
        public bool TotalAtTheLeft { get; set; }
        public bool TotalsAtTheTop { get; set; }
    }
}
