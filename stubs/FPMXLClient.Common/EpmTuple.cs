// Stand-in for FPMXLClient.Common.EpmTuple, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class EpmTuple
    {
        public global::FPMXLClient.OlapUtilities.Member Find(System.Action<dynamic> arg0) => default;
        public object FirstOrDefault(System.Action<dynamic> arg0) => default;
        public dynamic this[object index] => default;
    }
}
