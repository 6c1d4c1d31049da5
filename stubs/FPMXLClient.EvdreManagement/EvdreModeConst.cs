// Stand-in for FPMXLClient.EvdreManagement.EvdreModeConst, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.EvdreManagement
{
    public partial class EvdreModeConst
    {
        public static bool UseEvdreMode { get; set; }
    }
}
