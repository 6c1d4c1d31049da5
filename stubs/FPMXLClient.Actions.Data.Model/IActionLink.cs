// Stand-in for FPMXLClient.Actions.Data.Model.IActionLink, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Actions.Data.Model
{
    public partial interface IActionLink
    {
        dynamic ActionContext { get; }
        System.Collections.Generic.List<global::FPMXLClient.Common.ContextEntity> ActionContextEntities { get; }
        object ActionLinkExecutor { get; }
        dynamic ActionLinkType { get; }
        string Appset { get; }
        ActionLinkDocumentType DocumentType { get; }
        dynamic IsLaunched { get; }
        dynamic Presentation { get; }
        System.Collections.Generic.List<IActionLink> RelatedActionLinks { get; }
    }
}
