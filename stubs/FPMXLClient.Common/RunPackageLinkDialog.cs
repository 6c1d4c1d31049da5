// Stand-in for FPMXLClient.Common.RunPackageLinkDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class RunPackageLinkDialog : System.Windows.Forms.Form
    {
        public RunPackageLinkDialog(object rUN) {  }
        public dynamic CanAddPackage { get; set; }
        public bool CanCancelAnyUserPackage { get; set; }
        public dynamic CanCancelUserPackage { get; set; }
        public bool CanDeleteAnyUserPackage { get; set; }
    }
}
