// Stand-in for FPMXLClient.UILayer.CustomMembers.Controls.CustomMemberImportStepCheckValidity, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.CustomMembers.Controls
{
    public partial class CustomMemberImportStepCheckValidity : global::FPMXLClient.UILayer.UI.Controls.BaseWizardStepControl
    {
        public CustomMemberImportStepCheckValidity(ref global::FPMXLClient.UILayer.CustomMembers.CustomMemberImportExportManager customMemberImportManager) {  }
    }
}
