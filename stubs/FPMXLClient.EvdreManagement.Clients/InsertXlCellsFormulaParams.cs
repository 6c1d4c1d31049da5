// Stand-in for FPMXLClient.EvdreManagement.Clients.InsertXlCellsFormulaParams, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.EvdreManagement.Clients
{
    public partial class InsertXlCellsFormulaParams
    {
        public InsertXlCellsFormulaParams(System.Collections.Generic.List<string> reportList, string dimension, bool before, global::Microsoft.Office.Interop.Excel.Range xlRange) {  }
        public dynamic Holder { get; set; }
        public dynamic IsBefore { get; set; }
        public dynamic ReportList { get; set; }
        public bool ReportListEqualsToList(object reportList) => default;
    }
}
