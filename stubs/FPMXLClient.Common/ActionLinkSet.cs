// Stand-in for FPMXLClient.Common.ActionLinkSet, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class ActionLinkSet
    {
        public System.Collections.Generic.List<global::FPMXLClient.Connection.ActionLink> ActionLink { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.Connection.ActionLink>();
        public static ActionLinkSet FromXml(string actionLinkSetXml) => default;
        public global::FPMXLClient.Actions.Data.Proxy.Property[] Properties { get; set; }
        public bool ShowBPFSidePanel { get; set; }
        public global::FPMXLClient.Actions.Data.Model.IActionLink[] ToModelActionLinks(object arg0) => new global::FPMXLClient.Actions.Data.Model.IActionLink[0];
    }
}
