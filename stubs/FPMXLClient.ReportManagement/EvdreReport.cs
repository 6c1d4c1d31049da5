// Stand-in for FPMXLClient.ReportManagement.EvdreReport, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class EvdreReport
    {
        public dynamic ColKeyRange { get; set; }
        public EvdreExpansionDefinition ExpansionDefinition { get; set; } = new EvdreExpansionDefinition();
        public dynamic Formatting { get; set; }
        public dynamic LocationRange { get; set; }
        public dynamic OlapApplication { get; set; }
        public dynamic Options { get; set; }
        public dynamic RowKeyRange { get; set; }
        // The data range of an EVDRE lies on the rows of its row keys and the columns of its column keys.
        public bool IsCellInsideDataRange(global::Microsoft.Office.Interop.Excel.Range cell) =>
            cell != null && RowKeyRange is global::Microsoft.Office.Interop.Excel.Range rows && ColKeyRange is global::Microsoft.Office.Interop.Excel.Range columns
            && cell.Row >= rows.Row && cell.Row < rows.Row + rows.Rows.Count && cell.Column >= columns.Column && cell.Column < columns.Column + columns.Columns.Count;
    }
}
