// Stand-in for FPMXLClient.OfficeGUI.Forms.ImportWizard_Page1.CantSpecialPasteReportType, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OfficeGUI.Forms.ImportWizard_Page1
{
    public partial class CantSpecialPasteReportType
    {
        public static dynamic ReportErrorInConnection { get; set; }
    }
}
