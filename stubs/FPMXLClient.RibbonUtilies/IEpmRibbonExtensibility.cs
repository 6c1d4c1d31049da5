// Stand-in for FPMXLClient.RibbonUtilies.IEpmRibbonExtensibility, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.RibbonUtilies
{
    public partial interface IEpmRibbonExtensibility
    {
        void RibbonOnAction(global::Microsoft.Office.Core.IRibbonControl ribbonControl);
        void RibbonOnActionToggle(global::Microsoft.Office.Core.IRibbonControl ribbonControl, bool isPressed);
    }
}
