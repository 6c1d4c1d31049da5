// Stand-in for FPMXLClient.Common.UserPreferenceAutoHideMessageBox, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class UserPreferenceAutoHideMessageBox
    {
        public UserPreferenceAutoHideMessageBox(object disaggregationWarningMessage, object disaggregationWindowTitle, object arg2, object setHideDisaggregationWarning) {  }
        public dynamic ButtonCancelText { get; set; }
        public dynamic ButtonOkText { get; set; }
        public bool CancelVisible { get; set; }
        public dynamic DontShowAgain { get; set; }
    }
}
