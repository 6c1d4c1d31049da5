// Stand-in for FPMXLClient.Common.RibbonGetPressedEvent, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public delegate bool RibbonGetPressedEvent(global::Microsoft.Office.Core.IRibbonControl ribbonControl);
}
