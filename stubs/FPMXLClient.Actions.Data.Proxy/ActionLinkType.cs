// Stand-in for FPMXLClient.Actions.Data.Proxy.ActionLinkType, part of a library of the product that the repository does
// not hold: the kind of an action link as the action service's proxy names it (the files that import only the proxy
// namespace, AddIn.LogonCommands.cs and TechnicalCategory.LinkFunctions.cs, name it bare). Members are the ones src/ names.
namespace FPMXLClient.Actions.Data.Proxy
{
    public enum ActionLinkType
    {
        Static,
        GoTo,
        Run,
        WorkflowActivityAction,
        ExecuteCustomActions,
        OnNewData,
        OfficeTargetActionLink,
        DELEGATED_ACTION,
        INTERNAL,
        TARGET,
        subsequentAssignment,
    }
}
