// Stand-in for FPMXLClient.Common.WorkstatusTuple, part of a library of the product that the repository does not hold.
// The context of a work status: the member id of each work status dimension of a tuple.
using System;
using System.Collections.Generic;

namespace FPMXLClient.Common
{
    public partial class WorkstatusTuple
    {
        public IDictionary<string, string> Members { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static dynamic FromTuple(global::FPMXLClient.OlapUtilities.OlapApplication oApp, IWorkstatusDimensionsProvider provider, EpmTuple belTuple, bool arg3)
        {
            var tuple = new WorkstatusTuple();
            foreach (var member in belTuple)
                tuple.Members[(string)member.Dimension.ID] = member.Code;
            return tuple;
        }
    }
}
