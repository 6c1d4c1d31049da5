// Stand-in for FPMXLClient.Common.CultureInfoHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class CultureInfoHelper
    {
        public static void CheckCulture() { }
        public static dynamic SystemCulture { get; set; }
        // The cultures the add-in has resources for, by ISO code: the stand-in resources are in English only.
        public static System.Collections.Generic.Dictionary<string, System.Globalization.CultureInfo> AvailableCultureInfoList { get; set; } = new System.Collections.Generic.Dictionary<string, System.Globalization.CultureInfo> { { "en-US", new System.Globalization.CultureInfo("en-US") } };
    }
}
