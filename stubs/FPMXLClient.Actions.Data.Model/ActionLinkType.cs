// Stand-in for FPMXLClient.Actions.Data.Model.ActionLinkType, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses: the kinds of action link, the values of FPMXLClient.Actions.Data.Proxy.ActionLinkType that the
// action links carry.
using System;

namespace FPMXLClient.Actions.Data.Model
{
    public partial class ActionLinkType
    {
        public static dynamic DELEGATED_ACTION => global::FPMXLClient.Actions.Data.Proxy.ActionLinkType.DELEGATED_ACTION;
        public static dynamic ExecuteCustomActions => global::FPMXLClient.Actions.Data.Proxy.ActionLinkType.ExecuteCustomActions;
        public static dynamic GoTo => global::FPMXLClient.Actions.Data.Proxy.ActionLinkType.GoTo;
        public static dynamic INTERNAL => global::FPMXLClient.Actions.Data.Proxy.ActionLinkType.INTERNAL;
        public static dynamic OfficeTargetActionLink => global::FPMXLClient.Actions.Data.Proxy.ActionLinkType.OfficeTargetActionLink;
        public static dynamic OnNewData => global::FPMXLClient.Actions.Data.Proxy.ActionLinkType.OnNewData;
        public static dynamic Run => global::FPMXLClient.Actions.Data.Proxy.ActionLinkType.Run;
        public static dynamic Static => global::FPMXLClient.Actions.Data.Proxy.ActionLinkType.Static;
        public static dynamic subsequentAssignment => global::FPMXLClient.Actions.Data.Proxy.ActionLinkType.subsequentAssignment;
        public static dynamic TARGET => global::FPMXLClient.Actions.Data.Proxy.ActionLinkType.TARGET;
        public static dynamic WorkflowActivityAction => global::FPMXLClient.Actions.Data.Proxy.ActionLinkType.WorkflowActivityAction;
    }
}
