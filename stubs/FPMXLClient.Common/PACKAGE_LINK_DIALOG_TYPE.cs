// Stand-in for FPMXLClient.Common.PACKAGE_LINK_DIALOG_TYPE, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class PACKAGE_LINK_DIALOG_TYPE
    {
        public static dynamic ORGANIZE { get; set; }
        public static dynamic RUN { get; set; }
    }
}
