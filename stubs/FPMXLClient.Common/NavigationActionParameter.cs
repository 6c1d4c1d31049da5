// Stand-in for FPMXLClient.Common.NavigationActionParameter, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class NavigationActionParameter
    {
        public NavigationActionParameter(object openSelector, global::FPMXLClient.ElementContainerViewModel elementContainerViewModel) {  }
        public NavigationActionParameter(object move, global::FPMXLClient.ElementContainerViewModel elementContainerViewModel, object top) {  }
        public dynamic ActionType { get; set; }
        public object Parameter { get; set; }
        public object Parameter2 { get; set; }
        public System.Nullable<int> TargetOrder { get; set; }
    }
}
