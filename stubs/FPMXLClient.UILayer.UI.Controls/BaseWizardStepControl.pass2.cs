// Stand-in for FPMXLClient.UILayer.UI.Controls.BaseWizardStepControl, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.UI.Controls
{
    public partial class BaseWizardStepControl
    {
        public void RaiseWizardStepStateChangedEvent(bool hasAtLeastOneConnOfccSelected) { }
    }
}
