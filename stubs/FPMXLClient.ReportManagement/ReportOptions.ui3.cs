// Stand-in for FPMXLClient.ReportManagement.ReportOptions, part of a library of the product that the repository does not hold.
// This part holds the constructors: the options of a report are read from the options of its sheet.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class ReportOptions
    {
        public ReportOptions() { }
        public ReportOptions(SheetOptions sheetOptions) { SheetOptions = sheetOptions; }
    }
}
