// Stand-in for FPMXLClient.ReportManagement.Cell, part of a library of the product that the repository does not hold.
// A cell of a sheet by its row and column (1-based), as src/ uses it.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class Cell
    {
        public Cell(object arg0, object currCol) { m_row = System.Convert.ToInt32(arg0); m_column = System.Convert.ToInt32(currCol); }
        public Cell(global::Microsoft.Office.Interop.Excel.Range target) { if (target != null) { m_row = target.Row; m_column = target.Column; } }
        public Cell() {  }
        public string GetAddress() => global::FPMXLClient.Common.RangeUtil.GetRangeDesc(m_row, m_column);
        public int GetCol() => m_column;
        public global::Microsoft.Office.Interop.Excel.Range GetRange(object workSheet) => IsValid() ? (workSheet as global::Microsoft.Office.Interop.Excel._Worksheet)?.get_Range(GetAddress()) : null;
        public int GetRow() => m_row;
        public bool IsValid() => m_row >= 1 && m_column >= 1;
        public int m_column { get; set; }
        public int m_row { get; set; }
        public static int MaxCols256() => default;
        public static int MaxRows65536() => default;
    }
}
