// Stand-in for FPMXLClient.UILayer.Forms.BaseFormWizard, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Forms
{
    public partial class BaseFormWizard
    {
        public dynamic _controlList { get; set; }
        public dynamic _currentControlIndex { get; set; }
        public void Initialize(System.Collections.Generic.List<global::FPMXLClient.UILayer.UI.Controls.BaseWizardStepControl> controlList) { }
        public dynamic pictureBoxWizard { get; set; }
    }
}
