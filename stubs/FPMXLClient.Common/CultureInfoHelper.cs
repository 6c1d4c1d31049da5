// Stand-in for FPMXLClient.Common.CultureInfoHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class CultureInfoHelper
    {
        public static void CheckCulture() { }
        // The culture of the system's regional settings, as it was when the add-in started (dates are written in it).
        public static System.Globalization.CultureInfo SystemCulture { get; } = System.Globalization.CultureInfo.CurrentCulture;
        // The cultures the add-in has resources for, by ISO code: the stand-in resources are in English only.
        public static System.Collections.Generic.Dictionary<string, System.Globalization.CultureInfo> AvailableCultureInfoList { get; set; } = new System.Collections.Generic.Dictionary<string, System.Globalization.CultureInfo> { { "en-US", new System.Globalization.CultureInfo("en-US") } };
    }
}
