// Stand-in for FPMXLClient.EvdreManagement.Data.TupleDataValueCache, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.EvdreManagement.Data
{
    public partial class TupleDataValueCache
    {
        private readonly System.Collections.Generic.Dictionary<global::FPMXLClient.Common.EpmTuple, global::FPMXLClient.Common.DataValue> _values = new System.Collections.Generic.Dictionary<global::FPMXLClient.Common.EpmTuple, global::FPMXLClient.Common.DataValue>();
        public global::FPMXLClient.Common.DataValue this[global::FPMXLClient.Common.EpmTuple index]
        {
            get { global::FPMXLClient.Common.DataValue value; return index != null && _values.TryGetValue(index, out value) ? value : null; }
            set { _values[index] = value; }
        }
    }
}
