// Stand-in for FPMXLClient.UILayer.Ribbon.MultiLineAutoHideMessageBox, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Ribbon
{
    public partial class MultiLineAutoHideMessageBox
    {
        public MultiLineAutoHideMessageBox(object iDSE_ERR_TITLE_WARNING, object title, object message, object showAutoHideCheckBox) {  }
        public dynamic DontShowAgain { get; set; }
    }
}
