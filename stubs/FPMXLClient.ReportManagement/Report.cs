// Stand-in for FPMXLClient.ReportManagement.Report, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class Report
    {
        public virtual bool IsOnReport(global::Microsoft.Office.Interop.Excel.Range range) => false;
    }
}
