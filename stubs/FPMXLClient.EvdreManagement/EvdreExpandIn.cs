// Stand-in for FPMXLClient.EvdreManagement.EvdreExpandIn, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.EvdreManagement
{
    public partial class EvdreExpandIn
    {
        public static dynamic COL { get; set; }
        public static dynamic ROW { get; set; }
    }
}
