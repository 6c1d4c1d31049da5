// Stand-in for FPMXLClient.ReportManagement.ReportManagementContext, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class ReportManagementContext
    {
        public static global::Microsoft.Office.Interop.Excel._Application ExcelApplication { get; set; }
        public static int ExcelVersion { get; set; }
    }
}
