// Stand-in for FPMXLClient.Connection.CellBasedFunctionStatusNamedRange, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class CellBasedFunctionStatusNamedRange
    {
        public CellBasedFunctionStatusNamedRange(global::Microsoft.Office.Interop.Excel._Worksheet worksheet) {  }
        public bool? HasCacheFunctions { get; set; }
        public bool? HasEVDREFunctions { get; set; }
        public bool? HasEVFunctions { get; set; }
        public void Save() { }
    }
}
