// Stand-in for FPMXLClient.ReportManagement.SheetProtectionManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class SheetProtectionManager
    {
        public SheetProtectionManager(object sheet) {  }
        public void ProtectSheet() { }
        public void UnprotectSheet() { }
    }
}
