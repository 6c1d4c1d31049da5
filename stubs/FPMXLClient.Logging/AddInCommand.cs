// Stand-in for FPMXLClient.Logging.AddInCommand, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Logging
{
    public partial class AddInCommand
    {
        public dynamic AddInHide { get; set; }
        public global::FPMXLClient.AddInState.AddInState AddInRequirements { get; set; }
        public global::FPMXLClient.AddInState.AddInState AddInVisibility { get; set; }
        public System.Collections.Generic.List<global::FPMXLClient.AddInState.BpcTasks> BpcRequirements { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.AddInState.BpcTasks>();
        public string ControlId { get; set; }
        public static dynamic CurrentState { get; set; }
        public bool Enabled { get; set; }
        public bool FuncAddInRequirements() => default;
        public bool FuncAddInVisibility() => default;
        public string Id { get; set; }
        public bool RequiresInvalidate { get; set; }
        public bool RequiresNotifyAddInCommandStateChanged { get; set; }
        public bool SatisfyAddInHide { get; set; }
        public bool SatisfyAddInRequirements { get; set; }
        public bool SatisfyAddInVisibility { get; set; }
        public bool SatisfyBpcRequirements { get; set; }
        public bool UserPreferenceDisplay { get; set; }
        public bool Visible { get; set; }
    }
}
