// Stand-in for FPMXLClient.Books.Managers.EPMXLAutoFill, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Books.Managers
{
    public partial class EPMXLAutoFill
    {
        public EPMXLAutoFill(System.Collections.Generic.List<string> reportList, bool isDown, global::Microsoft.Office.Interop.Excel.Range sourceRange, bool copyAllInReportArea) {  }
        public dynamic IsDown { get; set; }
        public dynamic ReportList { get; set; }
        public bool ReportListEqualsToList(object reportList) => default;
    }
}
