// Stand-in for FPMXLClient.UILayer.Forms.NamedSetViewerForm, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Forms
{
    public partial class NamedSetViewerForm : System.Windows.Forms.Form
    {
        public NamedSetViewerForm() {  }
        public void Init(object namedSet, object arg1, object activeApplication) { }
    }
}
