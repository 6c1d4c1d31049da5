// Stand-in for FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewMemberInfoChangedEventArgs, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities.CurrentViewUtilities
{
    public partial class CurrentViewMemberInfoChangedEventArgs
    {
        public dynamic Dimension { get; set; }
    }
}
