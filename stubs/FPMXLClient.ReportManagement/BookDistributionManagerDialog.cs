// Stand-in for FPMXLClient.ReportManagement.BookDistributionManagerDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class BookDistributionManagerDialog : System.Windows.Forms.Form
    {
        public BookDistributionManagerDialog() {  }
        public dynamic BookTemplate { get; set; }
        public void Initialize(object booksProcessConnection, object arg1, bool arg2, object bookTemplate) { }
        public bool IsSaveAsRequested { get; set; }
        public bool IsValid { get; set; }
    }
}
