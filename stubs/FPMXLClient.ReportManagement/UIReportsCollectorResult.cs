// Stand-in for FPMXLClient.ReportManagement.UIReportsCollectorResult, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class UIReportsCollectorResult
    {
        public dynamic DoCopy { get; set; }
        public string LocalFolderRequested { get; set; }
        public dynamic ReportLocation { get; set; }
    }
}
