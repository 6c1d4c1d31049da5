// Stand-in for FPMXLClient.Common.PACKAGE_DIALOG_TYPE, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public enum PACKAGE_DIALOG_TYPE
    {
        PACKAGE_LOG,
        PACKAGE_ORGANIZE_LOG,
    }
}
