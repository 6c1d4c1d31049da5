// Stand-in for FPMXLClient.RibbonExtension.EpmRibbonXmlExtensibility, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.RibbonExtension
{
    public partial class EpmRibbonXmlExtensibility
    {
        public static string GetIsEnabledMacro(string id) => default;
        public static string GetOnActionMacro(string controlId) => default;
        public static string GetOnPressedMacro(string id) => default;
    }
}
