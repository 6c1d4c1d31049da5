// Stand-in for FPMXLClient.Common.ActionLinkSet, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; the set is read from its XML and turned into model action links in ActionLinkSet.xml.cs.
using System;

namespace FPMXLClient.Common
{
    public partial class ActionLinkSet
    {
        public System.Collections.Generic.List<global::FPMXLClient.Connection.ActionLink> ActionLink { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.Connection.ActionLink>();
        public global::FPMXLClient.Actions.Data.Model.Property[] Properties { get; set; }
        public bool ShowBPFSidePanel { get; set; }
    }
}
