// Stand-in for FPMXLClient.Connection.ActionLink, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class ActionLink
    {
        public void AddPresentation(object journals_ActionLinkName, object journals_ActionLinkDescription) { }
        public static dynamic Appset { get; set; }
        public dynamic Context { get; set; }
        public System.Collections.Generic.List<global::FPMXLClient.BPCProxy.ActionableElement> RelActionLink { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.BPCProxy.ActionableElement>();
        public int RelatedActionLinksCount { get; set; }
        public static dynamic UseGetMethod { get; set; }
        public enum ActionUri { AbsoluteUri }
        public enum ActionContext { Cube, GetMemberFromDimension }
        public enum RelatedActionLinks { Length, OfType }
        public enum Parameters { BPC10FilePath }
    }
}
