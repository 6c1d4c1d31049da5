// Stand-in for FPMXLClient.Report.HotShapeList, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Report
{
    public partial class HotShapeList
    {
        public static int Count { get; set; }
    }
}
