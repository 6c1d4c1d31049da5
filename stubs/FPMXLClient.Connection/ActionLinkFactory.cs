// Stand-in for FPMXLClient.Connection.ActionLinkFactory, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class ActionLinkFactory
    {
        public static dynamic BuildActionLink(string arg0, bool arg1, object arg2, object arg3, object arg4) => default;
    }
}
