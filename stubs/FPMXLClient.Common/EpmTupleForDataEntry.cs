// Stand-in for FPMXLClient.Common.EpmTupleForDataEntry, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class EpmTupleForDataEntry
    {
        public dynamic Column { get; set; }
        public dynamic Row { get; set; }
    }
}
