// Stand-in for FPMXLClient.ReportManagement.Migration.ValidationDataInfo, part of a library of the product that the repository does not hold:
// what a transformation file is validated with, the data file of the server chosen for it (none: the file alone).
using System;

namespace FPMXLClient.ReportManagement.Migration
{
    public partial class ValidationDataInfo
    {
        public ValidationDataInfo() {  }
        public global::FPMXLClient.Common.BPC10FilePath DataFile { get; set; }
    }
}
