// Stand-in for FPMXLClient.Custom_Actions.BPC.ExcelReportCleaner, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Custom_Actions.BPC
{
    public partial class ExcelReportCleaner
    {
        public ExcelReportCleaner(global::Microsoft.Office.Interop.Excel.Worksheet reportWorkSheet) {  }
        public void SmartClearForReportDeletion(global::FPMXLClient.ReportManagement.IDynamicReport report, bool arg1, object arg2) { }
    }
}
