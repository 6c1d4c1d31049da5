// Stand-in for FPMXLClient.Common.AutoUpdateState, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses. NoUpdateAvailable is the other name that src/ gives NoUpdate (no update to install).
using System;

namespace FPMXLClient.Common
{
    public enum AutoUpdateState
    {
        AUSUCCESS,
        NoUpdate,
        NoUpdateAvailable = NoUpdate,
        UpdateRefused,
        Updating,
    }
}
