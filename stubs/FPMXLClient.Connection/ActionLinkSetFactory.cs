// Stand-in for FPMXLClient.Connection.ActionLinkSetFactory, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class ActionLinkSetFactory
    {
        // A set of the action links given (one or an array).
        public static dynamic BuildActionLinkSet(object arg0) => new global::FPMXLClient.Common.ActionLinkSet
        {
            ActionLink = arg0 is ActionLink single ? new System.Collections.Generic.List<ActionLink> { single } : new System.Collections.Generic.List<ActionLink>((arg0 as System.Collections.Generic.IEnumerable<ActionLink>) ?? new ActionLink[0]),
        };
        public static dynamic BuildActionLinkSetForQuickLinks(object arg0, object arg1, string actionType, string methodToInvoke, object listMembers) => default;
    }
}
