// Stand-in for FPMXLClient.RibbonUtilies.RibbonActionManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.RibbonUtilies
{
    public partial class RibbonActionManager
    {
        public static bool GetPressed(object cHANGE_INPUT_MODE) => default;
        public static void SetPressed(string id, object isDataEntryEnabled) { }
        public static dynamic RibbonUI { get; set; }
        public static dynamic MapRibbonButtonToggledStates { get; set; } = new System.Collections.Generic.Dictionary<object, object>();
    }
}
