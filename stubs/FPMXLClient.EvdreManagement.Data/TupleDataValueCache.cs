// Stand-in for FPMXLClient.EvdreManagement.Data.TupleDataValueCache, part of a library of the product that the repository does not hold.
// The values set on it by tuple; a tuple not set is read from the server (TupleDataValueCache.server.cs).
using System;

namespace FPMXLClient.EvdreManagement.Data
{
    public partial class TupleDataValueCache
    {
        private readonly System.Collections.Generic.Dictionary<global::FPMXLClient.Common.EpmTuple, global::FPMXLClient.Common.DataValue> _values = new System.Collections.Generic.Dictionary<global::FPMXLClient.Common.EpmTuple, global::FPMXLClient.Common.DataValue>();
        public global::FPMXLClient.Common.DataValue this[global::FPMXLClient.Common.EpmTuple index]
        {
            get { global::FPMXLClient.Common.DataValue value; return index != null && _values.TryGetValue(index, out value) ? value : Read(index); }
            set { _values[index] = value; }
        }
    }
}
