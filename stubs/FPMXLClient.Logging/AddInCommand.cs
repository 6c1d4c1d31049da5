// Stand-in for FPMXLClient.Logging.AddInCommand of the product's ribbon library (not in the repository): a
// command of the ribbon with the add-in states, BPC tasks and user preference that enable and show it.
// AddInCommandManager (src/AddInState) evaluates the Satisfy* flags when the add-in's state changes.
using System;
using System.Collections.Generic;
using FPMXLClient.AddInState;

namespace FPMXLClient.Logging
{
    public partial class AddInCommand
    {
        public AddInCommand(string controlId)
        {
            ControlId = controlId;
            Id = controlId;
            SatisfyBpcRequirements = true;
            SatisfyAddInVisibility = true;
            UserPreferenceDisplay = true;
        }

        /// <summary>The state of the add-in that every command is checked against.</summary>
        public static AddInState.AddInState CurrentState { get; set; }

        public string ControlId { get; set; }

        public string Id { get; set; }

        public AddInState.AddInState AddInRequirements { get; set; }

        public AddInState.AddInState AddInVisibility { get; set; }

        public AddInState.AddInState AddInHide { get; set; }

        public List<BpcTasks> BpcRequirements { get; set; }

        public Func<bool> FuncAddInRequirements { get; set; }

        public Func<bool> FuncAddInVisibility { get; set; }

        public bool SatisfyAddInRequirements { get; set; }

        public bool SatisfyBpcRequirements { get; set; }

        public bool SatisfyAddInVisibility { get; set; }

        public bool SatisfyAddInHide { get; set; }

        public bool UserPreferenceDisplay { get; set; }

        public bool RequiresInvalidate { get; set; }

        public bool RequiresNotifyAddInCommandStateChanged { get; set; }

        public bool Enabled
        {
            get { return SatisfyAddInRequirements && SatisfyBpcRequirements; }
        }

        public bool Visible
        {
            get { return SatisfyAddInVisibility && !SatisfyAddInHide && UserPreferenceDisplay; }
        }
    }
}
