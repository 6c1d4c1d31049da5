// Stand-in for FPMXLClient.UILayer.Forms.BaseFormWizard, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Forms
{
    public partial class BaseFormWizard : System.Windows.Forms.Form
    {
        public BaseFormWizard() {  }
        protected virtual void BeforeSelectNextControl() { }
        protected virtual void DoProcess() { }
    }
}
