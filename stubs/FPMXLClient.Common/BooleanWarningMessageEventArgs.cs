// Stand-in for FPMXLClient.Common.BooleanWarningMessageEventArgs, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class BooleanWarningMessageEventArgs
    {
        public BooleanWarningMessageEventArgs(object warning, string message, object warningShowDoNotStoreFilters) {  }
        public dynamic Message { get; set; }
        public dynamic MessageType { get; set; }
        public dynamic Result { get; set; }
        public dynamic ShowAutoHideCheckBox { get; set; }
        public dynamic Title { get; set; }
    }
}
