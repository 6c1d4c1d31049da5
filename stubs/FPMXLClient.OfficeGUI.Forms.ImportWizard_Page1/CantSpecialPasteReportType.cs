// Stand-in for FPMXLClient.OfficeGUI.Forms.ImportWizard_Page1.CantSpecialPasteReportType, part of a library of the product that the repository does not hold.
// Why a special paste makes no report.
using System;

namespace FPMXLClient.OfficeGUI.Forms.ImportWizard_Page1
{
    public enum CantSpecialPasteReportType
    {
        ReportErrorInConnection,
    }
}
