// Stand-in for FPMXLClient.Connection.ActionLinkSetFactory, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class ActionLinkSetFactory
    {
        public static dynamic BuildActionLinkSet(object arg0) => default;
        public static dynamic BuildActionLinkSetForQuickLinks(object arg0, object arg1, string actionType, string methodToInvoke, object listMembers) => default;
    }
}
