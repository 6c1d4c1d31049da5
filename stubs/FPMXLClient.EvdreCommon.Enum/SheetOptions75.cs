// Stand-in for FPMXLClient.EvdreCommon.Enum.SheetOptions75, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.EvdreCommon.Enum
{
    public partial class SheetOptions75
    {
        public SheetOptions75() {  }
        public bool ReadDataFromSheet(global::Microsoft.Office.Interop.Excel.Worksheet ws) => default;
        public void RemoveData(global::Microsoft.Office.Interop.Excel.Worksheet ws) { }
        public void SetUPSheetOptions(global::FPMXLClient.ReportManagement.SheetOptions sheetOptions) { }
    }
}
