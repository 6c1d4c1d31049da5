// Stand-in for FPMXLClient.Connection.ActionLinkFactory, part of a library of the product that the repository does not hold.
// Builds an action link: the action the server knows by that id, of that kind, on a model of an environment; the action-link
// class named after the action (FPMXLClient.Executors.Actions.<Action>ActionLink) when there is one.
using System;
using System.Linq;

namespace FPMXLClient.Connection
{
    public partial class ActionLinkFactory
    {
        public static dynamic BuildActionLink(string arg0, bool arg1, object arg2, object arg3, object arg4)
        {
            var type = typeof(ActionLink).Assembly.GetType("FPMXLClient.Executors.Actions." + arg0 + "ActionLink");
            var actionLink = type != null && typeof(ActionLink).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null
                ? (ActionLink)Activator.CreateInstance(type)
                : new ActionLink();
            actionLink.Name = arg0;
            actionLink.IsLaunched = arg1;
            actionLink.ActionLinkType = arg2;
            actionLink.Appset = arg3 as string;
            actionLink.Context = actionLink.ActionContext = new global::FPMXLClient.Actions.Data.Proxy.ActionContext { Cube = arg4 as string };
            return actionLink;
        }
    }
}
