// Stand-in for FPMXLClient.Logging.AddInCommand, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Logging
{
    public partial class AddInCommand
    {
        public AddInCommand(string controlId) {  }
        public dynamic AddInHide { get; set; }
        public dynamic AddInRequirements { get; set; }
        public dynamic AddInVisibility { get; set; }
        public dynamic BpcRequirements { get; set; }
        public string ControlId { get; set; }
        public static dynamic CurrentState { get; set; }
        public bool Enabled { get; set; }
        public Func<bool> FuncAddInRequirements { get; set; }
        public Func<bool> FuncAddInVisibility { get; set; }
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
