// Stand-in for FPMXLClient.EvdreCommon.EvdreExpander, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.EvdreCommon
{
    public partial class EvdreExpander
    {
        public EvdreExpander(global::Microsoft.Office.Interop.Excel.Application application, global::Microsoft.Office.Interop.Excel.Workbook arg1) {  }
        public void CalculateWorkbook() { }
    }
}
