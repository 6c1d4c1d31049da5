// Stand-in for FPMXLClient.DataManager.Common.FILE_BROWSER_CATEGORY, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.DataManager.Common
{
    public partial class FILE_BROWSER_CATEGORY
    {
        public static dynamic LOCAL { get; set; }
        public static dynamic SERVER { get; set; }
    }
}
