// Stand-in for FPMXLClient.BPCProxy.Common.CustomApplicationMessages, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.BPCProxy.Common
{
    public partial class CustomApplicationMessages
    {
        public static dynamic WrapException(object comEx) => default;
    }
}
