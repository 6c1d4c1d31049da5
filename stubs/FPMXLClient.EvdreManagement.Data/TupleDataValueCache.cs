// Stand-in for FPMXLClient.EvdreManagement.Data.TupleDataValueCache, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.EvdreManagement.Data
{
    public partial class TupleDataValueCache
    {
        public dynamic this[global::FPMXLClient.Common.EpmTuple index] => default;
    }
}
