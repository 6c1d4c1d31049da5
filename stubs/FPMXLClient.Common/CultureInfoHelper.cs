// Stand-in for FPMXLClient.Common.CultureInfoHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class CultureInfoHelper
    {
        public static void CheckCulture() { }
        public static dynamic SystemCulture { get; set; }
        public static dynamic AvailableCultureInfoList { get; set; } = new System.Collections.Generic.Dictionary<object, object>();
    }
}
