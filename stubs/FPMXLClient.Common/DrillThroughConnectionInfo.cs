// Stand-in for FPMXLClient.Common.DrillThroughConnectionInfo, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class DrillThroughConnectionInfo
    {
        public DrillThroughConnectionInfo() {  }
        public void Add(string arg0, object connection) { }
        public bool TryGetValue(string arg0, out string connectionType) { connectionType = default; return default; }
        public dynamic this[string index] => default;
    }
}
