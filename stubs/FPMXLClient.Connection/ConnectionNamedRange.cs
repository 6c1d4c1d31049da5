// Stand-in for FPMXLClient.Connection.ConnectionNamedRange, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class ConnectionNamedRange
    {
        public ConnectionNamedRange(global::Microsoft.Office.Interop.Excel.Worksheet activeSheet) {  }
        public void EraseFromSheet() { }
    }
}
