// Stand-in for FPMXLClient.Common.DrillThroughConnectionInfo, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class DrillThroughConnectionInfo
    {
        private readonly System.Collections.Generic.Dictionary<string, string> _values = new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);

        public DrillThroughConnectionInfo() {  }
        public void Add(string arg0, object connection) { _values[arg0] = connection as string; }
        public bool TryGetValue(string arg0, out string connectionType) => _values.TryGetValue(arg0, out connectionType);
        // The value kept under that key; null when there is none.
        public dynamic this[string index] => index != null && _values.TryGetValue(index, out var value) ? value : null;
    }
}
