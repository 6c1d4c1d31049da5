// Stand-in for FPMXLClient.Office.AutomaticWritting.AutomaticWritting, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office.AutomaticWritting
{
    public partial class AutomaticWritting
    {
        public bool ApplyAutomaticWritting(global::Microsoft.Office.Interop.Excel.Range target, global::FPMXLClient.ReportManagement.IDynamicReport report, global::Microsoft.Office.Interop.Excel._Worksheet worksheet) => default;
    }
}
