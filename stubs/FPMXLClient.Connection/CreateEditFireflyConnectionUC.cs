// Stand-in for FPMXLClient.Connection.CreateEditFireflyConnectionUC, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class CreateEditFireflyConnectionUC : global::FPMXLClient.Connection.Extensibility.ConnectionEditorUserControl
    {
        public CreateEditFireflyConnectionUC(System.Windows.Forms.Form parent, object sAPBW) {  }
    }
}
