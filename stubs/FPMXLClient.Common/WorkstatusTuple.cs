// Stand-in for FPMXLClient.Common.WorkstatusTuple, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class WorkstatusTuple
    {
        public static dynamic FromTuple(global::FPMXLClient.OlapUtilities.OlapApplication oApp, IWorkstatusDimensionsProvider provider, EpmTuple belTuple, bool arg3) => default;
    }
}
