// Stand-in for FPMXLClient.Executors.Actions.OpenTemplateActionLink, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Executors.Actions
{
    public partial class OpenTemplateActionLink : global::FPMXLClient.Connection.ActionLink<OpenTemplateAction, OpenTemplateActionParameters, global::FPMXLClient.OlapUtilities.ActionContext<global::FPMXLClient.ActionContextItem>, global::FPMXLClient.ActionContextItem, global::FPMXLClient.Actions.Data.Model.Presentation>
    {
    }
}
