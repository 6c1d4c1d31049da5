// Stand-in for FPMXLClient.Custom_Actions.EV.CustomMemberExportWizardForm, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Custom_Actions.EV
{
    public partial class CustomMemberExportWizardForm : System.Windows.Forms.Form
    {
        public CustomMemberExportWizardForm() {  }
    }
}
