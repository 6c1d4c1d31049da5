// Stand-in for FPMXLClient.OfficeGUI.Forms.CantSpecialPasteReport, part of a library of the product that the repository does not hold.
// A special paste that makes no report, and why (the text that the paste's info box shows).
using System;
using FPMXLClient.OfficeGUI.Forms.ImportWizard_Page1;

namespace FPMXLClient.OfficeGUI.Forms
{
    public partial class CantSpecialPasteReport : System.Exception
    {
        public CantSpecialPasteReport(object reportErrorInConnection) : base(MessageOf(reportErrorInConnection)) { }
        public CantSpecialPasteReport(string message) : base(message) { }
        public CantSpecialPasteReport() { }

        private static string MessageOf(object reason) =>
            reason is CantSpecialPasteReportType.ReportErrorInConnection
                ? "The clipboard holds no report copied with Special Copy, or no connection for it: copy the report again with Special Copy, then paste it."
                : "The report cannot be pasted.";

        public override string ToString() => Message;
    }
}
