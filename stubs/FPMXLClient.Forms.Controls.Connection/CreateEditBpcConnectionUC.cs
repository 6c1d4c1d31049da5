// Stand-in for FPMXLClient.Forms.Controls.Connection.CreateEditBpcConnectionUC, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Forms.Controls.Connection
{
    public partial class CreateEditBpcConnectionUC : global::FPMXLClient.Connection.Extensibility.ConnectionEditorUserControl
    {
        public CreateEditBpcConnectionUC(System.Windows.Forms.Form parent, object bPC10MS) {  }
        public global::FPMXLClient.Common.ConnectionDescriptor PartialConnectionDescriptor { get; set; }
    }
}
