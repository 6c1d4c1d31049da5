// Stand-in for FPMXLClient.ActionResources.Windows.ViewModels.VbaCallerType, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ActionResources.Windows.ViewModels
{
    public enum VbaCallerType
    {
        AfterExpand,
        AfterRefresh,
        BeforeExpand,
        BeforeRefresh,
    }
}
