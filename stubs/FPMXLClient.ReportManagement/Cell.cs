// Stand-in for FPMXLClient.ReportManagement.Cell, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class Cell
    {
        public Cell(object arg0, object currCol) { m_row = System.Convert.ToInt32(arg0); m_column = System.Convert.ToInt32(currCol); }
        public Cell(global::Microsoft.Office.Interop.Excel.Range target) {  }
        public Cell() {  }
        public string GetAddress() => default;
        public int GetCol() => m_column;
        public global::Microsoft.Office.Interop.Excel.Range GetRange(object workSheet) => default;
        public int GetRow() => m_row;
        public bool IsValid() => default;
        public int m_column { get; set; }
        public int m_row { get; set; }
        public static int MaxCols256() => default;
        public static int MaxRows65536() => default;
    }
}
