// Stand-in for FPMXLClient.Common.SmartArray, part of a library of the product that the repository does not hold.
// A grid of values of a fixed size, filled cell by cell, then written on a range of the sheet at once.
using System;

namespace FPMXLClient.Common
{
    public partial class SmartArray
    {
        private readonly object[,] _values;

        public SmartArray(int nbRows, int nbCols, object arg2) { NbRows = nbRows; NbCols = nbCols; _values = new object[Math.Max(nbRows, 0), Math.Max(nbCols, 0)]; }
        public void FillRange(global::Microsoft.Office.Interop.Excel.Range range) { if (range != null && _values.Length > 0) range.Value2 = _values; }
        public int NbCols { get; set; }
        public int NbRows { get; set; }
        public void SetValue(object arg0, int i, int j) { _values[i, j] = arg0; }
    }
}
