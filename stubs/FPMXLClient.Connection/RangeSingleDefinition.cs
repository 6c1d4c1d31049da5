// Stand-in for FPMXLClient.Connection.RangeSingleDefinition, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class RangeSingleDefinition
    {
        public dynamic BottomRight { get; set; }
        public global::Microsoft.Office.Interop.Excel.Range GetRange(global::Microsoft.Office.Interop.Excel._Worksheet currSheet) => default;
        public dynamic TopLeft { get; set; }
    }
}
