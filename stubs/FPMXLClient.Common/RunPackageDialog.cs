// Stand-in for FPMXLClient.Common.RunPackageDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class RunPackageDialog : System.Windows.Forms.Form
    {
        public RunPackageDialog(object arg0, object pACKAGE_LOG) {  }
        public bool CanCancelAnyUserPackage { get; set; }
        public bool CanCancelUserPackage { get; set; }
        public bool CanDeleteAnyUserPackage { get; set; }
        public bool CanDownload { get; set; }
        public bool CanManageAdminPackage { get; set; }
        public bool CanUpload { get; set; }
    }
}
