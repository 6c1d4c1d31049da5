// Stand-in for FPMXLClient.OlapUtilities.ProviderAbstraction.SheetAndWorkbookOptionsDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities.ProviderAbstraction
{
    public partial class SheetAndWorkbookOptionsDialog : System.Windows.Forms.Form
    {
        public SheetAndWorkbookOptionsDialog(global::FPMXLClient.Office.DocumentConnectionDesc workbookInfo, global::FPMXLClient.ReportManagement.SheetOptions sheetOptions, global::FPMXLClient.ReportManagement.IFileOptions fileOptions, object arg3, bool isSingleStaticReport) {  }
    }
}
