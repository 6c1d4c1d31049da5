// Stand-in for FPMXLClient.Connection.ActionLink, part of a library of the product that the repository does not hold.
// An action of an action-link set: its id, kind, environment, model and members (Context), parameters and executor.
using System;

namespace FPMXLClient.Connection
{
    public partial class ActionLink : global::FPMXLClient.Actions.Data.Model.IActionLink
    {
        // The action's id on the server (its name in an action-link set).
        public string Name { get; set; }
        public void AddPresentation(object journals_ActionLinkName, object journals_ActionLinkDescription) { Presentation = new global::FPMXLClient.Actions.Data.Model.Presentation { Name = new[] { journals_ActionLinkName as string }, Description = journals_ActionLinkDescription as string }; }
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
