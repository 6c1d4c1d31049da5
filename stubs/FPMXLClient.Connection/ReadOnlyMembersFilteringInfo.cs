// Stand-in for FPMXLClient.Connection.ReadOnlyMembersFilteringInfo, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class ReadOnlyMembersFilteringInfo
    {
        public ReadOnlyMembersFilteringInfo(object arg0) {  }
    }
}
