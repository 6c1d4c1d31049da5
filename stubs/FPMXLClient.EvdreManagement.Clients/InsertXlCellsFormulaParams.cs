// Stand-in for FPMXLClient.EvdreManagement.Clients.InsertXlCellsFormulaParams, part of a library of the product that the repository does not hold.
// What an =EPMInsertCellsBeforeAfterBlock(reports, dimension, before, range) formula asks: at a layout the members of the
// dimension (Holder) whose ids the range's cells hold are put before (IsBefore) or after each block of the reports' axis
// that holds the dimension (DynamicReport.overrides.cs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace FPMXLClient.EvdreManagement.Clients
{
    public partial class InsertXlCellsFormulaParams
    {
        public InsertXlCellsFormulaParams(List<string> reportList, string dimension, bool before, global::Microsoft.Office.Interop.Excel.Range xlRange)
        {
            ReportList = reportList ?? new List<string>();
            Holder = dimension;
            IsBefore = before;
            Range = xlRange;
        }
        public string Holder { get; set; }
        public bool IsBefore { get; set; }
        public List<string> ReportList { get; set; }
        public global::Microsoft.Office.Interop.Excel.Range Range { get; }
        public bool ReportListEqualsToList(object reportList) =>
            reportList is IEnumerable<string> reports && ReportList.OrderBy(r => r).SequenceEqual(reports.OrderBy(r => r));
    }
}
