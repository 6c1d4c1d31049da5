// Stand-in for FPMXLClient.Connection.ActionLink, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class ActionLink : global::FPMXLClient.Actions.Data.Model.IActionLink
    {
        public void AddPresentation(object journals_ActionLinkName, object journals_ActionLinkDescription) { }
        public dynamic Context { get; set; }
        public System.Collections.Generic.List<global::FPMXLClient.BPCProxy.ActionableElement> RelActionLink { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.BPCProxy.ActionableElement>();
        public int RelatedActionLinksCount { get; set; }
        public dynamic ActionContext { get; set; }
        public System.Collections.Generic.List<global::FPMXLClient.Common.ContextEntity> ActionContextEntities { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.Common.ContextEntity>();
        public ActionLinkExecutor ActionLinkExecutor { get; set; }
        public dynamic ActionLinkType { get; set; }
        public string Appset { get; set; }
        public global::FPMXLClient.Actions.Data.Model.ActionLinkDocumentType DocumentType { get; set; }
        public dynamic IsLaunched { get; set; }
        public dynamic Presentation { get; set; }
        public global::FPMXLClient.Actions.Data.Model.IActionLink[] RelatedActionLinks { get; set; }
        public Uri ActionUri { get; set; }
        public bool UseGetMethod { get; set; }
        public dynamic Parameters { get; set; }
    }
}
