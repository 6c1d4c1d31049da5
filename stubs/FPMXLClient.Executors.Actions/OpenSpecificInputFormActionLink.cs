// Stand-in for FPMXLClient.Executors.Actions.OpenSpecificInputFormActionLink, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Executors.Actions
{
    public partial class OpenSpecificInputFormActionLink : global::FPMXLClient.Connection.ActionLink<OpenSpecificInputFormAction, OpenSpecificInputFormActionParameters, global::FPMXLClient.OlapUtilities.ActionContext<global::FPMXLClient.ActionContextItem>, global::FPMXLClient.ActionContextItem, global::FPMXLClient.Actions.Data.Model.Presentation>
    {
    }
}
