// Stand-in for FPMXLClient.Actions.Data.Model.ActionLinkType, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Actions.Data.Model
{
    public partial class ActionLinkType
    {
        public static dynamic DELEGATED_ACTION { get; set; }
        public static dynamic ExecuteCustomActions { get; set; }
        public static dynamic GoTo { get; set; }
        public static dynamic INTERNAL { get; set; }
        public static dynamic OfficeTargetActionLink { get; set; }
        public static dynamic OnNewData { get; set; }
        public static dynamic Run { get; set; }
        public static dynamic Static { get; set; }
        public static dynamic subsequentAssignment { get; set; }
        public static dynamic TARGET { get; set; }
        public static dynamic WorkflowActivityAction { get; set; }
    }
}
