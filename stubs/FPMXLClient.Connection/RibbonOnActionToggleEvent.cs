// Stand-in for FPMXLClient.Connection.RibbonOnActionToggleEvent, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public delegate void RibbonOnActionToggleEvent(global::Microsoft.Office.Core.IRibbonControl ribbonControl, bool isPressed);
}
