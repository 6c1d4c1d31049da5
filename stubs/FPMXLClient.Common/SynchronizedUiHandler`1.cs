// Stand-in for FPMXLClient.Common.SynchronizedUiHandler, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class SynchronizedUiHandler<T>
    {
        public SynchronizedUiHandler(object arg0, System.Delegate currentViewManager_CurrentViewMemberInfoChanged) {  }
        public dynamic Handler { get; set; }
    }
}
