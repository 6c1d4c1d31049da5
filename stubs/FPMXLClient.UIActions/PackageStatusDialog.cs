// Stand-in for FPMXLClient.UIActions.PackageStatusDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UIActions
{
    public partial class PackageStatusDialog : System.Windows.Forms.Form
    {
        public PackageStatusDialog(bool isLink) {  }
        public bool CanCancelAnyUserPackage { get; set; }
        public bool CanCancelUserPackage { get; set; }
        public bool CanDeleteAnyUserPackage { get; set; }
    }
}
