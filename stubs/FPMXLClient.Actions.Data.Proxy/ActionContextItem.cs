// Stand-in for FPMXLClient.Actions.Data.Proxy.ActionContextItem, part of a library of the product that the repository does not hold:
// a member of an action link's context as the proxy carries it; it is the context item that an action context holds
// (ActionContext.ContextItem), with its dimension, hierarchy and member.
using System;

namespace FPMXLClient.Actions.Data.Proxy
{
    public partial class ActionContextItem : global::FPMXLClient.ActionContextItem
    {
    }
}
