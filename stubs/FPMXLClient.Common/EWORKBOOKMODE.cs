// Stand-in for FPMXLClient.Common.EWORKBOOKMODE, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class EWORKBOOKMODE
    {
        public static dynamic EXCLUSIVE { get; set; }
        public static dynamic SHEET { get; set; }
    }
}
