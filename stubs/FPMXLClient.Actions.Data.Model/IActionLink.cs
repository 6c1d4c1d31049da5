// Stand-in for FPMXLClient.Actions.Data.Model.IActionLink of the product's action library (not in the
// repository): an action of a business-process-flow action-link set, with the context it runs in.
using System;
using System.Collections.Generic;

namespace FPMXLClient.Actions.Data.Model
{
    public partial interface IActionLink
    {
        dynamic ActionContext { get; }
        List<global::FPMXLClient.Common.ContextEntity> ActionContextEntities { get; }
        global::FPMXLClient.Connection.ActionLinkExecutor ActionLinkExecutor { get; }
        dynamic ActionLinkType { get; }
        string Appset { get; }
        ActionLinkDocumentType DocumentType { get; }
        dynamic IsLaunched { get; }
        dynamic Presentation { get; }
        IActionLink[] RelatedActionLinks { get; }
        Uri ActionUri { get; }
        bool UseGetMethod { get; }
        dynamic Parameters { get; }
    }
}
