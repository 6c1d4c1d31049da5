// Stand-in for FPMXLClient.Common.IWorkstatusDimensionsProvider, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial interface IWorkstatusDimensionsProvider
    {
        EpmTuple BuildWorkstatusTuple(global::FPMXLClient.OlapUtilities.OlapApplication olapApp, System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> lstMembers);
        object DefaultOlapApplication { get; }
        bool HasWorkstatus { get; }
        dynamic WorkstatusCache { get; }
    }
}
