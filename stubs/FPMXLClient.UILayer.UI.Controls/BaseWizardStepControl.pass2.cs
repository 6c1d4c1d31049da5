// Stand-in for FPMXLClient.UILayer.UI.Controls.BaseWizardStepControl, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; the step's state is kept for the wizard form (BaseFormWizard) that shows it.
using System;

namespace FPMXLClient.UILayer.UI.Controls
{
    public partial class BaseWizardStepControl
    {
        // Whether the step lets the wizard go on; the last value a step raised.
        internal bool StepCompleted { get; private set; } = true;
        internal event EventHandler WizardStepStateChanged;

        public void RaiseWizardStepStateChangedEvent(bool hasAtLeastOneConnOfccSelected)
        {
            StepCompleted = hasAtLeastOneConnOfccSelected;
            WizardStepStateChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
