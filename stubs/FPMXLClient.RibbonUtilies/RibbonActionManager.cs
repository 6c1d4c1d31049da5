// Stand-in for FPMXLClient.RibbonUtilies.RibbonActionManager, part of a library of the product that the repository does not hold.
// It keeps the ribbon that the host handed to Connect.RibbonOnLoad and the pressed state of the toggle buttons;
// a state change invalidates the control through that ribbon so that the host asks for it again.
using System;
using System.Collections.Generic;

namespace FPMXLClient.RibbonUtilies
{
    public partial class RibbonActionManager
    {
        public static global::Microsoft.Office.Core.IRibbonUI RibbonUI { get; set; }
        public static Dictionary<string, bool> MapRibbonButtonToggledStates { get; } = new Dictionary<string, bool>();

        public static bool GetPressed(string id) => id != null && MapRibbonButtonToggledStates.TryGetValue(id, out var pressed) && pressed;

        public static void SetPressed(string id, bool pressed)
        {
            if (id == null) return;
            MapRibbonButtonToggledStates[id] = pressed;
            RibbonUI?.InvalidateControl(id);
        }
    }
}
