// Stand-in for FPMXLClient.Annotations.UDFHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Annotations
{
    public partial class UDFHelper
    {
        public static void RegisterAll(object arg0) { }
    }
}
